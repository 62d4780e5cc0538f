/*
 * Builds XML text by appending fragments to one StringBuilder, which Output returns as a whole.
 * Callers write an element in pieces. OpenElement writes the start of a tag without closing it,
 * and each Attribute call adds one name="value" line. Then either a CloseElement overload ends the
 * tag as self-closing, or a CloseAttribute overload ends it with > so children can follow, to be
 * ended later by CloseElement(name). Nothing tracks open tags, so the caller must keep this order.
 * Numbers use invariant culture, booleans become TRUE or FALSE, and string values pass through
 * EscapeString.
 */
using System.Globalization;
using System.Text;

namespace WelnoVex.Flightsim.Common
{
    public class XmlCode
    {
        /// <summary>
        /// Every method only appends here, so the buffer holds the whole document written so far.
        /// </summary>
        private readonly StringBuilder output = new StringBuilder();

        /// <summary>
        /// With addVersion true, the text starts with a declaration naming ISO-8859-1. This class
        /// encodes nothing, so that declaration holds only if the caller writes Output in that
        /// encoding.
        /// </summary>
        public XmlCode(bool addVersion)
        {
            if (addVersion)
            {
                output.Append("<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>\r\n");
            }
        }

        public XmlCode()
        { }

        /// <summary>
        /// Writes "&lt;name" and a line break but no &gt;, which leaves the tag open for Attribute
        /// calls and one closing call.
        /// </summary>
        public void OpenElement(string name)
        {
            output.Append(string.Format("<{0}\r\n", name));
        }

        /// <summary>
        /// Writes a complete element with no attributes: EmptyElement("Tag") gives &lt;Tag/&gt;.
        /// </summary>
        public void EmptyElement(string name)
        {
            output.Append(string.Format("<{0}/>\r\n", name));
        }

        /// <summary>
        /// Ends an element whose start tag was finished by CloseAttribute. The name is not escaped
        /// and is not checked against the tag that was opened.
        /// </summary>
        public void CloseElement(string name)
        {
            output.Append("</" + name + ">\r\n");
        }

        /// <summary>
        /// Adds a last attribute and closes the open tag as self-closing, so it must follow
        /// OpenElement. For example, ("name", "A&amp;B") appends name="A&amp;amp;B"/&gt;.
        /// </summary>
        public void CloseElement(string name, string value)
        {
            output.Append(name + "=\"" + EscapeString(value) + "\"/>\r\n");
        }

        /// <summary>
        /// Closes the open tag as self-closing without adding an attribute.
        /// </summary>
        public void CloseElement()
        {
            output.Append("/>\r\n");
        }

        /// <summary>
        /// Invariant culture keeps a dot as the decimal separator, so 1.5 gives "1.5" even where
        /// the current culture uses a comma.
        /// </summary>
        public void CloseElement(string name, double value)
        {
            output.Append(name + "=\"" + value.ToString(NumberFormatInfo.InvariantInfo) + "\"/>\r\n");
        }

        /// <summary>
        /// The format string goes to ToString, so 2.5 with "0.000" gives "2.500".
        /// </summary>
        public void CloseElement(string name, double value, string format)
        {
            output.Append(name + "=\"" + value.ToString(format, NumberFormatInfo.InvariantInfo) + "\"/>\r\n");
        }

        public void CloseElement(string name, float value)
        {
            output.Append(name + "=\"" + value.ToString(NumberFormatInfo.InvariantInfo) + "\"/>\r\n");
        }

        public void CloseElement(string name, float value, string format)
        {
            output.Append(name + "=\"" + value.ToString(format, NumberFormatInfo.InvariantInfo) + "\"/>\r\n");
        }

        public void CloseElement(string name, int value)
        {
            output.Append(name + "=\"" + value.ToString(NumberFormatInfo.InvariantInfo) + "\"/>\r\n");
        }

        public void CloseElement(string name, int value, string format)
        {
            output.Append(name + "=\"" + value.ToString(format, NumberFormatInfo.InvariantInfo) + "\"/>\r\n");
        }

        /// <summary>
        /// bool.ToString gives True or False, and ToUpper turns that into TRUE or FALSE.
        /// </summary>
        public void CloseElement(string name, bool value)
        {
            output.Append(name + "=\"" + value.ToString().ToUpper() + "\"/>\r\n");
        }

        /// <summary>
        /// With optional true, a null value, an empty value or the text NOT_SET writes nothing.
        /// Without optional, a null value passes through EscapeString and is written as name="".
        /// </summary>
        public void Attribute(string name, string value, bool optional = false)
        {
            if (optional && string.IsNullOrEmpty(value))
            {
                return;
            }
            if (optional && value == "NOT_SET")
            {
                return;
            }
            output.Append(name + "=\"" + EscapeString(value) + "\"\r\n");
        }

