namespace WelnoVex.Flightsim.Types
{
    /// <summary>
    /// A stock navaid, keyed by its ident in the stock navaid list.
    /// </summary>
    public class FSNavRecord
    {
    }
}
