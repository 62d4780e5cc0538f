/*
 * Checks a taxi sign's label and heading and gathers one Error issue per broken rule. The label
 * must begin with a type letter from controlChars, must not end with one, and must not hold two of
 * the letters l, d, m or i side by side, and the heading must lie within 0 to 360. Validate
 * creates a fresh issue list, clears the error flag and runs the four checks in turn, so Validate
 * must run before Issues or GotIssues is read. The set of type letters is chosen once in the
 * constructor from the target simulator version.
 */
using System.Collections.Generic;

using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Types;


namespace WelnoVex.Flightsim.IssueHandling.Validators
{
    public class TaxisignValidator : IObjectValidator
    {
        private List<FSIssue> issues;
        private readonly SceneryBase sceneryObject;
        private bool gotErrors;
        private readonly SceneryObjectType type;
        /// <summary>
        /// Letters allowed to open a label; the single-character checks use string Contains, which
        /// is case-sensitive, so 'L' is not a type letter.
        /// </summary>
        private string controlChars = "ldmi";

        public TaxisignValidator(SceneryBase pSceneryObject, SceneryObjectType pType, string pLabel, double pHeading)
        {
            this.sceneryObject = pSceneryObject;
            this.type = pType;
            this.Label = pLabel;
            this.Heading = pHeading;

            this.controlChars = "ldmi";
            // For P35 the set gains x, so a P35 label may start with x and is flagged if it ends
            // with x.
            if (FSEnvironment.TargetVersion == global::WelnoVex.Flightsim.Enumerations.FSVersion.P35) this.controlChars = "lmdix";
        }


        public void Validate()
        {
            this.issues = new List<FSIssue>();
            this.gotErrors = false;
            // Every label check returns early on an empty label, so an empty label yields no label
            // issue and only the heading can fail.
            this.validateStartChar();
            this.validateEndChar();
            this.validateTypesTogether();
            this.ValidateHeadingInRange();
        }

        private void ValidateHeadingInRange()
        {
            if (FSUtil.NumericValueInRange(this.Heading, 0.0, 360.0))
            {
                return;
            }

            // This heading message warns that an out-of-range heading will generally fail
            // compilation, and it offers the same auto-fix and quick edit as the other validators.
            var issue = new FSIssue
            {
                Actions =
                    new FSIssueActions
                    {
                        AutoFix = true,
                        QuickEdit = true
                    },
                AutoFixAction = "Set Heading in Range",
                Description =
                    "Heading is outside 0 -> 360.  This will generally result in a compiler error",
                SceneryElement = this.sceneryObject,
                Severity = FSIssueSeverity.Error,
                Index = FSIssueIndex.HeadingOutOfRange,
                IssuePropertyData = "Heading~Heading",
                Status = IssueStatus.Open
            };
            this.issues.Add(issue);
            this.gotErrors = true;
        }

        private void validateEndChar()
        {
            // The end-letter rule runs only while its issue index is active.
            if (!FSUtil.IssueActive(FSIssueIndex.FsxTaxiSignInvalidEndChar)) return;

            if (this.Label.Length == 0)
            {
                return;
            }
            // Takes the last character as a one-character string; for example "lB3d" gives "d",
            // which is in the set and is flagged.
            var lastChar = this.Label.Substring(this.Label.Length - 1, 1);
            if (!controlChars.Contains(lastChar))
            {
                return;
            }

            // Label issues set only the full-edit action and leave AutoFixAction and
            // IssuePropertyData empty.
            var issue = new FSIssue
            {
                Actions =
                    new FSIssueActions
                    {
                        FullEdit = true
                    },
                AutoFixAction = "",
                AutoFixIsDelete = false,
                Description =
                    "Taxi sign labels must not end with a type letter: d, i, l, or m.  Use Full Edit to correct the sign",
                Index = FSIssueIndex.FsxTaxiSignInvalidEndChar,
                IssuePropertyData = "",
                SceneryElement = this.sceneryObject,
                Severity = FSIssueSeverity.Error,
                Status = IssueStatus.Open
            };

            this.issues.Add(issue);

            this.gotErrors = true;
        }

