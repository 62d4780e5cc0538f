using WelnoVex.Flightsim.Enumerations;

namespace WelnoVex.Flightsim.Common
{
    /// <summary>
    /// The units in which values are shown and entered. Each starts at the first member of its
    /// enum: decimal degrees and metres.
    /// </summary>
    public static class DefinedUnits
    {
        /// <summary>
        /// Units of latitudes and longitudes.
        /// </summary>
        public static CoordinateUnits Coordinates { get; set; }

        /// <summary>
        /// Units of lengths, widths and similar dimensions.
        /// </summary>
        public static DimensionUnits Dimension { get; set; }

        /// <summary>
        /// Units of altitudes.
        /// </summary>
        public static AltitudeUnits Altitude { get; set; }

        /// <summary>
        /// Units of parking radii.
        /// </summary>
        public static ParkingUnits Parking { get; set; }

        /// <summary>
        /// Units of distances.
        /// </summary>
        public static DistanceUnits Distance { get; set; }
    }
}
