/*
 * Checks a non-directional beacon's frequency, name and ident, collecting one Error issue for each
 * failed rule. The constructor stores the values. Validate resets the issue list and error flag,
 * then runs the checks in a fixed order, so issues appear as frequency, then name, then ident. The
 * checks are independent, so one beacon can produce several issues in a single run. No check reads
 * Key or Airport. Issues is null until Validate has run.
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

    public class NdbValidator : IObjectValidator
    {
        #region Fields

        private List<FSIssue> issues;
        private readonly SceneryBase sceneryObject;
        private bool gotErrors;
        private readonly SceneryObjectType type;
        private readonly Double frequency;
        private readonly String ndbName;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// The parameter order differs from the other validators: the object type comes before the
        /// scenery object.
        /// </summary>
        public NdbValidator(SceneryObjectType pType, SceneryBase pObject, String pIdent, Double pFrequency,
                            String pNdbName, String pKey, String pAirport)
        {
            sceneryObject = pObject;
            type = pType;
            Ident = pIdent;
            frequency = pFrequency;
            Key = pKey;
            ndbName = pNdbName;
            Airport = pAirport;
        }

        #endregion

        #region Implemented Members

        public void Validate()
        {
            // A fresh list and a false flag on each run keep repeated Validate calls from stacking
            // duplicate issues.
            issues = new List<FSIssue>();
            gotErrors = false;
            validateFrequencyRange();
            validateNameLength();
            validateIdentLength();
            validateDuplicatingStockNdb();
        }

        #endregion

        #region Private Members

        private void validateDuplicatingStockNdb()
        {
            if (!FSUtil.IssueActive(FSIssueIndex.DuplicatedStockNdb)) return;
        }

        /// <summary>
        /// Runs two separate tests on the ident, and each can add its own issue: a length limit of
        /// 5 through FSUtil.StringTooLong, and a test for an empty ident.
        /// </summary>
        private void validateIdentLength()
        {
            if (FSUtil.StringTooLong(Ident, 5))
            {
                // The description starts with the beacon name. IssuePropertyData holds two names
                // joined by '~', the same value the empty-ident issue uses.
                var issue = new FSIssue
                    {
                        Actions = new FSIssueActions {AutoFix = true, QuickEdit = true},
                        Description = ndbName + " IDENT is longer than 5 char.",
                        AutoFixAction = "Remove extra characters.",
                        SceneryElement = sceneryObject,
                        Severity = FSIssueSeverity.Error,
                        Index = FSIssueIndex.NdbIdentTooLong,
                        IssuePropertyData = "Ident~IDENT",
                        Status = IssueStatus.Open
                    };
                issues.Add(issue);
                gotErrors = true;
            }
            // Ident.Length throws if Ident is null.
            if (Ident.Length == 0)
            {
                // An empty ident has nothing to trim, so this issue offers quick edit but no auto
                // fix, unlike the too-long case.
                var issue = new FSIssue
                    {
                        Actions = new FSIssueActions {AutoFix = false, QuickEdit = true},
                        Description = ndbName + " IDENT cannot be empty.",
                        AutoFixAction = String.Empty,
                        SceneryElement = sceneryObject,
                        Severity = FSIssueSeverity.Error,
                        Index = FSIssueIndex.NdbEmptyIdent,
                        IssuePropertyData = "Ident~IDENT",
                        Status = IssueStatus.Open
                    };
                issues.Add(issue);
                gotErrors = true;
            }
        }

        private void validateNameLength()
        {
            // The name limit is 48, checked by FSUtil.StringTooLong. The description starts with
            // the name itself, so a very long name produces a very long description.
            if (FSUtil.StringTooLong(ndbName, 48))
            {
                var issue = new FSIssue
                    {
                        Actions = new FSIssueActions {AutoFix = true, QuickEdit = true},
                        Description = ndbName + " Name is longer than 48 char.",
                        AutoFixAction = "Remove extra characters.",
                        SceneryElement = sceneryObject,
                        Severity = FSIssueSeverity.Error,
                        Index = FSIssueIndex.NdbNameTooLong,
                        IssuePropertyData = "NdbName~NDB Name",
                        Status = IssueStatus.Open
                    };
                issues.Add(issue);
                gotErrors = true;
            }
        }

        private void validateFrequencyRange()
        {
            // The bounds 100.0 and 1749.9 are passed to FSUtil.NumericValueInRange, and the
            // offered auto fix text proposes 100, the lower bound. For example, a frequency of
            // 2000.0 lies above the upper bound and adds an issue.
            if (!FSUtil.NumericValueInRange(frequency, 100.0, 1749.9))
            {
                var issue = new FSIssue
                    {
                        Actions = new FSIssueActions {AutoFix = true, QuickEdit = true},
                        AutoFixAction = "Set frequency to 100Khz",
                        Description = ndbName + " Frequency is outside 100Khz to 1749.9Khz.",
                        SceneryElement = sceneryObject,
                        Severity = FSIssueSeverity.Error,
                        Index = FSIssueIndex.NdbFrequencyRangeError,
                        IssuePropertyData = "Frequency~Frequency",
                        Status = IssueStatus.Open
                    };
                issues.Add(issue);
                gotErrors = true;
            }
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

        public string Ident { get; private set; }

        public String Key { get; private set; }

        public String Airport { get; private set; }

        #endregion
    }
}
