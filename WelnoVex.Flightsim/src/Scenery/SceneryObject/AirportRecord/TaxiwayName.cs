/*
 * Represents a named taxiway entry of an airport record, holding an index, a name read from an
 * 8-byte field and a path count. The byte constructor sets parent, offset, index and name, then
 * parses the bytes when more than one is given. GenerateView builds a Lister row, and Code writes
 * the index and name back as a TaxiName XML element.
 */
using System;
using System.ComponentModel;
using WelnoVex.Flightsim.Common;
using WelnoVex.General;
using WelnoVex.Flightsim.Types;
using WelnoVex.Flightsim.Helpers;
using ProtoBuf;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;

namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord {
    [Serializable]
    [ProtoContract]
    public class TaxiwayName : SceneryBase {

        [ProtoMember (1)]
        private int index;
        [ProtoMember (2)]
        private string taxiName;
        /// <summary>
        /// The path count is shown in the Lister view but is neither read from the raw bytes nor
        /// written by Code.
        /// </summary>
        [ProtoMember (3)]
        private int pathCount;
        public int PathCount {
            get { return this.pathCount; }
            set { this.pathCount = value; }
        }

        /// <summary>
        /// indexer becomes the index. Arrays of length 0 or 1 skip parsing, and a null array throws
        /// on Length.
        /// </summary>
        public TaxiwayName (string objectName, int indexer, byte[] rawData, int offset, SceneryBase parent):base () {
            this.parent = parent;
            this.offset = offset;
            this.constructor(objectName, indexer);
            if (rawData.Length > 1){
                this.Decompile (rawData);
            }
        }
        public TaxiwayName () : base () {
        }
        /// <summary>
        /// An empty objectName falls back to the enum name of SceneryObjectType.TaxiwayName.
        /// </summary>
        private void constructor (string objectName, int indexer){
            this.index = indexer;
            this.type = SceneryObjectType.TaxiwayName;
            if (objectName != String.Empty){
                this.name = objectName;
            } else {
                this.name = this.type.ToString();
            }
            this.compiler = FSCompiler.BGLComp;
        }
        public override void GenerateView(string viewName){
            switch (viewName.ToUpper()){
                case "LISTER":
                    this.GenerateListerView();
                    break;
            }
        }
        private void GenerateListerView(){
            FSPropertiesView view = this.GetView("Lister");
            view.Properties.Clear();
            view.SceneryObject = this;
            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("TaxiName"));
            view["TaxiName"] = this.TaxiName;
            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("Index"));
            view["Index"] = this.Index;
            view.Properties.Add(FSPropertySpecDictionary.GetPropertySpec("PathCount"));
            view["PathCount"] = this.PathCount;
        }

        /// <summary>
        /// Only skipCompile suppresses output here. Otherwise the element carries the index as an
        /// attribute, and the name is passed when the element is closed.
        /// </summary>
        public override string Code(FileType fileType){
            if (this.skipCompile) return String.Empty;
            XmlCode code = new XmlCode(false);
            code.OpenElement("TaxiName");
            code.Attribute("index", this.index, false);
            code.CloseElement("name", this.taxiName);
            return code.Output;
        }

        /// <summary>
        /// The name comes from the first 8 bytes of the record. The display name is then rebuilt
        /// from it, replacing the one set at construction.
        /// </summary>
        public override void Decompile(byte[] rawData) {
            base.Decompile(rawData);
            this.taxiName = FSConvert.Bytes2String(rawData, 0, 8);
            this.name = "TaxiName " + this.taxiName;
            this.AddBglProperty("taxiName", 0, DataType.String, this.taxiName);
        }

        [Category("Description")]
        public int Index {
            get { return this.index; }
            set { this.index = value; }
        }
        [Category("Description")]
        public string TaxiName {
            get { return this.taxiName; }
            set { this.taxiName = value; }
        }
    }
}
