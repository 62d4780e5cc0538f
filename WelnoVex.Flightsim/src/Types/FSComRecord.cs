namespace WelnoVex.Flightsim.Types
{
    /// <summary>
    /// A stock COM frequency.
    /// </summary>
    public class FSComRecord
    {
    }
}
