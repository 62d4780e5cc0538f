namespace WelnoVex.Flightsim.Enumerations
{
	/// <summary>
	/// NOT_SET is 0, so an uninitialised end is detectable.
	/// </summary>
	public enum RunwayEnd
	{
		/// <summary>
		/// runway end has not been set
		/// </summary>
		NOT_SET = 0, 
		
		/// <summary>
		/// primary end (lower numbered end) of a runway
		/// </summary>
		PRIMARY = 1, 
		
		/// <summary>
		/// secondary end of (higher numbered end) a runway
		/// </summary>
		SECONDARY = 2
	}
}
