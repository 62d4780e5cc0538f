using System;
using System.Windows.Forms;

namespace WelnoVex.Flightsim.Helpers
{
    public static class FSUtil
    {

        /// <summary>
        /// Parses with the current culture and, if that fails, retries with dots turned into commas
        /// for comma-decimal cultures. A second failure throws, and a null input throws from Parse.
        /// </summary>
        public static double TryParseDouble(string input)
        {
            try
            {
                return double.Parse(input);
            }
            catch (FormatException)
            {
                string v1 = input.Replace('.', ',');
                return double.Parse(v1);
            }
        }
    }
}
