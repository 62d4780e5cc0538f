// Stand-in for AMS.Profile (Alvaro Mendez's settings library): only the Ini members this project
// calls, handing on to ini-parser-netstandard.
using System.IO;
using System.Text;
using IniParser;
using IniParser.Model;

namespace AMS.Profile
{
    /// <summary>
    /// Settings kept in an INI file. Every call reads the file afresh; a missing file, section or
    /// entry gives the default, and SetValue writes the file at once. Section and entry names
    /// are matched without regard to case, as Windows INI files are.
    /// </summary>
    public class Ini
    {
        private readonly string name;
        private readonly FileIniDataParser parser = new FileIniDataParser();

        /// <summary>
        /// Settings kept in the INI file at the given path.
        /// </summary>
        public Ini(string name)
        {
            this.name = name;
            parser.Parser.Configuration.CaseInsensitive = true;
        }

        /// <summary>
        /// The entry's text, or defaultValue when the file, section or entry is missing.
        /// </summary>
        public string GetValue(string section, string entry, string defaultValue)
        {
            KeyDataCollection keys = Read()[section];
            string value = keys == null ? null : keys[entry];
            return value ?? defaultValue;
        }

        /// <summary>
        /// The entry read as True/False, or defaultValue when it is missing or not a boolean.
        /// </summary>
        public bool GetValue(string section, string entry, bool defaultValue)
        {
            bool value;
            return bool.TryParse(GetValue(section, entry, (string)null), out value) ? value : defaultValue;
        }

        /// <summary>
        /// Stores the value's text (booleans as True/False) and writes the file, creating it when
        /// it does not exist.
        /// </summary>
        public void SetValue(string section, string entry, object value)
        {
            IniData data = Read();
            if (data[section] == null)
            {
                data.Sections.AddSection(section);
            }
            data[section][entry] = value.ToString();
            parser.WriteFile(name, data, Encoding.Default);
        }

        private IniData Read()
        {
            return File.Exists(name) ? parser.ReadFile(name, Encoding.Default) : new IniDataCaseInsensitive();
        }
    }
}
