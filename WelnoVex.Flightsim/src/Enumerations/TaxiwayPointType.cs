namespace WelnoVex.Flightsim.Enumerations
{
	/// <summary>
	/// Taxi points
	/// </summary>
	public enum TaxiwayPointType
	{
		/// <summary>
		/// Value 3 is not assigned. Shared names have the same values as TaxiwayPointType9 and
		/// TaxiwayPointTypeX.
		/// </summary>
		UNKNOWN = 0, 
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
