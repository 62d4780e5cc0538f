/*
 * Start position kinds with fixed codes: UNKNOWN 0, then runway, water and helipad.
 */
namespace WelnoVex.Flightsim.Enumerations
{
	public enum StartType
	{
		UNKNOWN = 0, 
		RUNWAY = 1, 
		WATER = 2, 
		HELIPAD = 3
	}
}
