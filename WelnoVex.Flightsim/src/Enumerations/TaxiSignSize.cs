/*
 * Sign sizes 1 to 5 with no zero member, so default(TaxiSignSize) has no name.
 */
namespace WelnoVex.Flightsim.Enumerations
{
	public enum TaxiSignSize
	{
		SIZE1 = 1, 
		SIZE2 = 2,  
		SIZE3 = 3, 
		SIZE4 = 4, 
		SIZE5 = 5
	}
}
