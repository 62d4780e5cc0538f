using System;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Types;
using ProtoBuf;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    /// <summary>
    /// This is a group that a user can create to hold any scnery objects
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class ObjectGroup : SceneryBase
    {
        /// <summary>
        /// The group takes its parent but no raw data, so a group is never decoded from a file.
        /// </summary>
        public ObjectGroup(String objectName, SceneryBase pParent)
            : base()
        {
            parent = pParent;
            constructor(objectName);
        }

        public ObjectGroup()
            : base()
        {
            constructor(String.Empty);
        }

        private void constructor(String objectName)
        {
            type = WelnoVex.Flightsim.Enumerations.SceneryObjectType.Group;
            // An empty name falls back to "Group".
            name = (objectName != String.Empty) ? objectName : type.ToString();
            compiler = FSCompiler.BGLComp;
        }

        #region Compilation
        /// <summary>
        /// Generates the XML snippet for this group by including the code of each child item
        /// </summary>
        /// <param name="fileType">The type of file the code is generated for</param>
        public override String Code(FileType fileType)
        {
            if (skipCompile)
                return String.Empty;
            XmlCode x = new XmlCode(false);
            foreach (SceneryBase item in items)
            {
                // The group adds no wrapping element and emits its children's XML in sequence, so
                // an empty group produces empty output.
                x.Include(item.Code(fileType));
            }
            return x.Output;
        }
        #endregion

        #region Manipulation
        /// <summary>
        /// Adding the same instance twice is ignored. Equality is decided by items.Contains.
        /// </summary>
        public void Add(SceneryBase newItem)
        {
            if (!(items.Contains(newItem)))
                items.Add(newItem);
        }
        #endregion

    }
}
