/*
 * Route kinds with fixed codes; BOTH (3) is VICTOR (1) plus JET (2).
 */
namespace WelnoVex.Flightsim.Enumerations
{
	public enum RouteType
	{
		UNKNOWN = 0, 
		VICTOR = 1, 
		JET = 2, 
		BOTH = 3
	}
}
