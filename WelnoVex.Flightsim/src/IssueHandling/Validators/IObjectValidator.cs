/*
 * Contract for validators that check one scenery object of a given type through Validate. Each
 * validator exposes the issues it found as a list, with two flags summarizing that list.
 */
using System.Collections.Generic;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Types;

namespace WelnoVex.Flightsim.IssueHandling.Validators
{
    /// <summary>
    /// Provides a protocol for the validator classes supporting the IssueTreeBuilder.
    /// </summary>
    public interface IObjectValidator
    {
        #region Methods

        void Validate();

        #endregion

        #region Properties

        List<FSIssue> Issues { get; }

        bool GotIssues { get; }

        bool GotErrors { get; }

        SceneryBase SceneryObject { get; }

        SceneryObjectType Type { get; }

        #endregion
    }
}
