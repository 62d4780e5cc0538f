/*
 * Checks a communication object's name and frequency and collects an error-severity FSIssue for
 * each problem. Validate resets the list and flag and turns a null name into an empty one. It then
 * tests the name length, the 0.025 frequency step, invalid characters in the name, and finally the
 * frequency band. The band test picks one of two issues: out of range, or inside the 108 to
 * 117.999 VOR band. Because the checks are independent, one frequency can raise both a step issue
 * and a band issue.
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
    public class ComValidator : IObjectValidator
    {
        #region Private Fields (6) 

        private readonly double frequency;
        private List<FSIssue> issues;
        private readonly SceneryBase sceneryObject;
        private bool gotErrors;
        private readonly SceneryObjectType type;
        /// <summary>
        /// Not readonly, because Validate replaces a null name with an empty string before the
        /// checks run.
        /// </summary>
        private string comName;

        #endregion Private Fields 

        #region Public Constructors (1) 

        /// <summary>
        /// Only stores the inputs. Unlike the airport and approach validators, the object type
        /// comes before the scenery object here.
        /// </summary>
        public ComValidator(SceneryObjectType pType, SceneryBase pCom, double pFrequency, string pComName)
		{
            sceneryObject = pCom;
            frequency = pFrequency;
            comName = pComName;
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

        public void Validate()
        {
            // Both the list and the flag are reset, so repeated calls report only the latest run.
            issues = new List<FSIssue>();
            gotErrors = false;

            // Keeps a null name from reaching FSUtil.StringTooLong and FSUtil.InvalidCharacters.
            if (comName == null)
                comName = string.Empty;

            if (FSUtil.StringTooLong(comName, 48))
            {
                FSIssue issue = new FSIssue
                {
                    SceneryElement = sceneryObject,
                    IssuePropertyData = "ComName~Comm Name",
                    Actions = new FSIssueActions{AutoFix = true, QuickEdit = true},
                    AutoFixAction = "Remove extra characters.",
                    Severity = FSIssueSeverity.Error,
                    Index = FSIssueIndex.CommNameTooLong,
                    Description = "Name is more than 48 characters",
                    Status = IssueStatus.Open
                };
                issues.Add(issue);
                gotErrors = true;
            }
            // The cast to decimal lets 0.025 be represented exactly, which a double cannot do. For
            // example, 121.5 is 4860 steps of 0.025, while 121.51 works out to 4860.4 steps.
            if (FSUtil.ExactDivision((decimal)frequency, 0.025M) == false)
            {
                FSIssue issue = new FSIssue
                {
                    Actions = new FSIssueActions {AutoFix = true, QuickEdit = true, FullEdit = false}, 
                    AutoFixAction = "Increment Frequency to next valid value",
                    Description = "Frequency must be in 0.025 increments",
                    Index = FSIssueIndex.ComFreqIncrementWrong, 
                    IssuePropertyData = "Frequency~Frequency",
                    Severity = FSIssueSeverity.Error,
                    SceneryElement = sceneryObject,
                    Status = IssueStatus.Open
                };
                issues.Add(issue);
                gotErrors = true;
            }

            // Runs whether or not the length check failed, so a long name with hidden characters
            // gets both issues.
            if (FSUtil.InvalidCharacters(comName))
            {
                FSIssue issue = new FSIssue
                              {
                                  SceneryElement = sceneryObject,
                                  IssuePropertyData = "ComName~Comm Name",
                                  Actions = new FSIssueActions{AutoFix = true, QuickEdit = true, Delete = false },
                                  AutoFixAction = "Remove invalid characters", 
                                  Severity = FSIssueSeverity.Error,
                                  Index = FSIssueIndex.CommNameInvalidChar,
                                  Description = "Name has invalid characters which will fail on compile. You probably cannot see them so use Auto Fix.",
                                  Status = IssueStatus.Open
                              };
                issues.Add(issue);
                gotErrors = true;
            }

            // The allowed range is 118.000 to 136.992 inclusive. A value outside it fails here
            // even if it already failed the step check; one in the VOR band gets its own issue.
            if ((frequency < 118.000 && !FSUtil.NumericValueInRange(frequency, 108.000, 117.999)) || frequency > 136.992)
            {
                // out of max / min range
                FSIssue issue = new FSIssue
                {
                    Actions = new FSIssueActions {AutoFix = true, QuickEdit = true},
                    AutoFixAction = "Set frequency to 118MHz.",
                    Description = "Frequency must be between 118Mhz and 136.992Mhz",
                    SceneryElement = sceneryObject,
                    IssuePropertyData = "Frequency~Frequency",
                    Severity = FSIssueSeverity.Error,
                    Index = FSIssueIndex.CommFrequencyRangeError,
                    Status = IssueStatus.Open
                };
                // Worked cases: 140.0 is above 136.992 and 100.0 is below 108, so both take this
                // branch. 112.0 is below 118 but inside the VOR band, so it skips this branch and
                // reaches the next one.
                issues.Add(issue);
                gotErrors = true;
            }
            else if (FSUtil.NumericValueInRange(frequency, 108.000, 117.999))
            {
                // VOR Band
                FSIssue issue = new FSIssue
                              {
                                  Actions = new FSIssueActions{AutoFix = true, QuickEdit = true, Delete = true},
                                  AutoFixAction = "Set frequency to 118MHz.",
                                  Description = "Freqency in VOR range is not valid",
                                  SceneryElement = sceneryObject,
                                  IssuePropertyData = "Frequency~Frequency",
                                  Severity = FSIssueSeverity.Error,
                                  Index = FSIssueIndex.CommFrequencyInVorRange,
                                  Status = IssueStatus.Open
                              };
                // Besides the auto fix to 118 MHz, this issue also offers Delete, which the
                // out-of-range issue does not.
                issues.Add(issue);
                gotErrors = true;
            }
            
        }

        #endregion Public Methods 
    }
}
