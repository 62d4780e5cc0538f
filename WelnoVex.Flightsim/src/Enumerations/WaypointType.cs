namespace WelnoVex.Flightsim.Enumerations
{
	/// <summary>
	/// UNKNOWN is 0. The NDB and VOR values differ from RouteNextPrevType, so convert by name, not
	/// by cast.
	/// </summary>
	public enum WaypointType
	{
		/// <summary>
		/// Default value
		/// </summary>
		UNKNOWN = 0, 
		
		/// <summary>
		/// Named point
		/// </summary>
		NAMED = 1, 
		
		/// <summary>
		/// Unnamed point
		/// </summary>
		UNNAMED = 2,
		
		/// <summary>
		/// VOR
		/// </summary>
		VOR = 3,
		
		/// <summary>
		/// NDB
		/// </summary>
		NDB = 4, 
		
		/// <summary>
		/// Off route waypoint
		/// </summary>
		OFF_ROUTE = 5, 
		
		/// <summary>
		/// IAF
		/// </summary>
		IAF = 6, 
		
		/// <summary>
		/// FAF
		/// </summary>
		FAF = 7
	}
}
