/*
 * Checks that a start position's heading lies within 0 to 360. When it does not, it records an
 * Error issue that offers auto-fix and quick edit. The constructor builds a Key from the start
 * type, runway number and designator. Validate creates a fresh issue list and clears the error
 * flag before its single check. Issues and GotIssues depend on that list, so Validate must run
 * first.
 */
using System.Collections.Generic;

using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Types;


namespace WelnoVex.Flightsim.IssueHandling.Validators
{
    public class StartValidator : IObjectValidator
    {
        private List<FSIssue> issues;
        private readonly SceneryBase sceneryObject;
        private bool gotErrors;
        private readonly SceneryObjectType type;

        public StartValidator(SceneryBase pSceneryObject, SceneryObjectType pType, StartType pStartType,
                              RunwayNumber pRunwayNumber, RunwayDesignator pRunwayDesignator, double pHeading)
        {
            this.sceneryObject = pSceneryObject;
            this.type = pType;
            // The three parts are joined by their string forms with no separator, so the Key
            // depends on how each type formats itself.
            this.Key = pStartType.ToString() + pRunwayNumber + pRunwayDesignator;
            this.Heading = pHeading;
        }

        public void Validate()
        {
            this.issues = new List<FSIssue>();
            // Reset here so a second Validate call starts from no issues and no errors.
            this.gotErrors = false;
            this.validateHeadingInRange();
        }

        private void validateHeadingInRange()
        {
            // A heading the range helper accepts adds nothing, leaving the list empty and
            // GotErrors false.
            if (FSUtil.NumericValueInRange(this.Heading, 0.0, 360.0))
            {
                return;
            }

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
            // The only issue this class creates is Error severity, so GotErrors and GotIssues
            // agree after Validate.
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

        public string Key { get; private set; }

        public double Heading { get; private set; }
    }
}
