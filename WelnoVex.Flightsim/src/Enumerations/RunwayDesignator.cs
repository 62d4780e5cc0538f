/*
 * Runway designators with fixed codes; letters take 5 to 10 and NOT_APP takes 99.
 */
namespace WelnoVex.Flightsim.Enumerations
{
	public enum RunwayDesignator
	{
		NONE = 0, 
		LEFT = 1, 
		RIGHT = 2, 
		CENTER = 3, 
		WATER = 4, 
		C = 5, 
		L = 6, 
		R = 7, 
		W = 8, 
		A = 9, 
		B = 10, 
		NOT_APP = 99
	}
}
