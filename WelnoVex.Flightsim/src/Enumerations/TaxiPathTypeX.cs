namespace WelnoVex.Flightsim.Enumerations
{
	/// <summary>
	/// There is no member for 0, so default(TaxiPathTypeX) is unnamed. Values match TaxiPathType
	/// for the shared names.
	/// </summary>
	public enum TaxiPathTypeX
	{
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
		CLOSED = 5,
        /// <summary>
        /// vehicle path
        /// </summary>
        VEHICLE = 6
    }
}
