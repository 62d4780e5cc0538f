using WelnoVex.Flightsim.Scenery.SceneryObject;

namespace WelnoVex.Flightsim.Interface
{
    /// <summary>
    /// Provides a protocol for surrogate classes to obtain a reference to the real type they are
    /// standing in for.
    /// </summary>
    /// <remarks>Added August 2012 to facilitate the ProtoBuf development.
    /// </remarks>
    public interface ISurrogate
    {
        /// <summary>
        /// Returns the real scenery object this surrogate stands in for.
        /// </summary>
        SceneryBase GetData();
    }
}
