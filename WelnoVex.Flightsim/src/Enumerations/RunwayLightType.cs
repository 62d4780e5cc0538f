namespace WelnoVex.Flightsim.Enumerations
{
	/// <summary>
	/// NONE is 0 and is the default. Intensity rises with value.
	/// </summary>
	public enum RunwayLightType 
	{
		/// <summary>
		/// no edge lights
		/// </summary>
		NONE = 0, 

		/// <summary>
		/// low (high) edge lights
		/// </summary>
		LOW = 1, 
		
		/// <summary>
		/// medium (high) edge lights
		/// </summary>
		MEDIUM = 2, 
		
		/// <summary>
		/// high (high) edge lights
		/// </summary>
		HIGH = 3
	}
}
