namespace WelnoVex.Flightsim.Scenery.Surrogates
{
    /// <summary>
    /// Empty surrogate version of the SceneryBase class 
    /// to hold the FSX data (keys from SceneryObject class define their types)
    /// </summary>
    internal class EmptySceneryBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EmptySceneryBase"/> class.
        /// </summary>
        public EmptySceneryBase()
        {
        }
    }
}
