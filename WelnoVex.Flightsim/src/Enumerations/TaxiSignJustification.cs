/*
 * Justification codes; RIGHT (2) is declared before LEFT (1).
 */
namespace WelnoVex.Flightsim.Enumerations
{
	public enum TaxiSignJustification
	{
		UNKNOWN = 0, 
		RIGHT = 2, 
		LEFT = 1
	}
}
