/*
 * Checks a parking spot's airline codes, index and number, heading and parking type, and exposes
 * two string keys built from its name, type and number. The constructor stores everything and
 * builds the keys. Validate resets the issue list and error flag and runs the checks in a fixed
 * order; each check appends its own Error issues, so one spot can collect several. Heading has a
 * public setter, but changing it does not alter Issues until Validate runs again. Issues is null
 * until the first Validate.
 */
#region

using System;
using System.Collections.Generic;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Types;

#endregion

namespace WelnoVex.Flightsim.IssueHandling.Validators
{
    #region

    #endregion

    public class ParkingValidator : IObjectValidator
    {
        #region Fields

        private readonly SceneryBase sceneryObject;
        private readonly SceneryObjectType type;
        /// <summary>
        /// Index and number are checked separately against the 4000 limit in validateNumberInRange,
        /// and index alone also decides the FS9 airline code rule.
        /// </summary>
        private readonly int index;
        private readonly Int32 number;
        private readonly String airlineCodes;
        private readonly int itemCount;
        private List<FSIssue> issues;
        private bool gotErrors;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Every argument is stored as given, and nothing is checked until Validate is called.
        /// </summary>
        public ParkingValidator(SceneryBase pSceneryObject, SceneryObjectType pType, String pAirlineCodes, int pItemCount,
                                int pIndex, string pName, String pParkingType, int pNumber, Double pHeading)
        {
            sceneryObject = pSceneryObject;
            type = pType;
            airlineCodes = pAirlineCodes;
            itemCount = pItemCount;
            index = pIndex;
            number = pNumber;
            // FullKey joins name, type and number, and is not padded, so "A" with 12 and "A1" with
            // 2 both give "A12". ShortKey leaves out the type and pads the number as the jetway key.
            FullKey = pName + pParkingType + pNumber;
            ShortKey = pName + pNumber.ToString("000");
            ParkingType = pParkingType;
            Heading = pHeading;
        }

        #endregion

        #region Implemented Members

        public void Validate()
        {
            // Issues are appended in this order, so any airline code issues come before heading,
            // number and type issues in the list.
            issues = new List<FSIssue>();
            gotErrors = false;
            validateAirlineCodes();
            validateAirlineCodeCount();
            validateAirlineCodeLength();
            validateOrphanParking();
            validateHeadingInRange();
            validateNumberInRange();
            validateValidParkingType();
        }

        #endregion

        #region Private Members

        private void validateAirlineCodeLength()
        {
            // An empty string is skipped, but a null one throws here. Entries are split on commas
            // and trimmed, so spaces around a code do not count toward its length: "ABCDE, XY"
            // gives one issue for "ABCDE", and empty entries from ",," pass.
            if (airlineCodes.Length == 0) return;
            var codes = airlineCodes.Split(',');
            foreach (string code in codes)
            {
                var trimCode = code.Trim();
                if (trimCode.Length > 4)
                {
                    // This issue offers quick edit only, with no auto fix, and its description
                    // quotes the offending trimmed code.
                    var issue = new FSIssue
                        {
                            Actions = new FSIssueActions {QuickEdit = true},
                            AutoFixAction = "There is no Auto Fix Available for this issue",
                            Description =
                                String.Format(
                                    "Airline Code: {0} exceeds four characters and this will result in a compiler error",
                                    trimCode),
                            SceneryElement = sceneryObject,
                            Severity = FSIssueSeverity.Error,
                            Index = FSIssueIndex.ParkingAirlineCodeLengthError,
                            IssuePropertyData = "AirlineCodes~AirlineCodes",
                            Status = IssueStatus.Open
                        };
                    issues.Add(issue);
                    gotErrors = true;
                }
            }
        }

        private void validateValidParkingType()
        {
            // ToUpper makes the match case-insensitive, so "none" and "None" are flagged as well.
            // Any other value, including an unknown one, passes, and a null ParkingType throws
            // here.
            if (ParkingType.ToUpper() != "NONE") return;
                  var issue = new FSIssue
                      {
                          Actions = new FSIssueActions {AutoFix = true, QuickEdit = true},
                          AutoFixAction = "Set Parking Type to RAMP_GA",
                          Description = "Parking Type cannot be NONE.  This will cause a compiler error.  Please set a valid Parking Type",
                          SceneryElement = sceneryObject,
                          Severity = FSIssueSeverity.Error,
                          Index = FSIssueIndex.ParkingTypeInvalid,
                          IssuePropertyData = "ParkingType~Parking Type",
                          Status = IssueStatus.Open
                      };
                  issues.Add(issue);
                  gotErrors = true;
        }

