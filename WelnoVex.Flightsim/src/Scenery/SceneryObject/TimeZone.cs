using System;
using System.Linq;
using System.Text;
using ProtoBuf;
using WelnoVex.Flightsim.Types;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.General;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    [Serializable()]
    [ProtoContract]
    public class TimeZone : SceneryBase
    {
        private FSLatitude latMin = new FSLatitude();
        private FSLongitude lonMin = new FSLongitude();
        private FSLatitude latMax = new FSLatitude();
        private FSLongitude lonMax = new FSLongitude();
        private Int16 timeDeviation;
        private int priority;
        private sbyte timeShift;
        private int startDayOfYear;
        private int startDayOfWeek;
        private int endDayOfYear;
        private int endDayOfWeek;
        private int savingsType;
        private int dayLightSavings;

        #region Constructors

        /// <summary>
        /// Constructor used when a new instance of a TimeZone is created.
        /// </summary>
        public TimeZone(string objectName, byte[] rawData, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;
            constructor(objectName, rawData);
        }

        /// <summary>
        /// Constructor used when a new instance of a TimeZone is created.
        /// </summary>
        public TimeZone()
        {
            constructor(string.Empty, new byte[0]);
        }

        private void constructor(string objectName, byte[] rawData)
        {
            type = SceneryObjectType.TimeZone;
            name = objectName != string.Empty ? objectName : type.ToString();
            compiler = FSCompiler.BGLComp;
            canCompile = true;

            if (rawData.Length > 1)
            {
                Decompile(rawData);
            }
        }

        #endregion

        #region Public Methods

        #region Code

        public override string Code(FileType fileType)
        {
            if (skipCompile)
            {
                return string.Empty;
            }
            else
            {
                XmlCode xml = new XmlCode(false);

                return xml.Output;
            }
        }

        #endregion

        #region Decompile


        private string byteToBinary(byte input)
        {
            // Writes a byte as exactly eight binary digits, padded with zeros on the left; for
            // example, 5 gives "00000101".
            return Convert.ToString(input, 2).PadLeft(8, '0');
        }

        public override void Decompile(byte[] rawData)
        {
            #region Collect some binary info

            string block1 = "01= " + byteToBinary(rawData[1]);
            string block2 = "02 = " + byteToBinary(rawData[2]);
            string block3 = "03 = " + byteToBinary(rawData[3]);
            string block4 = "04 = " + byteToBinary(rawData[4]);
            string block5 = "05 = " + byteToBinary(rawData[5]);
            string block6 = "06 = " + byteToBinary(rawData[6]);
            string block7 = "07 = " + byteToBinary(rawData[7]);
            string block8 = "08 = " + byteToBinary(rawData[8]);
            string block9 = "09 = " + byteToBinary(rawData[9]);
            string block10 = "10 = " + byteToBinary(rawData[10]);
            string block11 = "11 = " + byteToBinary(rawData[11]);
            string block12 = "12 = " + byteToBinary(rawData[12]);
            string block13 = "13 = " + byteToBinary(rawData[13]);
            string block14 = "14 = " + byteToBinary(rawData[14]);
            string block15 = "15 = " + byteToBinary(rawData[15]);
            string block16 = "16 = " + byteToBinary(rawData[16]);
            string block17 = "17 = " + byteToBinary(rawData[17]);
            string block18 = "18 = " + byteToBinary(rawData[18]);
            string block19 = "19 = " + byteToBinary(rawData[19]);
            string block20 = "20 = " + byteToBinary(rawData[20]);
            string block21 = "21 = " + byteToBinary(rawData[21]);
            string block22 = "22 = " + byteToBinary(rawData[22]);
            string block23 = "23 = " + byteToBinary(rawData[23]);

            StringBuilder blockStream = new StringBuilder();

            #endregion

            // The base decoding runs first, and this class then reads its own fields from the same
            // array.
            base.Decompile(rawData);
            // The offsets follow the record layout, not the order the fields are declared in:
            // minimum longitude at 0, maximum latitude at 4, maximum longitude at 8 and minimum
            // latitude at 12. BitConverter reads each value in the machine's byte order.
            lonMin.Bgl = BitConverter.ToInt32(rawData, 0);
            latMax.Bgl = BitConverter.ToInt32(rawData, 4);
            lonMax.Bgl = BitConverter.ToInt32(rawData, 8);
            latMin.Bgl = BitConverter.ToInt32(rawData, 12);
            // Bytes 16 and 17 form a signed 16-bit value, so it can hold a negative deviation.
            timeDeviation = BitConverter.ToInt16(rawData, 16);

            // Priority comes from byte 18 alone, through BitMath.Extract called with 0 and 7.
            priority = BitMath.Extract(rawData[18], 0, 7);

            // The cast reads the byte as signed, so 0xFB becomes -5 while 0x05 stays 5.
            timeShift = (sbyte)rawData[19];

            // Byte 20 also feeds startDayOfYear below, so the two fields share one byte and differ
            // only in their Extract arguments.
            dayLightSavings = BitMath.Extract(rawData[20], 2, 2);

            // startDayOfYear, goes from byte 20, 21, 5 bits
            byte[] dayBytes = new byte[] { rawData[20], rawData[21] };
            // dayBytes is rebuilt for each two-byte extraction, so every call gets the adjacent
            // pair it needs. Byte 21 is used by both day-of-year fields and by startDayOfWeek.
            startDayOfYear = BitMath.Extract(dayBytes, 4, 5);

            // endDayOfYear, goes from byte 21, 22, 9 bits
            dayBytes = new byte[] { rawData[21], rawData[22] };
            // The end day spans bytes 21 and 22 and overlaps the bytes read for both the start day
            // of year and the days of week.
            endDayOfYear = BitMath.Extract(dayBytes, 4, 9);

            // startDayOfWeek goes from byte 21, 3 bits
            startDayOfWeek = BitMath.Extract(rawData[21], 1, 3);

            // endDayOfWeek goes from byte 22, 3 bits
            endDayOfWeek = BitMath.Extract(rawData[22], 5, 3);
        }

        #endregion

        #endregion
    }
}
