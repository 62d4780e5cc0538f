namespace WelnoVex.Flightsim.Enumerations
{
	/// <summary>
	/// Taxi points
	/// </summary>
	public enum TaxiwayPointTypeX
	{
		/// <summary>
		/// There is no member for 0. Values match TaxiwayPointType for every shared name.
		/// </summary>
		NORMAL = 1, 
		/// <summary>
		/// Hold short 
		/// </summary>
		HOLD_SHORT = 2, 
		/// <summary>
		/// ILS Hold Short point
		/// </summary>
		ILS_HOLD_SHORT = 4, 
        /// <summary>
        /// Hold Short No Draw
        /// </summary>
        HOLD_SHORT_NO_DRAW = 5,
        /// <summary>
        /// ILS Hold Short No Draw
        /// </summary>
        ILS_HOLD_SHORT_NO_DRAW = 6
    }
}
