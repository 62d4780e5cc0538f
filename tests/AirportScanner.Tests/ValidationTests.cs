/*
 * Builds one in-memory scenery file with an airport, a runway, a VOR and two NDBs. It runs the
 * static SceneryValidator over that file and checks the issues found, their order and severity,
 * and how FixIssue and the status counters respond. Validate loads the file and airport, runs the
 * validator, and sorts the static issue dictionary. After mending, Validate is called again and
 * reports only what remains.
 */
using System;
using System.IO;
using System.Linq;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.IssueHandling;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord;
using WelnoVex.Flightsim.Types;
using Xunit;

namespace AirportScanner.Tests
{
    // The validator, the target version and the settings are static: run alone.
    [CollectionDefinition("Validation", DisableParallelization = true)]
    public class ValidationCollection { }

    [Collection("Validation")]
    public class ValidationTests
    {
        private readonly SceneryFile file = new SceneryFile();
        private readonly Airport airport;
        private readonly Runway runway;
        private readonly Vor vor;
        private readonly Ndb ndb1, ndb2;

        // A scenery file holding an airport with one runway, a VOR and two NDBs, all valid. The
        // validator's settings.ini is written afresh (no issue switched off, compiler tools in a
        // folder of their own), so what the file held before does not matter.
        public ValidationTests()
        {
            FSEnvironment.TargetVersion = FSVersion.FSX;
            // The tools folder is reused between runs; CreateDirectory and WriteAllText accept a
            // folder and files that already exist.
            string tools = Path.Combine(Path.GetTempPath(), "ValidationTests");
            Directory.CreateDirectory(tools);
            File.WriteAllText(Path.Combine(tools, "shp2vec.exe"), "");
            File.WriteAllText(Path.Combine(tools, "bglcomp.exe"), "");
            // settings.ini goes into an FSX folder beside the test binaries, with CRLF line ends.
            string settings = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FSX");
            Directory.CreateDirectory(settings);
            File.WriteAllText(Path.Combine(settings, "settings.ini"), "[PATHS]\r\nFsxShp2VecPath=" + tools + "\r\nFsxCompilerPath=" + tools + "\r\n");

            airport = new Airport { AirportName = "Test Field", City = "Testville", Parent = file };
            runway = new Runway { Width = 30, Length = 2000, Heading = 90, Parent = airport };
            airport.Items.Add(runway);
            // Empty record bytes: only the properties set here matter to the validator.
            vor = new Vor("", SceneryObjectType.Vor, new byte[0], 0, file) { Ident = "TST", VorName = "Test VOR", Frequency = 110.0 };
            ndb1 = new Ndb("", new byte[0], 0, file) { Ident = "TN", NdbName = "Test NDB", Frequency = 350 };
            // ndb2 shares its name and frequency with ndb1 but not its ident; the first test sets
            // its ident to TN so the two become duplicates.
            ndb2 = new Ndb("", new byte[0], 0, file) { Ident = "TM", NdbName = "Test NDB", Frequency = 350 };
            file.Items.AddRange(new SceneryBase[] { airport, vor, ndb1, ndb2 });
        }

        private FSIssue[] Validate()
        {
            SceneryValidator.LoadValidators(file, airport);
            SceneryValidator.Validate();
            // Sorted by issue index; OrderBy is stable, so both duplicate-NDB issues keep the
            // dictionary's order.
            return SceneryValidator.IssueDictionary.Values.OrderBy(i => i.Index).ToArray();
        }

        [Fact]
        public void FaultyAirportGivesItsIssuesAndFixIssueMendsThem()
        {
            // 50 characters; after mending, the test expects the name cut to 48.
            airport.AirportName = new string('N', 50);
            // The control character is stripped by the mend, leaving Testville.
            airport.City = "Test\u0001ville";
            runway.Length = 0;
            vor.Ident = "";
            ndb2.Ident = "TN";

            FSIssue[] issues = Validate();
            Assert.Equal(new[]
            {
                Tuple.Create(FSIssueIndex.AirportNameTooLong, (SceneryBase)airport),
                Tuple.Create(FSIssueIndex.AirportCityInvalidChar, (SceneryBase)airport),
                Tuple.Create(FSIssueIndex.DuplicateNdb, (SceneryBase)ndb1),
                Tuple.Create(FSIssueIndex.DuplicateNdb, (SceneryBase)ndb2),
                Tuple.Create(FSIssueIndex.VorEmptyIdent, (SceneryBase)vor),
                Tuple.Create(FSIssueIndex.RunwayInvalidLength, (SceneryBase)runway),
            }, issues.Select(i => Tuple.Create(i.Index, i.SceneryElement)).ToArray());
            Assert.All(issues, i => Assert.Equal(FSIssueSeverity.Error, i.Severity));
            Assert.True(SceneryValidator.ErrorsFound);
            // A clean run gives 4 instead, as CleanAirportGivesNoIssue shows.
            Assert.Equal(0, SceneryValidator.IssueStatusIndex);

            // Every issue offering an auto fix is fixed, but only one of the duplicate NDBs. The
            // runway length and the empty ident have no auto fix: they are left to the user.
            FSIssue[] fixable = issues.Where(i => i.Actions.AutoFix && i.SceneryElement != ndb1).ToArray();
            // The name, the city and ndb2's duplicate.
            Assert.Equal(3, fixable.Length);
            foreach (FSIssue issue in fixable)
                issue.SceneryElement.FixIssue(issue);
            Assert.All(fixable, i => Assert.Equal(IssueStatus.Fixed, i.Status));
            Assert.Equal(new string('N', 48), airport.AirportName);
            Assert.Equal("Testville", airport.City);
            Assert.Equal(new SceneryBase[] { airport, vor, ndb1 }, file.Items);
            // Validating again reports only the two issues with no auto mend.
            Assert.Equal(new[] { FSIssueIndex.VorEmptyIdent, FSIssueIndex.RunwayInvalidLength }, Validate().Select(i => i.Index).ToArray());
        }

        [Fact]
        public void AFixedRunwayIssueIsFixed()
        {
            // Width 0.5 is the only fault, so Single finds exactly one issue.
            runway.Width = 0.5;
            FSIssue issue = Validate().Single();

            runway.FixIssue(issue);
            Assert.Equal(IssueStatus.Fixed, issue.Status);
        }

        [Fact]
        public void CleanAirportGivesNoIssue()
        {
            Assert.Empty(Validate());
            Assert.False(SceneryValidator.ErrorsFound);
            Assert.Equal(4, SceneryValidator.IssueStatusIndex);
        }
    }
}
