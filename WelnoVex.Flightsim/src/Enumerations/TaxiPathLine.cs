/*
 * Line styles with fixed codes; DASHED is -2 and SOLID_DASHED is -1.
 */
namespace WelnoVex.Flightsim.Enumerations
{
	public enum TaxiPathLine
	{
		NONE = 0, 
		SOLID = 1, 
		DASHED = -2, 
		SOLID_DASHED = -1
	}
}
