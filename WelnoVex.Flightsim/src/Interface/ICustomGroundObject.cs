/*
 * Contract for objects exchanged with a Gp editor through Windows Forms DataObject. Objects
 * serialize for create, edit and update, deserialize from the editor or from an import, and expose
 * string-array views of their data together with a settable layer.
 */
using System.Windows.Forms;

namespace WelnoVex.Flightsim.Interface
{
    public interface ICustomGroundObject
    {
        #region Methods

        void GenerateView(string name);

        DataObject SerializeForGpCreate();

        DataObject SerializeForGpEdit();

        DataObject SerializeForGpUpdate();

        void DeSerializeFromGpEditor(DataObject data);

        void DeSerializeFromImport(DataObject data);

        #endregion

        #region Properties

        string[] GpAllData { get; }

        string[] GpPrivateData { get; }

        string[] GpConfirmEditData { get; }

        int GpLayer { get; set; }

        bool IsValid { get; }

        #endregion
    }
}
