/*
 * Warns when an approach's altitude or missed-approach altitude is zero. The constructor stores
 * both altitudes. Validate creates a new issue list and runs the two checks, and each check first
 * asks FSUtil.IssueActive whether its issue type is enabled and returns early if it is not. Both
 * issues are warnings that offer only QuickEdit, and neither sets gotErrors, so GotErrors stays
 * false after any run.
 */
#region Using Directives

using System;


using System.Collections.Generic;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Types;

#endregion

namespace WelnoVex.Flightsim.IssueHandling.Validators
{
    public class ApproachValidator : IObjectValidator
    {
        #region Private Fields (4) 

        private List<FSIssue> issues;
        private readonly SceneryBase sceneryObject;
        private bool gotErrors;
        private readonly SceneryObjectType type;
        #endregion Private Fields 

        #region Public Constructors (1) 

        public ApproachValidator(SceneryBase pSceneryObject, SceneryObjectType pType, double pApproachAlt, 
            double pMissedApproachAlt)
		{
            sceneryObject = pSceneryObject;
            type = pType;
            ApproachAltitude = pApproachAlt;
            MissedApproachAltitude = pMissedApproachAlt;
		}

        #endregion Public Constructors 

        #region Public Properties (7) 

        public double ApproachAltitude { get; private set; }

        public List<FSIssue> Issues { get { return issues; } }

        public bool GotIssues { get { return issues.Count > 0; }  }

        public bool GotErrors { get { return gotErrors; } }

        public double MissedApproachAltitude { get; private set; }

        public SceneryBase SceneryObject { get { return sceneryObject; } }

        public SceneryObjectType Type { get { return type; } }

        #endregion Public Properties 

        #region Public Methods (1) 

        /// <summary>
        /// Creates the list that Issues and GotIssues read, so this has to run before either of
        /// them is used.
        /// </summary>
        public void Validate()
        {
            issues = new List<FSIssue>();
            validateApproachAltNotZero();
            validateMissedApproachAltNotZero();
        }

        #endregion Public Methods 

        #region Private Methods (2) 

        /// <summary>
        /// Adds nothing when FSUtil.IssueActive reports the ApproachAltIsZero issue type as
        /// switched off.
        /// </summary>
        private void validateApproachAltNotZero()
        {
            if (!FSUtil.IssueActive(FSIssueIndex.ApproachAltIsZero))
                return;

            // float.Epsilon is the smallest positive single value, about 1.4e-45, so in practice
            // only an altitude of exactly 0 triggers this; an altitude of 0.001 does not.
            if (Math.Abs(ApproachAltitude - 0) < float.Epsilon)
            {
                    // AutoFix, Delete and FullEdit are all off, which leaves a QuickEdit of the
                    // altitude as the only action offered.
                    FSIssue issue = new FSIssue
                    {
                        Actions = new FSIssueActions {AutoFix = false, QuickEdit = true, Delete = false, FullEdit = false},
                        AutoFixAction = "",
                        AutoFixIsDelete = false,
                        Description = "The Approach Altitude for this Approach is zero.  This means it will not work correcty",
                        IssuePropertyData = "ApproachAltitude~Approach Altitude",
                        Status = IssueStatus.Open,
                        Index = FSIssueIndex.ApproachAltIsZero,
                        SceneryElement = sceneryObject,
                        Severity = FSIssueSeverity.Warning
                    };
                issues.Add(issue);
            }
        }

        private void validateMissedApproachAltNotZero()
        {
            // Uses its own switch, so either zero-altitude warning can be disabled without
            // affecting the other.
            if (!FSUtil.IssueActive(FSIssueIndex.MissedApproachAltIsZero))
                return;

            // The same exact-zero test as for the approach altitude, applied here to
            // MissedApproachAltitude.
            if (Math.Abs(MissedApproachAltitude - 0) < float.Epsilon)
            {
                    FSIssue issue = new FSIssue
                    {
                        Actions = new FSIssueActions {AutoFix = false, QuickEdit = true, Delete = false, FullEdit = false},
                        AutoFixAction = "",
                        AutoFixIsDelete = false,
                        Description = "The Missed Approach Altitude for this Approach is zero.  This means it will not work correcty",
                        IssuePropertyData = "MissedAltitude~Missed Altitude",
                        Status = IssueStatus.Open,
                        Index = FSIssueIndex.MissedApproachAltIsZero,
                        SceneryElement = sceneryObject,
                        Severity = FSIssueSeverity.Warning
                    };
                issues.Add(issue);
            }
        }

        #endregion Private Methods 
    }
}
