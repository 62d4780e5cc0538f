/*
 * Confirms that a scenery model's source file exists on disk. The full path is stored at
 * construction. Validate resets the issue list and error flag, then makes one file-system check
 * that adds at most one Error issue. Because the check reads the disk at call time, the same
 * validator can give different results on later calls if the file appears or is removed. Issues is
 * null until Validate has run.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Types;

#endregion

namespace WelnoVex.Flightsim.IssueHandling.Validators
{
    #region

    #endregion

    public class ModelValidator : IObjectValidator
    {
        #region Fields

        private List<FSIssue> issues;
        private readonly SceneryBase sceneryObject;
        private bool gotErrors;
        private readonly SceneryObjectType type;
        private readonly String fullPath;

        #endregion

        #region Constructors and Destructors

        public ModelValidator(SceneryBase pSceneryObject, SceneryObjectType pType, String pFullPath)
        {
            sceneryObject = pSceneryObject;
            type = pType;
            fullPath = pFullPath;
        }

        #endregion

        #region Implemented Members

        public void Validate()
        {
            issues = new List<FSIssue>();
            gotErrors = false;
            validatePath();
        }

        #endregion

        #region Private Members

        private void validatePath()
        {
            // File.Exists returns false rather than throwing for a null or empty path, for a
            // directory path, or when the caller lacks permission. Each of these cases is reported
            // as a missing file.
            if (File.Exists(fullPath)) return;
            // Only full edit is offered here: there is no auto fix, and the path is placed in the
            // description text rather than in IssuePropertyData.
            var issue = new FSIssue
                {
                    Actions = new FSIssueActions {FullEdit = true},
                    AutoFixAction = string.Empty,
                    AutoFixIsDelete = false,
                    Description = String.Format("Source Path {0} not Found ", fullPath),
                    Index = FSIssueIndex.ModelFileMissing,
                    IssuePropertyData = string.Empty,
                    SceneryElement = sceneryObject,
                    Severity = FSIssueSeverity.Error,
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
    }
}
