using System;
using System.Drawing;
using System.ComponentModel;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Types;
using ProtoBuf;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{

    [Serializable]
    [ProtoContract]
    public class Windsock : SceneryBase
    {
        #region Fields

        [ProtoMember(1)]
        private FSDimension poleHeight;
        [ProtoMember(2)]
        private FSDimension sockLength;
        /// <summary>
        /// Colour bytes written by Code; a PoleColor or SockColor setter overwrites them from the
        /// colour name.
        /// </summary>
        [ProtoMember(3)]
        private Byte poleColorR = 0;
        [ProtoMember(4)]
        private Byte poleColorG = 0;
        [ProtoMember(5)]
        private Byte poleColorB = 0;
        [ProtoMember(6)]
        private Byte sockColorR = 0;
        [ProtoMember(7)]
        private Byte sockColorG = 0;
        [ProtoMember(8)]
        private Byte sockColorB = 0;
        [ProtoMember(9)]
        private Boolean lighted = false;
        /// <summary>
        /// Colour names; when empty, the getters substitute LightGray for the pole and Orange for
        /// the sock.
        /// </summary>
        [ProtoMember(10)]
        private String sockColor;
        [ProtoMember(11)]
        private String poleColor;

        #endregion

        #region Constructors
        public Windsock(String objectName, Byte[] rawData, int offset, SceneryBase parent)
            : base()
        {
            this.parent = parent;
            this.offset = offset;
            constructor(objectName);
            // A raw array of one byte or fewer leaves the defaults in place.
            if (rawData.Length > 1)
                Decompile(rawData);
        }

        public Windsock()
            : base()
        {
            constructor(String.Empty);
        }

        private void constructor(String objectName)
        {
            type = WelnoVex.Flightsim.Enumerations.SceneryObjectType.Windsock;
            if (objectName != String.Empty)
                name = objectName;
            else
                name = type.ToString();
            compiler = FSCompiler.BGLComp;
        }
        #endregion

        /// <summary>
        /// Scratch snapshot shared by the undo methods: SaveState fills it, Undo and Redo replace
        /// it with a popped snapshot, and RestoreState reads it, so it must be set before
        /// RestoreState runs.
        /// </summary>
        private Windsock currentState;

        #region Actions
        /// <summary>
        /// Perform the action and add the new state to the undoStack
        /// </summary>
        /// <param name="cascade">Should the action be recursively propogated down the tree</param>
        public override void Do(bool cascade)
        {
            // Children are handled first, each with cascade true, then a snapshot of this object
            // goes on undoStack. Clearing redoStack drops the redo history once a new action is
            // recorded.
            foreach (SceneryBase item in items)
                item.Do(true);
            SaveState();
            undoStack.Push(currentState);
            redoStack.Clear();
        }

        /// <summary>
        /// Undo the aciton.  Managed by the latest item on the undoStack
        /// </summary>
        /// <param name="cascade">Should the action be recursively propogated down the tree</param>
        public override void Undo(bool cascade)
        {
            if (undoStack.Count > 0)
            {
                foreach (SceneryBase item in items)
                    item.Undo(true);
                // The live state is saved to redoStack before the newest undo snapshot is popped
                // and restored, so Redo can return to it; Redo below mirrors this with the stacks
                // swapped. With an empty stack nothing happens.
                SaveState();
                redoStack.Push(currentState);
                currentState = ((Windsock)undoStack.Pop());
                RestoreState();
            }
        }

        /// <summary>
        /// Redo the last undone action.  Managed by the latest item on the redoStack
        /// </summary>
        /// <param name="cascade">Should the action be recursively propogated down the tree</param>
        public override void Redo(bool cascade)
        {
            if (redoStack.Count > 0)
            {
                foreach (SceneryBase item in items)
                    item.Redo(true);
                SaveState();
                undoStack.Push(currentState);
                currentState = ((Windsock)redoStack.Pop());
                RestoreState();
            }
        }

        /// <summary>
        /// Store the current state as the currentState
        /// </summary>
        public override void SaveState()
        {
            // Copies go through the public properties, so colours are carried by name, and a
            // restore sets the R, G, B bytes from that name rather than from the saved bytes.
            currentState = new Windsock();
            currentState.latitude.Decimal = latitude.Decimal;
            currentState.longitude.Decimal = longitude.Decimal;
            currentState.ManualLocationEdit = ManualLocationEdit;
            currentState.Lighted = Lighted;
            currentState.SockLength = SockLength;
            currentState.PoleHeight = PoleHeight;
            currentState.PoleColor = PoleColor;
            currentState.SockColor = SockColor;
            SaveCommonItems(currentState);
        }

        /// <summary>
        /// Restore to the currentState
        /// </summary>
        public override void RestoreState()
        {
            latitude.Decimal = currentState.latitude.Decimal;
            longitude.Decimal = currentState.longitude.Decimal;
            ManualLocationEdit = currentState.ManualLocationEdit;
            Lighted = currentState.Lighted;
            SockLength = currentState.SockLength;
            PoleHeight = currentState.PoleHeight;
            PoleColor = currentState.PoleColor;
            SockColor = currentState.SockColor;
            RestoreCommonItems(currentState);
        }
        #endregion
        #region Compilation

        public override String Code(FileType fileType)
        {
            if (skipCompile)
                return String.Empty;
            XmlCode x = new XmlCode(false);
            x.OpenElement("Windsock");
            // Dimensions are written in meters, and the flag as TRUE or FALSE from the upper-cased
            // Boolean text.
            x.Attribute("poleHeight", poleHeight.Meters);
            x.Attribute("sockLength", sockLength.Meters);
            x.CloseAttribute("lighted", lighted.ToString().ToUpper());

            x.OpenElement("PoleColor");
            x.Attribute("red", poleColorR);
            x.Attribute("green", poleColorG);
            x.CloseElement("blue", poleColorB);

            x.OpenElement("SockColor");
            x.Attribute("red", sockColorR);
            x.Attribute("green", sockColorG);
            x.CloseElement("blue", sockColorB);

            x.CloseElement("Windsock");
            return x.Output;
        }
        #endregion

        #region Decompilation

        public override void Decompile(Byte[] rawData)
        {
            base.Decompile(rawData);
            // Layout: pole height and sock length as floats at 0 and 4, pole colour bytes blue,
            // green, red at 8 to 10, and sock colour the same at 12 to 14. The lighted flag is an
            // Int16 at 16, where only 1 means lit.
            poleHeight.Meters = BitConverter.ToSingle(rawData, 0);
            sockLength.Meters = BitConverter.ToSingle(rawData, 4);
            poleColorB = rawData[8];
            poleColorG = rawData[9];
            poleColorR = rawData[10];
            sockColorB = rawData[12];
            sockColorG = rawData[13];
            sockColorR = rawData[14];
            Color testColor = Color.FromArgb(poleColorR, poleColorG, poleColorB);
            // A name is recorded only when the test colour reports IsNamedColor; otherwise the
            // field keeps its value and the getter falls back to its default.
            if (testColor.IsNamedColor)
                poleColor = testColor.Name;
            testColor = Color.FromArgb(sockColorR, sockColorG, sockColorB);
            if (testColor.IsNamedColor)
                sockColor = testColor.Name;
            lighted = (BitConverter.ToInt16(rawData, 16) == 1);
        }
        #endregion
        #region Obstacle Specific Properties

        [Category("Windsock")]
        public Boolean Lighted
        {
            get { return lighted; }
            set { lighted = value; }
        }



        [Category("Sock")]
        public Double SockLength
        {
            get { return sockLength.Value; }
            set { sockLength.Value = value; }
        }

        [Category("Pole")]
        public Double PoleHeight
        {
            get { return poleHeight.Value; }
            set { poleHeight.Value = value; }
        }


        public String PoleColor
        {
            get
            {
                // The getter stores the default into the field, so reading an unset colour fixes
                // LightGray as its name from then on.
                if (String.IsNullOrEmpty(poleColor))
                    poleColor = "LightGray";
                return poleColor;
            }
            set
            {
                poleColor = value;
                // Color.FromName gives zero for all components when the name is not a known
                // colour, so such a name writes 0, 0, 0 into the bytes.
                Color extractColor = Color.FromName(poleColor);
                poleColorB = extractColor.B;
                poleColorR = extractColor.R;
                poleColorG = extractColor.G;
            }
        }

        public String SockColor
        {
            get
            {
                if (String.IsNullOrEmpty(sockColor))
                    sockColor = "Orange";
                return sockColor;
            }
            set
            {
                sockColor = value;
                Color extractColor = Color.FromName(sockColor);
                sockColorB = extractColor.B;
                sockColorR = extractColor.R;
                sockColorG = extractColor.G;
            }
        }
        #endregion

    }
}
