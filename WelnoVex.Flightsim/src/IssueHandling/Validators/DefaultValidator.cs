/*
 * Fulfils the IObjectValidator contract for a scenery object without running any checks. Validate
 * only installs a fresh empty issue list, so afterwards GotIssues is false and GotErrors stays at
 * its default of false. Issues is null until Validate has run, and reading GotIssues before then
 * throws.
 */
using System;
using System.Collections.Generic;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Types;

namespace WelnoVex.Flightsim.IssueHandling.Validators
{
    public class DefaultValidator : IObjectValidator
    {
        /// <summary>
        /// Each Validate call replaces this list rather than clearing it, so a list taken from
        /// Issues earlier keeps its old contents.
        /// </summary>
        private List<FSIssue> issues;
        private readonly SceneryBase sceneryObject;
        private bool gotErrors;
        private readonly SceneryObjectType type;

        public DefaultValidator(SceneryBase pSceneryObject, SceneryObjectType pType)
        {
            sceneryObject = pSceneryObject;
            type = pType;
        }

        #region IObjectValidator Members

        public void Validate()
        {
            issues = new List<FSIssue>();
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
    }
}
