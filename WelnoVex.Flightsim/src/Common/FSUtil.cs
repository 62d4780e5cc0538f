using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;
using AMS.Profile;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Types;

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
                NumberStyles style = NumberFormatInfo.CurrentInfo.NumberGroupSeparator == "."
                    ? NumberStyles.Float
                    : NumberStyles.Float | NumberStyles.AllowThousands;
                return double.Parse(input, style);
            }
            catch (FormatException)
            {
                return double.Parse(input.Replace('.', ','));
            }
        }

        /// <summary>
        /// The airport being worked on; its magnetic variation is the default for navaids.
        /// </summary>
        public static Airport CurrentAirport { get; set; }

        /// <summary>
        /// The scenery file being worked on.
        /// </summary>
        public static Scenery.SceneryFile.SceneryFile CurrentSceneryFile { get; set; }

        /// <summary>
        /// When true the decoders also list each decoded field with its offset in the record
        /// (AddBglProperty). Off until switched on.
        /// </summary>
        public static bool AddBglProperties { get; set; }

        /// <summary>
        /// True unless the issue is switched off in the ISSUES section of the validator settings,
        /// the settings.ini in the folder named after FSEnvironment.TargetVersion under the
        /// application folder (for example "FsxTaxiSignInvalidEndChar=false").
        /// </summary>
        public static bool IssueActive(FSIssueIndex index)
        {
            string path = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FSEnvironment.TargetVersion.ToString()), "settings.ini");
            return new Ini(path).GetValue("ISSUES", index.ToString(), true);
        }

        /// <summary>
        /// True when input holds a character BGLComp's ISO-8859-1 XML cannot carry: a control
        /// character (often an invisible one left by the decoder) or one beyond code 255.
        /// </summary>
        public static bool InvalidCharacters(string input)
        {
            return input.Any(IsInvalidCharacter);
        }

        /// <summary>
        /// input without the characters InvalidCharacters finds; a text never set (null) stays null.
        /// </summary>
        public static string CleanInvalidCharacters(string input)
        {
            if (input == null) return null;
            return new string(input.Where(c => !IsInvalidCharacter(c)).ToArray());
        }

        private static bool IsInvalidCharacter(char c)
        {
            return char.IsControl(c) || c > '\u00FF';
        }

        /// <summary>
        /// True when input has more than maxLength characters.
        /// </summary>
        public static bool StringTooLong(string input, int maxLength)
        {
            return input.Length > maxLength;
        }

        /// <summary>
        /// True when value lies between minimum and maximum, both included.
        /// </summary>
        public static bool NumericValueInRange(double value, double minimum, double maximum)
        {
            return value >= minimum && value <= maximum;
        }

        /// <summary>
        /// True when value is a whole multiple of divisor, for example 118.025 of 0.025.
        /// </summary>
        public static bool ExactDivision(decimal value, decimal divisor)
        {
            return value % divisor == 0;
        }

        /// <summary>
        /// The number of codes in a comma-separated airline code list such as "BA, AF"; empty
        /// entries are not counted.
        /// </summary>
        public static int AirlineCodeCount(string airlineCodes)
        {
            return airlineCodes.Split(',').Count(code => code.Trim() != string.Empty);
        }

        /// <summary>
        /// The elements of source from startIndex to endIndex, both included; empty when endIndex
        /// is below startIndex.
        /// </summary>
        public static string[] SubArray(string[] source, int startIndex, int endIndex)
        {
            string[] result = new string[Math.Max(0, endIndex - startIndex + 1)];
            Array.Copy(source, startIndex, result, 0, result.Length);
            return result;
        }

        /// <summary>
        /// The pattern id of a generic building: its parts written one after the other.
        /// </summary>
        public static string GetGnbPatternID(string[] parts)
        {
            return string.Concat(parts);
        }

        /// <summary>
        /// The positions of items in counter-clockwise order (seen from above, longitude as x and
        /// latitude as y): the list order, or its reverse when that runs clockwise.
        /// </summary>
        public static List<FSPoint> CounterClockList(List<SceneryBase> items)
        {
            List<FSPoint> points = items.Select(item => item.Position).ToList();
            double area = 0;
            for (int i = 0; i < points.Count; i++)
            {
                FSPoint a = points[i];
                FSPoint b = points[(i + 1) % points.Count];
                area += a.Longitude.Decimal * b.Latitude.Decimal - b.Longitude.Decimal * a.Latitude.Decimal;
            }
            if (area < 0)
            {
                points.Reverse();
            }
            return points;
        }

        /// <summary>
        /// True when the airport holds an approach.
        /// </summary>
        public static bool AirportHasApproaches(Airport airport)
        {
            return airport.Items.Exists(item => item.Type == SceneryObjectType.Approach);
        }
    }
}
