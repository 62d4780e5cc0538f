/*
 * Checks that an exclusion rectangle's corners are in the right order. The constructor reduces the
 * north-west and south-east corners to two deltas. Validate raises an error for each delta that is
 * zero or negative. Both issues are auto-fixed by deleting the rectangle rather than by editing
 * its corners.
 */
#region Using Directives

using System.Collections.Generic;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Types;

#endregion

namespace WelnoVex.Flightsim.IssueHandling.Validators
{
    public class ExclusionRectangleValidator : IObjectValidator
    {
        #region Private Fields (6) 

        private List<FSIssue> issues;
        private readonly SceneryBase sceneryObject;
        private bool gotErrors;
        private readonly SceneryObjectType type;
        /// <summary>
        /// North-west latitude minus south-east latitude, which is positive when the NW corner lies
        /// north of the SE corner; for example, 47.5 − 47.4 = 0.1.
        /// </summary>
        private double latDelta;
        /// <summary>
        /// South-east longitude minus north-west longitude, which is positive when the SE corner
        /// lies east; for example, −122.3 − (−122.4) = 0.1.
        /// </summary>
        private double lonDelta;

        #endregion Private Fields 

        #region Public Constructors (1) 

        public ExclusionRectangleValidator(SceneryBase pSceneryObject, SceneryObjectType pType, double pLatNW,
                                           double pLonNW, double pLatSE, double pLonSE)
		{
            sceneryObject = pSceneryObject;
            type = pType;
            latDelta = pLatNW - pLatSE;
            lonDelta = pLonSE - pLonNW;
		}

        #endregion Public Constructors 

        #region Public Properties (7) 

        public List<FSIssue> Issues { get { return issues; } }

        public bool GotIssues { get { return issues.Count > 0; }  }

        public bool GotErrors { get { return gotErrors; } }

        public double LatitudeDelta { get { return latDelta; } }

        public double LongitudeDelta { get { return lonDelta; } }

        public SceneryBase SceneryObject { get { return sceneryObject; } }

        public SceneryObjectType Type { get { return type; } }

        #endregion Public Properties 

        #region Public Methods (1) 

        /// <summary>
        /// The list is created before either check, so Issues and GotIssues are only meaningful
        /// after this call.
        /// </summary>
        public void Validate()
        {
            issues = new List<FSIssue>();

            // Zero also counts as an error, so a rectangle whose two latitudes are equal, and
            // which therefore has no height, is flagged.
            if (latDelta <= 0)
            {
                    // AutoFixIsDelete marks the fix as removing the object. IssuePropertyData is
                    // empty, so no single property is named for editing.
                    FSIssue issue = new FSIssue
                    {
                        Actions = new FSIssueActions{AutoFix = true}, 
                        AutoFixAction = "Delete Exclusion Rectangle", 
                        AutoFixIsDelete = true,
                        Description = "Exclusion Rectangle latitude minimum must be less than latitude maximum", 
                        Index = FSIssueIndex.ExclusionLatitudeError,
                        IssuePropertyData = string.Empty, 
                        SceneryElement = SceneryObject, 
                        Severity = FSIssueSeverity.Error,
                        Status = IssueStatus.Open
                    };
                issues.Add(issue);
                gotErrors = true;
            }

            // Checked independently of latitude, so a rectangle with both corners swapped yields
            // two issues.
            if (lonDelta <= 0)
            {
                    FSIssue issue = new FSIssue
                    {
                        Actions = new FSIssueActions{AutoFix = true}, 
                        AutoFixAction = "Delete Exclusion Rectangle", 
                        AutoFixIsDelete = true,
                        Description = "Exclusion Rectangle longitude minimum must be less than longitude maximum", 
                        Index = FSIssueIndex.ExclusionLongitudeError,
                        IssuePropertyData = string.Empty, 
                        SceneryElement = SceneryObject, 
                        Severity = FSIssueSeverity.Error,
                        Status = IssueStatus.Open
                    };
                issues.Add(issue);
                gotErrors = true;
            }
        }

        #endregion Public Methods 
    }
}
