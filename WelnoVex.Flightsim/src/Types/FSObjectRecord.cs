using System;
using System.IO;
using WelnoVex.Flightsim.Helpers;
using Gibraltar;

namespace WelnoVex.Flightsim.Types
{
    public class FSObjectRecord
    {
        #region Declares

        private string airportID;
        private string ident;
        private string name;
        private string navType;
        private string recordType;
        private double frequency;

        private readonly FSLatitude latitude = new FSLatitude();
        private readonly FSLongitude longitude = new FSLongitude();

        #endregion
        #region Constructors

        public FSObjectRecord()
        { }

        public FSObjectRecord(string data, string fsPath)
        {
            // Fields are pipe-separated: 0 record type, 1 latitude, 2 longitude, 4 ident, 5 name,
            // 6 frequency, 7 airport, 8 and 9 scenery folder and file. Index 3 is never read. With
            // fewer than ten fields this throws IndexOutOfRangeException.
            string[] fields = data.Split('|');
            RecordType = fields[0];

            double parsed;
            // TryParse uses the current culture. On failure it sets parsed to 0, so an unreadable
            // coordinate becomes 0 instead of an error.
            Double.TryParse(fields[1], out parsed);
            latitude.Decimal = parsed;
            Double.TryParse(fields[2], out parsed);
            longitude.Decimal = parsed;
            Ident = fields[4];
            Name = fields[5];
            // Parses straight into the field, which becomes 0 on failure.
            double.TryParse(fields[6], out frequency);
            AirportID = fields[7];

            // For example, fsPath "C:\FS" with fields "a" and "b" gives
            // "C:\FS\scenery\a\scenery\b".
           FileData = new FileInfo(fsPath + "\\scenery\\" + fields[8] + "\\scenery\\" + fields[9]);
        }

        #endregion
        #region Methods

        /// <summary>
        /// Returns a negative or positive distance for the offset between <code>refLatitude</code> and
        /// the current latitude property.  A distance of 1 equals 1 meter.
        /// </summary>
        /// <param name="refLatitude"></param>
        /// <returns></returns>
        public FSDimension LatitudeOffset(FSLatitude refLatitude)
        {
            FSDimension results = new FSDimension();
            // The reference latitude is passed first and this record's second, so swapping them
            // changes the meaning of the sign.
            results.Meters = FSMath.LatitudeOffset(refLatitude.Decimal, latitude.Decimal);
            return results;
        }

        /// <summary>
        /// Returns a negative or positive distance for the offset between <code>refLongitude</code> and
        /// the current longitude property.  A distance of 1 equals 1 meter.
        /// </summary>
        /// <param name="refLongitude"></param>
        /// <returns></returns>
        public FSDimension LongitudeOffset(FSLongitude refLongitude)
        {
            FSDimension results = new FSDimension();
            // This record's latitude is also passed, because the ground length of a degree of
            // longitude depends on latitude.
            results.Meters = FSMath.LongitudeOffset(refLongitude.Decimal, longitude.Decimal, latitude.Decimal);
            return results;
        }

        /// <summary>
        /// Returns the distance between <code>refPoint</code> and current object.  A
        /// distance of 1 equals 1 meter.
        /// </summary>
        /// <param name="refPoint"></param>
        /// <returns></returns>
        public FSDimension Distance(FSPoint refPoint)
        {
            FSDimension results = new FSDimension();
            double latOffset = LatitudeOffset(refPoint.Latitude).Meters;
            double longOffset = LongitudeOffset(refPoint.Longitude).Meters;

            // Treats the two offsets as legs of a flat right triangle: 300 m and 400 m give 500 m.
            results.Meters = Math.Sqrt(latOffset * latOffset + longOffset * longOffset);
            return results;
        }

        #endregion
        #region Properties

        public string AirportID
        {
            get { return airportID; }
            set { airportID = StringReference.GetReference(value); }
        }

        public FileInfo FileData { get; set; }

        public double Frequency
        {
            get { return frequency; }
            set { frequency = value; }
        }

        public string Ident
        {
            get { return ident; }
            set { ident = StringReference.GetReference(value); }
        }

        public string Name
        {
            get { return name; }
            set { name = StringReference.GetReference(value); }
        }

        public string NavType
        {
            get { return navType; }
            set { navType = StringReference.GetReference(value); }
        }

        public string RecordType
        {
            get { return recordType; }
            set { recordType = StringReference.GetReference(value); }
        }

        public string Latitude
        {
            // The backing fields are readonly, so setting the string updates the existing
            // FSLatitude and FSLongitude instances instead of replacing them.
            get { return latitude.Value; }
            set { latitude.Value = value; }
        }
        public string Longitude
        {
            get { return longitude.Value; }
            set { longitude.Value = value; }
        }
        #endregion
    }
}
