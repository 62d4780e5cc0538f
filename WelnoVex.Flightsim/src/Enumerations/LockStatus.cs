namespace WelnoVex.Flightsim.Enumerations
{
    /// <summary>
    /// Status of a stock object lock
    /// </summary>
    public enum LockStatus
    {
        /// <summary>
        /// This object type cannot be locked
        /// </summary>
        None,

        /// <summary>
        /// User defined lock
        /// </summary>
        User,

        /// <summary>
        /// Stock object lock
        /// </summary>
        Stock,

        /// <summary>
        /// User and Stock object lock
        /// </summary>
        Full
    }

    /// <summary>
    /// Status of a stock object lock - User only
    /// </summary>
    public enum LockStatusNU
    {
        /// <summary>
        /// This object type cannot be locked
        /// </summary>
        None,

        /// <summary>
        /// User defined lock
        /// </summary>
        User
    }
}
