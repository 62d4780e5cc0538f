namespace WelnoVex.Flightsim.Types
{
    /// <summary>
    /// A stock library object, keyed by its GUID in the stock object list.
    /// </summary>
    public class FSLibraryObjectRecord
    {
    }
}
