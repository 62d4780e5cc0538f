using System;
using System.Linq;
using System.ComponentModel;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    [Serializable()]
    public class UnknownObject : SceneryBase
    {
        private int id;

        public UnknownObject(string objectName, byte[] rawData, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;
            // The type must be set before the name check, because an empty name falls back to the
            // type's text.
            type = Enumerations.SceneryObjectType.Unknown;
            if (objectName != string.Empty)
                name = objectName;
            else
                name = type.ToString();
            
            // With null data, parsing is skipped and only parent, offset, type and name are set.
            if (rawData != null)
                Decompile(rawData);
        }
        
        /// <summary>
        /// Kept out of the property grid.
        /// </summary>
        [Browsable(false)]
        public int ID
        {
          get { return id; }
          set{ id = value;}
        }

        /// <summary>
        /// Return a human readable string from the object.
        /// </summary>
        /// <param name="fileType">output style</param>
        public override string Code(Scenery.SceneryFile.FileType fileType)
        {
            Common.XmlCode output = new Common.XmlCode(false);
            // Only the shared base output is written, so the id never appears in the text.
            output.Include(base.Code(fileType));
            return output.Output;
        }

        /// <summary>
        /// Takes a byte array containing binary scenery object data and
        /// extracts its properties.
        /// </summary>
        /// <param name="rawData">some byte values that define the new scenery object</param>
        public override void Decompile(byte[] rawData)
        {
            base.Decompile(rawData);
        }
    }
}
