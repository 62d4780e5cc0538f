namespace WelnoVex.Flightsim.Enumerations
{
	/// <summary>
	/// flags defining the type of taxiway path, in FS2004 and P3D
	/// </summary>
	public enum TaxiPathType9
	{
		/// <summary>
		/// no taxiway path
		/// </summary>
		NONE = 0, 
		/// <summary>
		/// taxiway path
		/// </summary>
		TAXI = 1, 
		/// <summary>
		/// anything that's not a runway, taxiway or parking path
		/// </summary>
		PATH = 4, 
		/// <summary>
		/// type is taxi path, has closed marker line property set and has an X marker after every fifth segment
		/// </summary>
		CLOSED = 5
	}
}