        private void validateNumberInRange()
        {
            // Both values must be below 4000. Index 3999 with number 12 passes, while index 4000
            // or number 4000 adds one shared issue, not two.
            if (index < 4000 && number< 4000) return;
            // No action flags are set, so neither auto fix nor quick edit is offered.
            // IssuePropertyData joins two '~' pairs with '#' to name both Index and Number.
            var issue = new FSIssue
                {
                    Actions = new FSIssueActions {},
                    AutoFixAction = "There is no Auto Fix Available for this issue",
                    Description = "Parking Index or Number exceeds 3999.  This will cause a compiler error.  Please try and reduce number of parking spots",
                    SceneryElement = sceneryObject,
                    Severity = FSIssueSeverity.Error,
                    Index = FSIssueIndex.ParkingIndexError,
                    IssuePropertyData = "Index~Index#Number~Number",
                    Status = IssueStatus.Open
                };
            issues.Add(issue);
            gotErrors = true;
        }

        private void validateHeadingInRange()
        {
            // The heading rule matches the other validators, checked by FSUtil.NumericValueInRange
            // between 0 and 360.0. It uses the current Heading, which may have been set after
            // construction.
            if (FSUtil.NumericValueInRange(Heading, 0, 360.0)) return;
                    var issue = new FSIssue
                        {
                            Actions = new FSIssueActions {AutoFix = true, QuickEdit = true},
                            AutoFixAction = "Set Heading in Range",
                            Description = "Heading is outside 0 > 360.  This will generally cause a compile to fail",
                            SceneryElement = sceneryObject,
                            Severity = FSIssueSeverity.Error,
                            Index = FSIssueIndex.HeadingOutOfRange,
                            IssuePropertyData = "Heading~Heading",
                            Status = IssueStatus.Open
                        };
                    issues.Add(issue);
                    gotErrors = true;
        }

        private void validateOrphanParking()
        {
            if (!FSUtil.IssueActive(FSIssueIndex.OrphanParking))return;
        }

        private void validateAirlineCodeCount()
        {
            // Counting is left to FSUtil.AirlineCodeCount. More than 50 codes adds one issue, so
            // exactly 50 passes.
            if (FSUtil.AirlineCodeCount(airlineCodes) > 50)
            {
                var issue = new FSIssue
                    {
                        Actions = new FSIssueActions {AutoFix = true, QuickEdit = true},
                        AutoFixAction = "Remove Extra Codes",
                        AutoFixIsDelete = false,
                        Description = "Airline Codes exceeds the limit of 50 airlines and will cause a compiler error",
                        Index = FSIssueIndex.AirlineCodesCount,
                        IssuePropertyData = "AirlineCodes~Airline Codes",
                        SceneryElement = sceneryObject,
                        Severity = FSIssueSeverity.Error,
                        Status = IssueStatus.Open
                    };
                issues.Add(issue);
                gotErrors = true;
            }
        }

        private void validateAirlineCodes()
        {
            // This check runs only when FSUtil.IssueActive enables this issue index; otherwise no
            // FS9 check happens at all.
            if (!FSUtil.IssueActive(FSIssueIndex.Fs9TooManyAirlineCodes)) return;
            // Flags only a spot above index 254 that also has codes: index 255 with "AAL" adds the
            // issue, while index 254 or an empty code string does not. The comparison is with
            // String.Empty, so a null string is not treated as empty here.
            if (index <= 254 || airlineCodes == String.Empty)
            {
                return;
            }
            var issue = new FSIssue
                {
                    Actions = new FSIssueActions {AutoFix = true, QuickEdit = true},
                    AutoFixAction = "Remove Airline Codes",
                    AutoFixIsDelete = false,
                    Description = "FS9 does not allow airline codes for parking spots with an index greater than 254",
                    IssuePropertyData = "AirlineCodes~Airline Codes",
                    SceneryElement = sceneryObject,
                    Severity = FSIssueSeverity.Error,
                    Index = FSIssueIndex.Fs9TooManyAirlineCodes,
                    Status = IssueStatus.Open
                };
            issues.Add(issue);
            gotErrors = true;
        }

        #endregion

        #region IObjectValidator Members

        public List<FSIssue> Issues
        {
            get { return issues; }
        }

        public bool GotIssues
        {
            get { return issues.Count > 0; }
        }

        public bool GotErrors
        {
            get { return gotErrors; }
        }

        public SceneryBase SceneryObject
        {
            get { return sceneryObject; }
        }

        public SceneryObjectType Type
        {
              get { return type; }
        }

        #endregion

        public String FullKey { get; private set; }

        public String ShortKey { get; private set; }

        public String ParkingType { get; private set; }

        public double Heading { get; set; }

        /// <summary>
        /// Exposes the constructor's index, the same value that the FS9 check and the 4000 limit
        /// check use.
        /// </summary>
        public int Index
        {
            get { return index; }
        }
    }
}
