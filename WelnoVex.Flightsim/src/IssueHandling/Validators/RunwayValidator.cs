/*
 * Checks a runway's width, heading and length and gathers one Error issue per broken rule. The
 * constructor stores the values and, when the defined dimension unit is feet, divides width and
 * length by the feet-per-metre factor, so every limit below is compared in metres while heading is
 * kept as given. Validate creates a new issue list, clears the error flag and runs the three
 * checks; issues stays null until then, so Validate must run before Issues or GotIssues is read.
 * The width and length checks run only when their issue index is active.
 */
using System.Collections.Generic;

using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Types;


namespace WelnoVex.Flightsim.IssueHandling.Validators
{
    public class RunwayValidator : IObjectValidator
    {
        private readonly SceneryBase sceneryObject;
        private readonly SceneryObjectType type;
        /// <summary>
        /// Replaced on every Validate call, so issues from an earlier run are dropped rather than
        /// added to.
        /// </summary>
        private List<FSIssue> issues;
        /// <summary>
        /// Set by any check that adds an issue; since every issue here is Error severity it matches
        /// GotIssues after Validate.
        /// </summary>
        private bool gotErrors;

        public RunwayValidator(SceneryBase pSceneryObject, SceneryObjectType pType, string pRunwayName,
                               string pPrimaryRunwayID, double pWidth, double pLength, double pHeading)
        {
            this.sceneryObject = pSceneryObject;
            this.type = pType;
            this.RunwayName = pRunwayName;
            this.PrimaryRunwayID = pPrimaryRunwayID;
            this.Width = pWidth;
            // Dividing by the feet-per-metre factor turns feet into metres, so the stored Width is
            // in metres whichever unit was entered.
            if (Common.DefinedUnits.Dimension == DimensionUnits.Feet) this.Width /= FSConvert.FeetPerMeter;
            this.Length = pLength;
            if (Common.DefinedUnits.Dimension == DimensionUnits.Feet) this.Length /= FSConvert.FeetPerMeter;
            this.Heading = pHeading;
        }

        public void Validate()
        {
            this.issues = new List<FSIssue>();
            this.gotErrors = false;
            // All three checks run every time without stopping at the first failure, so one pass
            // can report a narrow, mis-headed and over-long runway together.
            this.validateFs9RunwayWidth();
            this.ValidateHeadingInRange();
            this.ValidateRunwayLength();
        }

        private void ValidateHeadingInRange()
        {
            if (FSUtil.NumericValueInRange(this.Heading, 0.0, 360.0))
            {
                return;
            }

            // Heading errors offer both auto-fix and quick edit, and IssuePropertyData points them
            // at the Heading property.
            var issue = new FSIssue
            {
                Actions =
                    new FSIssueActions
                    {
                        AutoFix = true,
                        QuickEdit = true
                    },
                AutoFixAction = "Set Heading in Range",
                Description = "Heading outside 0 > 360",
                SceneryElement = this.sceneryObject,
                Severity = FSIssueSeverity.Error,
                Index = FSIssueIndex.HeadingOutOfRange,
                IssuePropertyData = "Heading~Heading",
                Status = IssueStatus.Open
            };

            this.issues.Add(issue);
            this.gotErrors = true;
        }

        private void validateFs9RunwayWidth()
        {
            if (!FSUtil.IssueActive(FSIssueIndex.Fs9RunwayTooNarrow))
            {
                return;
            }

            // Width is in metres here: 1.1 passes and 1.0 is flagged.
            if (this.Width >= 1.1)
            {
                return;
            }

            // Unlike the length issue, this one offers an auto-fix to 1.1 m, and also allows the
            // runway to be deleted.
            var issue = new FSIssue
            {
                Actions =
                    new FSIssueActions
                    {
                        AutoFix = true,
                        QuickEdit = true,
                        Delete = true,
                        FullEdit = false
                    },
                AutoFixAction = "Set runway width to 1.1m (3.4 feet)",
                Description = "The runway width is less than 1.1m (3.4 feet).  This will cause the compile to fail.",
                Index = FSIssueIndex.Fs9RunwayTooNarrow,
                IssuePropertyData = "Width~Width",
                SceneryElement = this.sceneryObject,
                Severity = FSIssueSeverity.Error,
                Status = IssueStatus.Open
            };
            this.issues.Add(issue);

            this.gotErrors = true;
        }

        private void ValidateRunwayLength()
        {
            if (!FSUtil.IssueActive(FSIssueIndex.RunwayInvalidLength))
            {
                return;
            }

            // Both ends are inclusive: 1 and 15240 pass, while 0.5 and 16000 fail.
            if (this.Length >= 1 && this.Length <= 15240)
            {
                return;
            }

            // A value below 1 gets the minimum message, and every other failing value gets the
            // maximum one, for example 16000 m.
            var desc = this.Length < 1
                           ? "Runway length must be greater than 1m (3.3 ft) otherwise the compile will fail"
                           : "Runway length must be less than 15240m (50,000 ft) otherwise the compile will fail";

            // No auto-fix is offered for length, so the user must quick edit or delete the runway.
            var issue = new FSIssue
            {
                Actions =
                    new FSIssueActions
                    {
                        AutoFix = false,
                        QuickEdit = true,
                        Delete = true,
                        FullEdit = false
                    },
                AutoFixAction = string.Empty,
                Description = desc,
                Index = FSIssueIndex.RunwayInvalidLength,
                IssuePropertyData = "Length~Length",
                SceneryElement = this.sceneryObject,
                Severity = FSIssueSeverity.Error,
                Status = IssueStatus.Open
            };
            this.issues.Add(issue);
            this.gotErrors = true;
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
                // Reads the list built by Validate, so it cannot be used before the first Validate
                // call.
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

        public string RunwayName { get; private set; }

        public string PrimaryRunwayID { get; private set; }

        public double Width { get; private set; }

        public double Length { get; private set; }

        public double Heading { get; private set; }
    }
}
