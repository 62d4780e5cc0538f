/*
 * Checks an airport's name, city, state, country and taxipoint count, and collects an FSIssue for
 * each rule that is broken. The constructor only copies the values in. Validate starts a fresh
 * issue list, clears the error flag, and runs the taxipoint check and then the four text checks,
 * so issues appear in that order. Each text check first turns a null value into an empty string
 * and stores it back, then tests length and invalid characters separately, so one field can yield
 * two issues. Every issue raised here is an error, so after a run GotErrors is true whenever
 * GotIssues is.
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
    /// <summary>
    /// With no access modifier the class is internal to its assembly, whereas the other validators
    /// shown are public.
    /// </summary>
    class AirportValidator : IObjectValidator
    {
        #region Private Fields (4) 

        /// <summary>
        /// Created anew by each Validate call and null before the first one, so Validate has to run
        /// before GotIssues or Issues is read.
        /// </summary>
        private List<FSIssue> issues;
        private readonly SceneryBase sceneryObject;
        /// <summary>
        /// Set by any check that adds an issue, and cleared at the start of Validate so a second
        /// run does not carry over the first run's result.
        /// </summary>
        private bool gotErrors;
        private readonly SceneryObjectType type;

        #endregion Private Fields 

        #region Private Methods (5) 

        /// <summary>
        /// Normalises AirportName, then can raise two issues on it: one when FSUtil.StringTooLong
        /// reports it over 48 characters, and one when FSUtil.InvalidCharacters finds characters
        /// that would break compilation.
        /// </summary>
        private void validateAirportName()
        {
            // Writing the empty string back through the private setter leaves the AirportName
            // property non-null after Validate, and keeps null from reaching the FSUtil helpers.
            if (AirportName == null)
            {
                AirportName = string.Empty;
            }
            if (FSUtil.StringTooLong(AirportName, 48))
            {
                    // Both AutoFix and QuickEdit are offered. IssuePropertyData pairs the property
                    // name with its display label, separated by a tilde.
                    FSIssue issue = new FSIssue
                    {
                        Actions = new FSIssueActions {AutoFix = true, QuickEdit = true},
                        AutoFixAction = "Remove extra characters.",
                        Description = "Airport Name has more than 48 characters",
                        Index = FSIssueIndex.AirportNameTooLong,
                        IssuePropertyData = "AirportName~Airport Name",
                        SceneryElement = sceneryObject,
                        Severity = FSIssueSeverity.Error,
                        Status = IssueStatus.Open
                    };
                issues.Add(issue);
                gotErrors = true;
            }

            // This test runs whether or not the length test failed, so a 60-character name that
            // also contains a bad character produces both issues.
            if (FSUtil.InvalidCharacters(AirportName))
            {
                FSIssue issue = new FSIssue
                {
                    Actions = new FSIssueActions {AutoFix = true, QuickEdit = true},
                    AutoFixAction = "Remove invalid characters",
                    Description =
                        "Airport Name has invalid characters which will fail on compile. You probably cannot see them so use Auto Fix.",
                    Index = FSIssueIndex.AirportNameInvalidChar,
                    IssuePropertyData = "AirportName~Airport Name",
                    SceneryElement = sceneryObject,
                    Severity = FSIssueSeverity.Error,
                    Status = IssueStatus.Open
                };
                issues.Add(issue);
                gotErrors = true;
            }
        }

        /// <summary>
        /// Follows the same pattern as the airport name: null becomes empty, then the value is
        /// checked for more than 48 characters and for invalid characters, in that order.
        /// </summary>
        private void validateCity()
        {
            if (City == null)
                City = string.Empty;
            if (FSUtil.StringTooLong(City, 48))
            {
                    FSIssue issue = new FSIssue
                    {
                        Actions = new FSIssueActions {AutoFix = true, QuickEdit = true},
                        AutoFixAction = "Remove extra characters.",
                        Description = "City has more than 48 characters.",
                        Index = FSIssueIndex.AirportCityTooLong,
                        IssuePropertyData = "City~City",
                        SceneryElement = sceneryObject,
                        Severity = FSIssueSeverity.Error,
                        Status = IssueStatus.Open
                    };
                issues.Add(issue);
                gotErrors = true;
            }

            if (FSUtil.InvalidCharacters(City))
            {
                FSIssue issue = new FSIssue
                {
                    Actions = new FSIssueActions {AutoFix = true, QuickEdit = true},
                    AutoFixAction = "Remove invalid characters",
                    Description =
                        "Airport City has invalid characters which will fail on compile. You probably cannot see them so use Auto Fix.",
                    Index = FSIssueIndex.AirportCityInvalidChar,
                    IssuePropertyData = "City~City",
                    SceneryElement = sceneryObject,
                    Severity = FSIssueSeverity.Error,
                    Status = IssueStatus.Open
                };
                issues.Add(issue);
                gotErrors = true;
            }
        }

        /// <summary>
        /// Mirrors the city check for Country, with the same 48-character limit and its own pair of
        /// issue indexes.
        /// </summary>
        private void validateCountry()
        {
            if (Country == null)
                Country = string.Empty;

            if (FSUtil.StringTooLong(Country, 48))
            {
                    FSIssue issue = new FSIssue
                    {
                        Actions = new FSIssueActions {AutoFix = true, QuickEdit = true},
                        AutoFixAction = "Remove extra characters.",
                        Index = FSIssueIndex.AirportCountryTooLong,
                        Description = "Country has more than 48 characters.",
                        IssuePropertyData = "Country~Country",
                        SceneryElement = sceneryObject,
                        Severity = FSIssueSeverity.Error,
                        Status = IssueStatus.Open
                    };
                issues.Add(issue);
                gotErrors = true;
            }

            if (FSUtil.InvalidCharacters(Country))
            {
                FSIssue issue = new FSIssue
                {
                    Actions = new FSIssueActions {AutoFix = true, QuickEdit = true},
                    AutoFixAction = "Remove invalid characters",
                    Description =
                        "Airport Country has invalid characters which will fail on compile. You probably cannot see them so use Auto Fix.",
                    Index = FSIssueIndex.AirportCountryInvalidChar,
                    IssuePropertyData = "Country~Country",
                    SceneryElement = sceneryObject,
                    Severity = FSIssueSeverity.Error,
                    Status = IssueStatus.Open
                };
                issues.Add(issue);
                gotErrors = true;
            }
        }

        /// <summary>
        /// Mirrors the city check for State; a null state is stored back as an empty string before
        /// it is tested.
        /// </summary>
        private void validateState()
        {
            if (State == null)
                State = string.Empty;

            if (FSUtil.StringTooLong(State, 48))
            {
                    FSIssue issue = new FSIssue
                    {
                        Actions = new FSIssueActions {AutoFix = true, QuickEdit = true},
                        AutoFixAction = "Remove extra characters.",
                        Severity = FSIssueSeverity.Error,
                        Index = FSIssueIndex.AirportStateTooLong,
                        Description = "State has more than 48 characters.",
                        IssuePropertyData = "State~State",
                        SceneryElement = sceneryObject,
                        Status = IssueStatus.Open
                    };
                issues.Add(issue);
                gotErrors = true;
            }

            if (FSUtil.InvalidCharacters(State))
            {
                FSIssue issue = new FSIssue
                {
                    Actions = new FSIssueActions {AutoFix = true, QuickEdit = true},
                    AutoFixAction = "Remove invalid characters",
                    Description =
                        "Airport State has invalid characters which will fail on compile. You probably cannot see them so use Auto Fix.",
                    Index = FSIssueIndex.AirportStateInvalidChar,
                    IssuePropertyData = "State~State",
                    SceneryElement = sceneryObject,
                    Severity = FSIssueSeverity.Error,
                    Status = IssueStatus.Open
                };
                issues.Add(issue);
                gotErrors = true;
            }
        }
        
        /// <summary>
        /// Flags a count of 4000 or more: 4000 taxipoints raises the issue, while 3999 passes. The
        /// count comes from the caller through the constructor and is not worked out here.
        /// </summary>
        private void validateTaxipointCount()
        {
            if (TaxipointCount > 3999)
            {
                // An empty FSIssueActions and an empty AutoFixAction mean no automatic fix is
                // offered, so the taxi network has to be reduced by hand.
                FSIssue issue = new FSIssue
                {
                    Actions = new FSIssueActions(),
                    AutoFixAction = "",
                    Description = "Airport has more than 3999 taxipoints. Compile will fail.  Please rationalize the taxi network to reduce number.",
                    Index = FSIssueIndex.TaxipointCountExceedsMax,
                    IssuePropertyData = "",
                    SceneryElement = sceneryObject,
                    Severity = FSIssueSeverity.Error,
                    Status = IssueStatus.Open
                };
                issues.Add(issue);
                gotErrors = true;
            }
        }

        #endregion Private Methods 

        #region Public Constructors (1) 

        /// <summary>
        /// Only stores the values. Null strings are accepted here, and nothing is checked until
        /// Validate runs.
        /// </summary>
        public AirportValidator(SceneryBase pSceneryObject, SceneryObjectType pType, string pAirportName, string pCity, string pState, string pCountry, int pTaxipointCount)
		{
            sceneryObject = pSceneryObject;
            type = pType;
            AirportName = pAirportName;
			City = pCity;
			State = pState;
			Country = pCountry;
		    TaxipointCount = pTaxipointCount;
		}

        #endregion Public Constructors 

        #region Public Properties (10) 

        /// <summary>
        /// The private setters let the validate methods replace a null with an empty string, so
        /// after Validate these four text properties hold the normalised values.
        /// </summary>
        public string AirportName { get; private set; }

        public string City { get; private set; }

        public string Country { get; private set; }

        /// <summary>
        /// Returns the live list, not a copy, so callers see the issues from the latest Validate
        /// run.
        /// </summary>
        public List<FSIssue> Issues { get { return issues; } }

        public bool GotIssues { get { return issues.Count > 0; }  }

        public bool GotErrors { get { return gotErrors; } }

        public string State { get; private set; }

        public SceneryBase SceneryObject { get { return sceneryObject; } }

        public SceneryObjectType Type { get { return type; } }

        public int TaxipointCount { get; private set; }

        #endregion Public Properties 

        #region Public Methods (1) 

        /// <summary>
        /// The order only sets the sequence of issues in the list; each check reads its own
        /// property and none depends on another's result.
        /// </summary>
        public void Validate()
        {
            issues = new List<FSIssue>();
            gotErrors = false;
            validateTaxipointCount();
            validateAirportName();
            validateCity();
            validateState();
            validateCountry();
        }

        #endregion Public Methods 
    }
}
