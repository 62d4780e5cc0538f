/*
 * Holds a waypoint's ident and region for issue handling, but its Validate performs no checks. It
 * only creates an empty issue list and clears the error flag, so after Validate both GotIssues and
 * GotErrors are false. Issues is null until Validate runs.
 */
using System.Collections.Generic;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Types;


namespace WelnoVex.Flightsim.IssueHandling.Validators
{
    public class WaypointValidator : IObjectValidator
    {
        private List<FSIssue> issues;
        private readonly SceneryBase sceneryObject;
        private bool gotErrors;
        private readonly SceneryObjectType type;
        /// <summary>
        /// Read-only once set; Ident and Region return them as given.
        /// </summary>
        private readonly string ident;
        private readonly string region;

        /// <summary>
        /// Takes the scenery type before the object, like VorValidator, and stores ident and region
        /// unchanged.
        /// </summary>
        public WaypointValidator(SceneryObjectType pType, SceneryBase pObject,
                                 string pIdent, string pRegion)
        {
            this.sceneryObject = pObject;
            this.type = pType;
            this.ident = pIdent;
            this.region = pRegion;
        }

        public void Validate()
        {
            this.issues = new List<FSIssue>();
            this.gotErrors = false;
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

        public string Ident
        {
            get
            {
                return this.ident;
            }
        }

        public string Region
        {
            get
            {
                return this.region;
            }
        }

        public string Key
        {
            get
            {
                // Joins region then ident with no separator; for example region "K2" and ident
                // "ABC" give "K2ABC".
                return this.region + this.Ident;
            }
        }
    }
}
