namespace WelnoVex.Flightsim.Types
{
    /// <summary>
    /// A rectangle of latitude and longitude, given by its north-west and south-east corners.
    /// </summary>
    public class FSRectangle
    {
        private FSPoint northWest = new FSPoint();
        private FSPoint southEast = new FSPoint();

        public FSPoint NorthWest
        {
            get { return northWest; }
            set { northWest = value; }
        }

        public FSPoint SouthEast
        {
            get { return southEast; }
            set { southEast = value; }
        }
    }
}
