/*
 * Checks a helipad's heading and reports the result through the IObjectValidator members. The
 * heading is fixed at construction. Validate resets the issue list and error flag, then runs the
 * single heading check, which adds at most one Error issue. Issues is null and GotIssues throws
 * until Validate has run, and calling Validate again discards the earlier list.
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

    public class HelipadValidator : IObjectValidator
    {
        #region Fields

        private List<FSIssue> issues;
        private readonly SceneryBase sceneryObject;
        private bool gotErrors;
        private readonly SceneryObjectType type;

        #endregion

        #region Constructors and Destructors

        public HelipadValidator(SceneryBase pSceneryObject, SceneryObjectType pType, double pHeading)
        {
            sceneryObject = pSceneryObject;
            type = pType;
            Heading = pHeading;
        }

        #endregion

        #region Implemented Members

        public void Validate()
        {
            // Resetting both here makes each run report only its own result, so repeated runs on
            // the same heading give the same outcome instead of piling up issues.
            issues = new List<FSIssue>();
            gotErrors = false;
            validateHeadingInRange();
        }

        #endregion

        #region Private Members

        private void validateHeadingInRange()
        {
            // The range test is left to FSUtil.NumericValueInRange with bounds 0 and 360.0, and
            // nothing is added when it passes. Otherwise one issue is raised with auto fix and
            // quick edit enabled, and IssuePropertyData holds two names joined by '~'.
            if (FSUtil.NumericValueInRange(Heading, 0, 360.0)) return;
            var issue = new FSIssue
                {
                    Actions = new FSIssueActions {AutoFix = true, QuickEdit = true},
                    AutoFixAction = "Set Heading in Range",
                    Description = "Heading outside 0 > 360",
                    SceneryElement = sceneryObject,
                    Severity = FSIssueSeverity.Error,
                    Index = FSIssueIndex.HeadingOutOfRange,
                    IssuePropertyData = "Heading~Heading",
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

        public double Heading { get; private set; }

        #endregion
    }
}
