/*
 * Checks one taxipoint's index against the compiler limit. The constructor stores the index.
 * Validate resets the issue list and flag and raises a single error when the index is 4000 or
 * higher, so indexes up to 3999 pass. The auto fix it offers re-indexes the taxipoints and, as its
 * text says, also clears the undo-redo history.
 */
#region Using Directives

using System.Collections.Generic;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Types;

#endregion

namespace WelnoVex.Flightsim.IssueHandling.Validators
{
    public class TaxipointValidator : IObjectValidator
    {
        #region Private Fields (4) 

        private List<FSIssue> issues;
        private readonly SceneryBase sceneryObject;
        private bool gotErrors;
        private readonly SceneryObjectType type;

        #endregion Private Fields 

        #region Public Constructors (1) 

        public TaxipointValidator(SceneryBase pSceneryObject, SceneryObjectType pType, int pIndex)
		{
            sceneryObject = pSceneryObject;
            type = pType;
            Index = pIndex;
		}

        #endregion Public Constructors 

        #region Public Properties (6) 

        /// <summary>
        /// The taxipoint's own index, which is separate from the issue's Index, an FSIssueIndex
        /// value.
        /// </summary>
        public int Index { get; private set; }

        public List<FSIssue> Issues { get { return issues; } }

        public bool GotIssues { get { return issues.Count > 0; }  }

        public bool GotErrors { get { return gotErrors; } }

        public SceneryBase SceneryObject { get { return sceneryObject; } }

        public SceneryObjectType Type { get { return type; } }

        #endregion Public Properties 

        #region Public Methods (1) 

        public void Validate()
        {
            // Both the list and the flag are reset, so a repeated call reports only the current
            // index.
            issues = new List<FSIssue>();
            gotErrors = false;
            validateIndexInRange();

        }

        #endregion Public Methods 

        #region Private Methods (1) 

        private void validateIndexInRange()
        {
            // At the boundary, an index of 3999 passes and an index of 4000 fails.
            if (Index >= 4000)
            {
                // IssuePropertyData is empty, so no property is named for a quick edit; the only
                // action offered is the re-indexing auto fix.
                FSIssue issue = new FSIssue()
                {
                    Actions = new FSIssueActions() { AutoFix = true },
                    AutoFixAction = "Re-index Taxipoints.  Note that for safety the Undo-Redo History will also be cleared.",
                    Description = "The index of this point exceeds 3999.  This will result in a compiler error",
                    SceneryElement = sceneryObject,
                    Severity = FSIssueSeverity.Error,
                    Index = FSIssueIndex.TaxipointIndexError,
                    IssuePropertyData = "",
                    Status = IssueStatus.Open
                };
                issues.Add(issue);
                gotErrors = true;
            }
        }

        #endregion Private Methods 
    }
}
