/*
 * Declares a public class with no members other than an empty parameterless constructor.
 */
using WelnoVex.AirportDesignEditor.Helpers;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Types;

namespace WelnoVex.Flightsim
{
    public class SDELibUnitTest
    {
        public SDELibUnitTest()
        {
        }


    }
}
