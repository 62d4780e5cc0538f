/*
 * Runway numbers whose codes equal the number shown, R00 to R36 as 0 to 36, with NOT_APP as 99.
 */
namespace WelnoVex.Flightsim.Enumerations
{
	public enum RunwayNumber
	{
		R00 = 0, 
		R01 = 1,
		R02 = 2, 
		R03 = 3, 
		R04 = 4, 
		R05 = 5, 
		R06 = 6, 
		R07 = 7, 
		R08 = 8, 
		R09 = 9,
		R10 = 10, 
		R11 = 11,
		R12 = 12,
		R13 = 13,
		R14 = 14,
		R15 = 15,
		R16 = 16,
		R17 = 17,
		R18 = 18,
		R19 = 19,
		R20 = 20,
		R21 = 21,
		R22 = 22,
		R23 = 23,
		R24 = 24,
		R25 = 25,
		R26 = 26,
		R27 = 27,
		R28 = 28,
		R29 = 29,
		R30 = 30,
		R31 = 31,
		R32 = 32,
		R33 = 33,
		R34 = 34,
		R35 = 35,
		R36 = 36,
		/// <summary>
		/// The eight compass names follow as 37 to 44, starting at NORTH and going clockwise.
		/// </summary>
		NORTH = 37,
		NORTHEAST = 38,
		EAST = 39,
		SOUTHEAST = 40,
		SOUTH = 41,
		SOUTHWEST = 42,
		WEST = 43,
		NORTHWEST = 44,
		NOT_APP = 99
	}
}
