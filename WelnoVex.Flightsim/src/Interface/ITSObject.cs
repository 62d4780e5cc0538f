/*
 * Same shape as ICustomGroundObject for Ts: serialization to DataObject for create, edit and
 * update, deserialization from the editor or an import, and string-array data views, but with no
 * layer.
 */
using System.Windows.Forms;

namespace WelnoVex.Flightsim.Interface
{
    public interface ITSObject
    {
        #region Methods

        void GenerateView(string name);

        DataObject SerializeForTsCreate();

        DataObject SerializeForTsEdit();

        DataObject SerializeForTsUpdate();

        void DeSerializeFromTsEditor(DataObject data);

        void DeSerializeFromImport(DataObject data);

        #endregion

        #region Properties

        string[] TsAllData { get; }

        string[] TsPrivateData { get; }

        string[] TsConfirmEditData { get; }

        bool IsValid { get; }

        #endregion
    }
}
