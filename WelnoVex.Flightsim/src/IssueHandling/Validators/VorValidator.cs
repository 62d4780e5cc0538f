/*
 * Checks a VOR's heading, frequency, name length and ident and gathers one Error issue per broken
 * rule. Validate creates a fresh issue list, clears the error flag and runs five independent
 * checks inline, so one VOR may yield several issues at once. Every description starts with the
 * VOR name. Issues and GotIssues read the list that Validate builds, so Validate must run first.
 */
using System.Collections.Generic;

using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Types;


namespace WelnoVex.Flightsim.IssueHandling.Validators
{
    public class VorValidator : IObjectValidator
    {
        private readonly SceneryBase sceneryObject;
        private readonly SceneryObjectType type;
        /// <summary>
        /// Replaced on each Validate call, and null until the first one.
        /// </summary>
        private List<FSIssue> issues;
        /// <summary>
        /// Set by any of the five checks that fails; all issues here are Error severity.
        /// </summary>
        private bool gotErrors;

        /// <summary>
        /// The scenery type comes before the scenery object here, the reverse of the runway, start
        /// and taxi sign validators, so arguments must be passed in this order.
        /// </summary>
        public VorValidator(SceneryObjectType pType, SceneryBase pObject, string pIdent,
                            double pFrequency, string pVorName, double pHeading)
        {
            this.sceneryObject = pObject;
            this.type = pType;
            // Stored unconverted, so the frequency must already be in the unit that the 108 to
            // 117.95 band uses.
            this.Frequency = pFrequency;
            this.VorName = pVorName;
            this.Ident = pIdent;
            this.Heading = pHeading;
        }

        public void Validate()
        {
            this.issues = new List<FSIssue>();
            this.gotErrors = false;

            // A heading the range helper rejects, such as 400, adds an issue that offers auto-fix
            // and quick edit.
            if (!FSUtil.NumericValueInRange(this.Heading, 0.0, 360.0))
            {
                var issue = new FSIssue
                {
                    Actions =
                        new FSIssueActions
                        {
                            AutoFix = true,
                            QuickEdit = true
                        },
                    AutoFixAction = "Set Heading in Range",
                    Description = this.VorName + "  Heading outside 0 > 360",
                    SceneryElement = this.sceneryObject,
                    Severity = FSIssueSeverity.Error,
                    Index = FSIssueIndex.HeadingOutOfRange,
                    IssuePropertyData = "Heading~Heading",
                    Status = IssueStatus.Open
                };
                this.issues.Add(issue);
                this.gotErrors = true;
            }
            // The accepted band is 108 to 117.95, read as MHz from the message; 107.5 and 118.0
            // both fail whatever the helper does at the ends.
            if (!FSUtil.NumericValueInRange(this.Frequency, 108, 117.95))
            {
                // The auto-fix label names 108 MHz, the low end of the band.
                var issue = new FSIssue
                {
                    Actions =
                        new FSIssueActions
                        {
                            AutoFix = true,
                            QuickEdit = true
                        },
                    AutoFixAction = "Set frequency to 108Mhz",
                    Description = this.VorName + " Frequency is outside 108.000Mhz to 117.950Mhz.",
                    SceneryElement = this.sceneryObject,
                    Severity = FSIssueSeverity.Error,
                    Index = FSIssueIndex.VorFrequencyRangeError,
                    IssuePropertyData = "Frequency~Frequency",
                    Status = IssueStatus.Open
                };
                this.issues.Add(issue);
                this.gotErrors = true;
            }
            // A name the helper reports as too long for 48 characters gets an issue that offers
            // auto-fix and quick edit; IssuePropertyData pairs VorName with the label "VOR Name".
            if (FSUtil.StringTooLong(this.VorName, 48))
            {
                var issue = new FSIssue
                {
                    Actions =
                        new FSIssueActions
                        {
                            AutoFix = true,
                            QuickEdit = true
                        },
                    AutoFixAction = "Remove extra characters.",
                    Description = this.VorName + " Name is longer than 48 char.",
                    SceneryElement = this.sceneryObject,
                    Severity = FSIssueSeverity.Error,
                    Index = FSIssueIndex.VorNameTooLong,
                    IssuePropertyData = "VorName~VOR Name",
                    Status = IssueStatus.Open
                };
                this.issues.Add(issue);

                this.gotErrors = true;
            }
            // The ident limit is 5 characters, checked the same way as the name.
            if (FSUtil.StringTooLong(this.Ident, 5))
            {
                var issue = new FSIssue
                {
                    Actions =
                        new FSIssueActions
                        {
                            AutoFix = true,
                            QuickEdit = true
                        },
                    AutoFixAction = "Remove extra characters.",
                    Description = this.VorName + " IDENT is longer than 5 char.",
                    SceneryElement = this.sceneryObject,
                    Severity = FSIssueSeverity.Error,
                    Index = FSIssueIndex.VorIdentTooLong,
                    IssuePropertyData = "Ident~Ident",
                    Status = IssueStatus.Open
                };
                this.issues.Add(issue);

                this.gotErrors = true;
            }
            // Length is tested directly, so a zero-length ident is caught here; this issue offers
            // no auto-fix, only quick edit, and leaves AutoFixAction empty.
            if (this.Ident.Length == 0)
            {
                var issue = new FSIssue
                {
                    Actions =
                        new FSIssueActions
                        {
                            AutoFix = false,
                            QuickEdit = true
                        },
                    AutoFixAction = string.Empty,
                    Description = this.VorName + " IDENT cannot be empty.",
                    SceneryElement = this.sceneryObject,
                    Severity = FSIssueSeverity.Error,
                    Index = FSIssueIndex.VorEmptyIdent,
                    IssuePropertyData = "Ident~Ident",
                    Status = IssueStatus.Open
                };
                this.issues.Add(issue);

                this.gotErrors = true;
            }
        }

        public List<FSIssue> Issues
        {
            get
            {
                return this.issues;
            }
        }

        public bool GotIssues
        {
            get
            {
                // Counts the issues from the latest Validate call and is false when none were
                // found.
                return this.issues.Count > 0;
            }
        }

        public bool GotErrors
        {
            get
            {
                return this.gotErrors;
            }
        }

        public SceneryBase SceneryObject
        {
            get
            {
                return this.sceneryObject;
            }
        }

        public SceneryObjectType Type
        {
            get
            {
                return this.type;
            }
        }

        public string Ident { get; private set; }

        public string VorName { get; private set; }

        public double Frequency { get; private set; }

        public double Heading { get; private set; }
    }
}
