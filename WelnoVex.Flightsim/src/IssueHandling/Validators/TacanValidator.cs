/*
 * Checks a TACAN object's name and IDENT and collects an error issue for each violation. The
 * constructor stores the values. Validate resets the list and flag and then calls the frequency,
 * name, IDENT and duplicate-stock methods in that order. The name may be at most 48 characters and
 * the IDENT at most 5. An empty IDENT is a separate error that only QuickEdit can resolve.
 */
#region Using Directives

using System.Collections.Generic;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Types;

#endregion

namespace WelnoVex.Flightsim.IssueHandling.Validators
{
    public class TacanValidator : IObjectValidator
    {
        #region Private Fields (6) 

        private readonly string channel;
        private List<FSIssue> issues;
        private readonly SceneryBase sceneryObject;
        private bool gotErrors;
        private readonly SceneryObjectType type;
        private readonly string tacanName;

        #endregion Private Fields 

        #region Public Constructors (1) 

        public TacanValidator(SceneryObjectType pType, SceneryBase pObject, string pIdent, string pChannel, string pTacanName, string pKey)
		{
            sceneryObject = pObject;
            type = pType;
			Ident = pIdent;
			channel = pChannel;
			Key = pKey;
            tacanName = pTacanName;
		}

        #endregion Public Constructors 

        #region Private Methods (4) 

        private void validateDuplicatingStockTacan()
        {
            if (!FSUtil.IssueActive(FSIssueIndex.DuplicatedStockNdb))
                return;
        }

        /// <summary>
        /// Runs two independent checks on Ident: longer than 5 characters, or empty. A 6-character
        /// IDENT such as "ABCDEF" gets only the first issue, and an empty one gets only the second.
        /// </summary>
        private void ValidateIdentLength()
        {
            if (FSUtil.StringTooLong(Ident, 5))
            {
                // The description starts with the TACAN's name, so the issue list shows which
                // object it belongs to.
                FSIssue issue = new FSIssue
                              {
                                  Actions = new FSIssueActions{AutoFix = true, QuickEdit = true},
                                  Description = tacanName + " IDENT is longer than 5 char.",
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

            // An empty IDENT cannot be auto-fixed.
            if (Ident.Length == 0)
            {
                // QuickEdit stays enabled so the user can type an IDENT by hand.
                FSIssue issue = new FSIssue()
                              {
                                  Actions = new FSIssueActions {AutoFix = false, QuickEdit = true},
                                  Description = tacanName + " IDENT cannot be empty.",
                                  AutoFixAction = string.Empty,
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

        /// <summary>
        /// Flags a name longer than 48 characters, with the same auto fix of trimming the extra
        /// characters.
        /// </summary>
        private void ValidateNameLength()
        {
            if (FSUtil.StringTooLong(tacanName, 48))
            {
                FSIssue issue = new FSIssue
                              {
                                  Actions = new FSIssueActions{AutoFix = true, QuickEdit = true},
                                  Description = tacanName + " Name is longer than 48 char.",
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

        private void ValidateFrequencyRange()
        {
        }

        #endregion Private Methods 

        #region Public Properties (7) 

        /// <summary>
        /// Like Key, Ident has a private setter, so both keep the values given to the constructor.
        /// </summary>
        public string Ident { get; private set; }

        public string Key { get; private set; }

        public List<FSIssue> Issues { get { return issues; } }

        public bool GotIssues { get { return issues.Count > 0; }  }

        public bool GotErrors { get { return gotErrors; } }

        public SceneryBase SceneryObject { get { return sceneryObject; } }

        public SceneryObjectType Type { get { return type; } }

        #endregion Public Properties 

        #region Public Methods (1) 

        /// <summary>
        /// The call order sets the sequence in the Issues list, with name issues listed before
        /// IDENT issues.
        /// </summary>
        public void Validate()
        {
            issues = new List<FSIssue>();
			gotErrors = false;
            ValidateFrequencyRange();
            ValidateNameLength();
            ValidateIdentLength();
            validateDuplicatingStockTacan();
        }

        #endregion Public Methods 
    }
}
