namespace WelnoVex.Flightsim.Enumerations
{
	/// <summary>
	/// There is no member for 0, so default(TaxiwayPointType9) is unnamed.
	/// </summary>
	public enum TaxiwayPointType9
	{
		NORMAL = 1, 
		/// <summary>
		/// Hold short 
		/// </summary>
		HOLD_SHORT = 2, 
		/// <summary>
		/// ILS Hold Short point
		/// </summary>
		ILS_HOLD_SHORT = 4
	}
}
