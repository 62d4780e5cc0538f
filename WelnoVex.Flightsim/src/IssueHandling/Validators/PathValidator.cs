/*
 * Enforces the rule linking a taxi path's type to its taxi name index: RUNWAY paths must carry -1
 * and every other type must not. Validate resets the issue list and error flag, then runs exactly
 * one of two checks chosen by PathType, so a run adds at most one Error issue. The runway, start
 * and end values are stored for callers and are not read by either check. Issues is null until
 * Validate has run.
 */
using System;
using System.Collections.Generic;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Types;

namespace WelnoVex.Flightsim.IssueHandling.Validators
{
    /// <summary>
    /// Holds a taxi path's type, name index, runway and end points. Validate checks the taxi name
    /// index against the path type.
    /// </summary>
    public class PathValidator : IObjectValidator
    {
        private readonly SceneryBase sceneryObject;
        private readonly SceneryObjectType type;
        private List<FSIssue> issues;
        private bool gotErrors;

        public PathValidator(SceneryBase pSceneryObject, SceneryObjectType pType, TaxiPathType pPathType,
                             Int32 pIndex, String pRunwayID, Int32 pStart, Int32 pEnd)
        {
            sceneryObject = pSceneryObject;
            type = pType;
            PathType = pPathType;
            TaxiNameIndex = pIndex;
            RunwayID = pRunwayID;
            PathEnd = pEnd;
            PathStart = pStart;
        }

        #region IObjectValidator Members

        public void Validate()
        {
            issues = new List<FSIssue>();
            gotErrors = false;
            // The branch picks one check. A RUNWAY path with index 3 gets
            // RunwayLinkInvalidNameIndex, and a non-RUNWAY path with index -1 gets
            // NonRunwayLinkInvalidNameIndex. A RUNWAY path with -1, or any other type with 0, adds
            // nothing.
            if (PathType == TaxiPathType.RUNWAY) validateRunwayPathTaxinameIndex();
            else validateInvalidTaxinameIndex();
        }

        private void validateRunwayPathTaxinameIndex()
        {
            if (TaxiNameIndex == -1) return;
            // Only auto fix is enabled here and IssuePropertyData is empty, unlike the non-runway
            // case, which also enables quick edit and names two properties.
            var issue = new FSIssue
                {
                    Actions = new FSIssueActions {AutoFix = true},
                    AutoFixAction = "Set Index to -1",
                    AutoFixIsDelete = false,
                    Description = "RUNWAY type Taxipath cannot have Taxi name index other than -1",
                    Index = FSIssueIndex.RunwayLinkInvalidNameIndex,
                    IssuePropertyData = string.Empty,
                    SceneryElement = SceneryObject,
                    Severity = FSIssueSeverity.Error,
                    Status = IssueStatus.Open
                };
            issues.Add(issue);
            gotErrors = true;
        }

        private void validateInvalidTaxinameIndex()
        {
            // Any index other than -1 passes here, including other negatives such as -2; only the
            // exact value -1 is flagged.
            if (TaxiNameIndex != -1) return;
            // The suggested fix is index 0. IssuePropertyData joins two '~' pairs with '#',
            // covering both the index and the path type.
            var issue = new FSIssue
                {
                    Actions = new FSIssueActions {AutoFix = true, QuickEdit = true},
                    AutoFixAction = "Set Taxiname Index to 0",
                    AutoFixIsDelete = false,
                    Description = "Taxi path is not of RUNWAY type and cannot have Taxi name index of -1",
                    Index = FSIssueIndex.NonRunwayLinkInvalidNameIndex,
                    IssuePropertyData = "TaxiNameIndex~Taxiname Index#PathType~Path Type",
                    SceneryElement = SceneryObject,
                    Severity = FSIssueSeverity.Error,
                    Status = IssueStatus.Open
                };
            issues.Add(issue);
            gotErrors = true;
        }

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

        public TaxiPathType PathType { get; private set; }

        public Int32 TaxiNameIndex { get; private set; }

        public String RunwayID { get; private set; }

        public Int32 PathStart { get; private set; }

        public Int32 PathEnd { get; private set; }
    }
}
