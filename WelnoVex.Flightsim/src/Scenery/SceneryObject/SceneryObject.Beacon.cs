using System;

using WelnoVex.General;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using System.ComponentModel;
using WelnoVex.Flightsim.Scenery.SceneryFile;


namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    [Serializable]
    [ProtoBuf.ProtoContract]
    public class Beacon : SceneryBase
    {
        [ProtoBuf.ProtoMember(1)]
        BeaconType beaconType;

        [ProtoBuf.ProtoMember(2)]
        BeaconBaseType beaconBaseType;

        /// <summary>
        /// Snapshot of this object's editable values. SaveState fills it, Undo and Redo swap it
        /// with entries from the stacks, and RestoreState copies it back into the live fields.
        /// </summary>
        private Beacon currentState;

        public override void Do(bool cascade)
        {
            foreach (SceneryBase item in items) item.Do(true);

            // A new edit is saved onto the undo stack and the redo history is cleared, because
            // that history no longer follows from the current values.
            SaveState();
            undoStack.Push(currentState);
            redoStack.Clear();
        }

        public override void Undo(bool cascade)
        {
            // An empty stack returns before any child is touched.
            if (undoStack.Count <= 0) return;

            foreach (SceneryBase item in items) item.Undo(true);

            // The live values are saved and pushed onto the redo stack so this step can be redone.
            // The previous snapshot is then popped and copied back into the fields.
            SaveState();
            redoStack.Push(currentState);
            currentState = (Beacon)undoStack.Pop();
            RestoreState();
        }

        public override void Redo(bool cascade)
        {
            if (redoStack.Count <= 0) return;

            foreach (SceneryBase item in items) item.Redo(true);

            // Mirror of Undo: the live values go onto the undo stack and the next redo snapshot
            // becomes the current one.
            SaveState();
            undoStack.Push(currentState);
            currentState = (Beacon)redoStack.Pop();
            RestoreState();
        }

        public override void SaveState()
        {
            // The nested initializers set Decimal on the new object's own latitude and longitude
            // members rather than assigning this object's members to it.
            currentState = new Beacon()
            {
                latitude = { Decimal = latitude.Decimal },
                longitude = { Decimal = longitude.Decimal },
                ManualLocationEdit = ManualLocationEdit,
                beaconType = this.beaconType,
                beaconBaseType = this.beaconBaseType
            };

            SaveCommonItems(currentState);
        }

        public override void RestoreState()
        {
            latitude.Decimal = currentState.latitude.Decimal;
            longitude.Decimal = currentState.longitude.Decimal;
            ManualLocationEdit = currentState.ManualLocationEdit;
            beaconType = currentState.beaconType;
            beaconBaseType = currentState.beaconBaseType;

            RestoreCommonItems(currentState);
        }

        public Beacon(string objectName, byte[] rawData, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;

            Constructor(objectName);
            // A record of one byte or less counts as no data, and the enum fields keep their
            // default values.
            if (rawData.Length > 1) Decompile(rawData);
        }

        //Public default constructor for protobuffed object
        public Beacon()
        {
            Constructor(string.Empty);
        }

        private void Constructor(string objectName)
        {
            type = SceneryObjectType.Beacon;
            // An empty name falls back to the type name, so the default constructor names the
            // object "Beacon".
            if (objectName != string.Empty)
                name = objectName;
            else
                name = type.ToString();

            compiler = FSCompiler.BGLComp;
        }

        public override string Code(FileType fileType)
        {
            if (skipCompile) return string.Empty;

            XmlCode xc = new XmlCode(false);

            xc.OpenElement("Beacon");
            xc.Attribute("type", beaconType.ToString(), false);
            xc.CloseElement("baseType", beaconBaseType.ToString());

            return xc.Output;
        }

        public override void Decompile(byte[] rawData)
        {
            base.Decompile(rawData);

            switch (BitConverter.ToInt16(rawData, 0))
            {
                case 501:
                    beaconType = BeaconType.CIVILIAN;
                    beaconBaseType = BeaconBaseType.AIRPORT;
                    break;

                case 502:
                    beaconType = BeaconType.CIVILIAN;
                    beaconBaseType = BeaconBaseType.HELIPORT;
                    break;

                case 503:
                    beaconType = BeaconType.CIVILIAN;
                    beaconBaseType = BeaconBaseType.SEA_BASE;
                    break;

                case 504:
                    beaconType = BeaconType.MILITARY;
                    beaconBaseType = BeaconBaseType.AIRPORT;
                    break;

                case 505:
                    beaconType = BeaconType.MILITARY;
                    beaconBaseType = BeaconBaseType.HELIPORT;
                    break;

                case 506:
                    beaconType = BeaconType.MILITARY;
                    beaconBaseType = BeaconBaseType.SEA_BASE;
                    break;

                default:
                    throw new Exception("Unexpected Beacon type encountered");
            }

            AddBglProperty("beaconType", 0, DataType.DWord, beaconType.ToString());
            AddBglProperty("beaconBaseType", 0, DataType.DWord, beaconBaseType.ToString());
        }

        #region Properties

        [Category("Description")]
        public BeaconType Beacon_Type
        {
            get { return beaconType; }
            set { beaconType = value; }
        }

        [Category("Description")]
        public BeaconBaseType BeaconBase_Type
        {
            get { return beaconBaseType; }
            set { beaconBaseType = value; }
        }

        #endregion 

    }

}