        private void validateStartChar()
        {
            if (this.Label.Length == 0)
            {
                return;
            }

            // For example "lB3" starts with l and passes, while "B3" is flagged.
            var firstChar = this.Label.Substring(0, 1);

            if (controlChars.Contains(firstChar))
            {
                return;
            }

            var issue = new FSIssue
            {
                Actions =
                    new FSIssueActions
                    {
                        FullEdit = true
                    },
                AutoFixAction = "",
                AutoFixIsDelete = false,
                Description =
                    "Taxi sign labels must start with a type letter: d, i, l, or m.  Use Full Edit to correct the sign",
                Index = FSIssueIndex.TaxiSignInvalidStartChar,
                IssuePropertyData = "",
                SceneryElement = this.sceneryObject,
                Severity = FSIssueSeverity.Error,
                Status = IssueStatus.Open
            };

            this.issues.Add(issue);

            this.gotErrors = true;
        }

        private void validateTypesTogether()
        {
            if (this.Label.Length == 0)
            {
                return;
            }

            // The adjacent-letter rule is skipped when targeting FS9.
            if (FSEnvironment.TargetVersion == FSVersion.FS9)
            {
                return;
            }

            // The finder returns the first pair found, or an empty string when none is present,
            // which ends the check.
            var etypes = this.ValidateTypeLettersTogether();
            if (etypes == string.Empty)
            {
                return;
            }

            // The found pair is put into the description, for example "Found: ld."
            var issue = new FSIssue
                            {
                                Actions =
                                    new FSIssueActions
                                    {
                                        FullEdit = true
                                    },
                                AutoFixAction = "",
                                AutoFixIsDelete = false,
                                Description =
                                    string.Format(
                                        "Taxi sign labels must not have two type letters together. Found: {0}.  Use Full Edit to correct the sign",
                                        etypes),
                                Index = FSIssueIndex.TaxiSignTypesTogether,
                                IssuePropertyData = "",
                                SceneryElement = this.sceneryObject,
                                Severity = FSIssueSeverity.Error,
                                Status = IssueStatus.Open
                            };
            this.issues.Add(issue);
            this.gotErrors = true;
        }

        /// <summary>
        /// Tests the sixteen ordered pairs of l, d, m and i in a fixed order and returns the first
        /// pair present anywhere in the label, not the leftmost occurrence. For "mmll" it returns
        /// "ll" because ll is tested before mm. Pairs with x are not searched, so an x next to a
        /// type letter is not reported here.
        /// </summary>
        private string ValidateTypeLettersTogether()
        {
            // IndexOf with a string argument is case-sensitive, so "LD" is not matched.
            if ((this.Label.IndexOf("ll")) != -1) return ("ll");
            else if ((this.Label.IndexOf("ld")) != -1) return ("ld");
            else if ((this.Label.IndexOf("lm")) != -1) return ("lm");
            else if ((this.Label.IndexOf("li")) != -1) return ("li");
            else if ((this.Label.IndexOf("dl")) != -1) return ("dl");
            else if ((this.Label.IndexOf("dm")) != -1) return ("dm");
            else if ((this.Label.IndexOf("dd")) != -1) return ("dd");
            else if ((this.Label.IndexOf("di")) != -1) return ("di");
            else if ((this.Label.IndexOf("mm")) != -1) return ("mm");
            else if ((this.Label.IndexOf("ml")) != -1) return ("ml");
            else if ((this.Label.IndexOf("md")) != -1) return ("md");
            else if ((this.Label.IndexOf("mi")) != -1) return ("mi");
            else if ((this.Label.IndexOf("ii")) != -1) return ("ii");
            else if ((this.Label.IndexOf("im")) != -1) return ("im");
            else if ((this.Label.IndexOf("id")) != -1) return ("id");
            else if ((this.Label.IndexOf("il")) != -1) return ("il");

            return string.Empty;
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
                // Depends on the list built by Validate.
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

        public string Label { get; private set; }
        public double Heading { get; private set; }
    }
}
