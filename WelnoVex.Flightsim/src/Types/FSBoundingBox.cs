namespace WelnoVex.Flightsim.Types
{
    /// <summary>
    /// Latitude and longitude limits in decimal degrees.
    /// </summary>
    public class FSBoundingBox
    {
        public double LatMax { get; set; }
        public double LatMin { get; set; }
        public double LonMax { get; set; }
        public double LonMin { get; set; }
    }
}
