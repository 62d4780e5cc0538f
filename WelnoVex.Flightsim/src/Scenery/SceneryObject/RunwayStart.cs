/*
 * Runway start position, fixed to start type RUNWAY, whose location, altitude, heading and runway
 * end are exposed for grid editing and compiled into a RunwayStart element. It is created only
 * through the parameterless constructor and reports SceneryObjectType.Start.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Types;
using ProtoBuf;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    [Serializable]
    [ProtoContract]
    public class RunwayStart : SceneryBase
    {
        /// <summary>
        /// Constant, so StartType below is read-only and every instance reports RUNWAY; Code writes
        /// the enum member directly.
        /// </summary>
        private const StartType startType = StartType.RUNWAY;
        [ProtoMember(1)]
        private RunwayEnd end;

        #region Constructors
        public RunwayStart()
            : base()
        {
            constructor(String.Empty);
        }
        #endregion
        #region Compilation
        public override String Code(FileType fileType)
        {
            if (skipCompile)
                return String.Empty;
            XmlCode x = new XmlCode(false);
            x.OpenElement("RunwayStart");
            x.Attribute("type", StartType.RUNWAY.ToString());
            // Coordinates are written in decimal degrees, while the Latitude and Longitude
            // properties expose the string Value of the same objects.
            x.Attribute("lat", latitude.Decimal);
            x.Attribute("lon", longitude.Decimal);
            // w holds the altitude; the Altitude property reads and writes the same w.Value that
            // is formatted here with FSAltitude.Format.
            x.Attribute("alt", w.Value, FSAltitude.Format);
            x.Attribute("heading", heading);
            // end is written as the closing attribute of the element, using the RunwayEnd value's
            // ToString.
            x.CloseElement("end", end.ToString());
            return x.Output;
        }
        #endregion

        #region Constructors
        private void constructor(String objectName)
        {
            type = WelnoVex.Flightsim.Enumerations.SceneryObjectType.Start;
            name = (objectName != String.Empty) ? objectName : type.ToString();
            compiler = FSCompiler.BGLComp;
        }
        #endregion
        #region RunwayStart Specific Properties

        [Category("Location")]
        public Double Altitude
        {
            get { return w.Value; }
            set { w.Value = value; }
        }

        [Category("Description")]
        public RunwayEnd End
        {
            get { return end; }
            set { end = value; }
        }

        [Category("Description")]
        public Double Heading
        {
            get { return heading; }
            set { heading = value; }
        }

        [Category("Location")]
        public String Latitude
        {
            get { return latitude.Value; }
            set { latitude.Value = value; }
        }

        [Category("Location")]
        public String Longitude
        {
            get { return longitude.Value; }
            set { longitude.Value = value; }
        }

        [Category("Description")]
        public StartType StartType
        {
            get { return RunwayStart.startType; }
        }
        #endregion

    }
}
