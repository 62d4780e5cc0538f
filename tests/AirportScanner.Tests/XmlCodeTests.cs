using WelnoVex.Flightsim.Common;
using Xunit;

// Several tests set the library's static settings (target version, units, the current scenery
// file), so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AirportScanner.Tests
{
    public class XmlCodeTests
    {
        [Fact]
        public void WritesAnElementWithAttributesAndChildren()
        {
            XmlCode code = new XmlCode(true);
            code.OpenElement("Airport");
            code.Attribute("ident", "EGLL");
            code.Attribute("alt", 24.5, "0.00");
            code.Attribute("name", "A & B \"C\"");
            code.Attribute("city", "", true);
            code.CloseAttribute("magvar", 1.5);
            code.OpenElement("Start");
            code.CloseElement("type", "RUNWAY");
            code.CloseElement("Airport");

            Assert.Equal("<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>\r\n<Airport\r\nident=\"EGLL\"\r\nalt=\"24.50\"\r\n"
                + "name=\"A &amp; B &quot;C&quot;\"\r\nmagvar=\"1.5\">\r\n<Start\r\ntype=\"RUNWAY\"/>\r\n</Airport>\r\n", code.Output);
        }
    }
}
