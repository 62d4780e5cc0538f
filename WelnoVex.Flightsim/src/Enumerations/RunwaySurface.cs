/*
 * Runway surfaces with fixed codes. Codes 5, 6, 10 and 11 are unused, and UNKNOWN is 254.
 */
namespace WelnoVex.Flightsim.Enumerations
{
	public enum RunwaySurface
	{
		CONCRETE = 0, 
		GRASS = 1, 
		WATER = 2, 
		CEMENT = 3, 
		ASPHALT = 4, 
		CLAY = 7, 
		SNOW = 8, 
		ICE = 9, 
		DIRT = 12, 
		CORAL = 13, 
		GRAVEL = 14, 
		OIL_TREATED = 15, 
		STEEL_MATS = 16, 
		BITUMINOUS = 17, 
		BRICK = 18, 
		MACADAM = 19, 
		PLANKS = 20, 
		SAND = 21, 
		SHALE = 22, 
		TARMAC = 23, 
		UNKNOWN = 254
	}
}
