/*
 * Checks a jetway's heading and builds a lookup key from its gate name and parking number. The
 * constructor stores all inputs and formats the key once. Validate resets the issue list and error
 * flag, then runs the heading check, adding at most one Error issue. Issues is null until Validate
 * has run, so GotIssues throws before the first call.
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

    internal class JetwayValidator : IObjectValidator
    {
        #region Fields

        private List<FSIssue> issues;
        private readonly SceneryBase sceneryObject;
        private bool gotErrors;
        private readonly SceneryObjectType type;
        private String key;

        #endregion

        #region Constructors and Destructors

        public JetwayValidator(SceneryBase pSceneryObject, SceneryObjectType pType, ParkingName pName, int pNumber,
                               double pHeading)
        {
            sceneryObject = pSceneryObject;
            type = pType;
            GateName = pName;
            ParkingNumber = pNumber;
            Heading = pHeading;
            // Appends the number, padded to at least three digits, after the name's string form.
            // Parking 7 gives a suffix of "007" and 42 gives "042", while 1234 stays "1234" and -5
            // becomes "-005".
            key = string.Format("{0}{1}", pName, pNumber.ToString("000"));
        }

        #endregion

        #region Implemented Members

        public void Validate()
        {
            issues = new List<FSIssue>();
            // Each run starts from a new list and a false flag, so repeated calls never accumulate
            // duplicate issues.
            gotErrors = false;
            validateHeadingInRange();
        }

        #endregion

        #region Private Members

        private void validateHeadingInRange()
        {
            // This is the same check as the helipad's: FSUtil.NumericValueInRange decides with
            // bounds 0 and 360.0, and a failure adds one Error issue that offers auto fix and
            // quick edit.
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

        #endregion

        public ParkingName GateName { get; private set; }

        public int ParkingNumber { get; private set; }

        public double Heading { get; private set; }

        public String Key
        {
            get { return key; }
        }
    }
}
