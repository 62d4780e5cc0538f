namespace WelnoVex.Flightsim.Enumerations
{
    /// <summary>
    /// Trigger type
    /// </summary>
    public enum TriggerType
    {
        /// <summary>
        /// Refuel and repair trigger
        /// </summary>
        REFUEL_REPAIR,
        
        /// <summary>
        /// Weather trigger
        /// </summary>
        WEATHER
    }
}
