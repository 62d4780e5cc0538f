using System.ComponentModel;

namespace WelnoVex.Flightsim.Enumerations
{
	/// <summary>
	/// The Description text is the display label. Values are implicit, from 0 to 2.
	/// </summary>
	public enum SpeedUnits
	{
		/// <summary>
		/// Miles/Hour
		/// If user has selected Miles/Hour the system continues to work in feet/second
		/// </summary>
		[Description("Miles/Hour")] 
		Mph,

		/// <summary>
		/// Kilometers/Hour
		/// If user has selected Kilometers/Hour the system continues to work in meters/second
		/// </summary>
		[Description("Km/Hour")] 
		Kmh,

		/// <summary>
		/// Knots
		/// If user has selected Knots the system continues to work in feet/second
		/// </summary>
		[Description("Knots")] 
		Knots
	}
}