        /// <summary>
        /// With optional true, a value equal to zero is skipped, so a real zero cannot be written
        /// through the optional path. -0.0 also compares equal to 0 and is skipped.
        /// </summary>
        public void Attribute(string name, double value, string format, bool optional = false)
        {
            if (optional && value == 0)
            {
                return;
            }
            output.Append(name + "=\"" + value.ToString(format, NumberFormatInfo.InvariantInfo) + "\"\r\n");
        }

        public void Attribute(string name, double value, bool optional = false)
        {
            if (optional && value == 0)
            {
                return;
            }
            output.Append(name + "=\"" + value.ToString(NumberFormatInfo.InvariantInfo) + "\"\r\n");
        }

        public void Attribute(string name, float value, string format, bool optional = false)
        {
            if (optional && value == 0)
            {
                return;
            }
            output.Append(name + "=\"" + value.ToString(format, NumberFormatInfo.InvariantInfo) + "\"\r\n");
        }

        public void Attribute(string name, float value, bool optional = false)
        {
            if (optional && value == 0)
            {
                return;
            }
            output.Append(name + "=\"" + value.ToString(NumberFormatInfo.InvariantInfo) + "\"\r\n");
        }

        public void Attribute(string name, int value, string format, bool optional = false)
        {
            if (optional && value == 0)
            {
                return;
            }
            output.Append(name + "=\"" + value.ToString(format, NumberFormatInfo.InvariantInfo) + "\"\r\n");
        }

        public void Attribute(string name, int value, bool optional = false)
        {
            if (optional && value == 0)
            {
                return;
            }
            output.Append(name + "=\"" + value.ToString(NumberFormatInfo.InvariantInfo) + "\"\r\n");
        }

        /// <summary>
        /// With optional true, false is skipped, so the optional path only ever writes TRUE.
        /// </summary>
        public void Attribute(string name, bool value, bool optional = false)
        {
            if (optional && !value)
            {
                return;
            }
            output.Append(name + "=\"" + value.ToString().ToUpper() + "\"\r\n");
        }

        /// <summary>
        /// Adds a last attribute and ends the start tag with &gt;, which leaves the element open
        /// for children until CloseElement(name).
        /// </summary>
        public void CloseAttribute(string name, string value)
        {
            output.Append(name + "=\"" + EscapeString(value) + "\">\r\n");
        }

        /// <summary>
        /// Ends the start tag with &gt; without adding an attribute.
        /// </summary>
        public void CloseAttribute()
        {
            output.Append(">\r\n");
        }

        public void CloseAttribute(string name, double value)
        {
            output.Append(name + "=\"" + value.ToString(NumberFormatInfo.InvariantInfo) + "\">\r\n");
        }

        public void CloseAttribute(string name, double value, string format)
        {
            output.Append(name + "=\"" + value.ToString(format, NumberFormatInfo.InvariantInfo) + "\">\r\n");
        }

        public void CloseAttribute(string name, float value)
        {
            output.Append(name + "=\"" + value.ToString(NumberFormatInfo.InvariantInfo) + "\">\r\n");
        }

        public void CloseAttribute(string name, float value, string format)
        {
            output.Append(name + "=\"" + value.ToString(format, NumberFormatInfo.InvariantInfo) + "\">\r\n");
        }

        public void CloseAttribute(string name, int value)
        {
            output.Append(name + "=\"" + value.ToString(NumberFormatInfo.InvariantInfo) + "\">\r\n");
        }

        public void CloseAttribute(string name, int value, string format)
        {
            output.Append(name + "=\"" + value.ToString(format, NumberFormatInfo.InvariantInfo) + "\">\r\n");
        }

        public void CloseAttribute(string name, bool value)
        {
            output.Append(name + "=\"" + value.ToString().ToUpper() + "\">\r\n");
        }

        /// <summary>
        /// The text is written as given; it does not pass through EscapeString.
        /// </summary>
        public void Comment(string value)
        {
            output.Append("<!-- " + value + " -->\r\n");
        }

        /// <summary>
        /// Appends raw text and a line break with no escaping, so the caller must supply complete
        /// markup.
        /// </summary>
        public void Include(string include)
        {
            output.Append(include + "\r\n");
        }

        /// <summary>
        /// Null becomes an empty string, and the five special characters become entities. For
        /// example, a&lt;"b" becomes a&amp;lt;&amp;quot;b&amp;quot;.
        /// </summary>
        public string EscapeString(string input)
        {
            if (input == null)
            {
                return string.Empty;
            }

            // The ampersand must be replaced first; otherwise the & in entities added later would
            // be escaped again, as in &amp;lt;.
            return input.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&apos;");
        }

        /// <summary>
        /// Builds a new string from the buffer on each read, so anything appended after a read
        /// appears in the next read.
        /// </summary>
        public string Output
        {
            get { return output.ToString(); }
        }
    }
}
