namespace WelnoVex.Flightsim.Enumerations
{
	/// <summary>
	/// Runway surface
	/// </summary>
	public enum RunwayExtensionType : int
	{
		/// <summary>
		/// unknow type
		/// </summary>
		UNKNOWN = 0, 
		/// <summary>
		/// Value 0 is UNKNOWN, and 1 to 3 name the extension kinds.
		/// </summary>
		OFFSET_THRESHOLD = 1, 
		BLASTPAD = 2, 
		OVERRUN = 3
	}
}
