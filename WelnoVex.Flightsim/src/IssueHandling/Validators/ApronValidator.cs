/*
 * Meets the IObjectValidator contract for aprons without applying any rule: Validate only creates
 * an empty issue list. After a call, Issues is empty and both GotIssues and GotErrors are false.
 * Before the first call, Issues is null.
 */
#region Using Directives

using System.Collections.Generic;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Types;

#endregion

namespace WelnoVex.Flightsim.IssueHandling.Validators
{
    public class ApronValidator : IObjectValidator
    {
        #region Private Fields (4) 

        private List<FSIssue> issues;
        private readonly SceneryBase sceneryObject;
        private bool gotErrors;
        private readonly SceneryObjectType type;
        #endregion Private Fields 

        #region Public Constructors (1) 

        public ApronValidator(SceneryBase pSceneryObject, SceneryObjectType pType)
		{
            sceneryObject = pSceneryObject;
            type = pType;
		}

        #endregion Public Constructors 

        #region Public Properties (5) 

        public List<FSIssue> Issues { get { return issues; } }

        public bool GotIssues { get { return issues.Count > 0; }  }

        public bool GotErrors { get { return gotErrors; } }

        public SceneryBase SceneryObject { get { return sceneryObject; } }

        public SceneryObjectType Type { get { return type; } }

        #endregion Public Properties 

        #region Public Methods (1) 

        /// <summary>
        /// Still has to be called before GotIssues is read, because the list is only created here.
        /// </summary>
        public void Validate()
        {
            issues = new List<FSIssue>();

        }

        #endregion Public Methods 
    }
}
