namespace WelnoVex.Flightsim.Enumerations
{
	/// <summary>
	/// Values 1 and 4 are not assigned, so converting from an integer can produce an unnamed value.
	/// </summary>
	public enum RouteNextPrevType
	{
		/// <summary>
		/// Unnamed point
		/// </summary>
		UNNAMED = 0, 
		
		/// <summary>
		/// Vor
		/// </summary>
		VOR = 2, 
		
		/// <summary>
		/// NDB
		/// </summary>
		NDB = 3, 
		
		/// <summary>
		/// Named point
		/// </summary>
		NAMED = 5
	}
}
