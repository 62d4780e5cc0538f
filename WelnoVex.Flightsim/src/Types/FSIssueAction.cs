namespace WelnoVex.Flightsim.Types
{
    /// <summary>
    /// What action may a user take on an issue in the issue explorer?
    /// </summary>
    public enum FSIssueAction
    {
        /// <summary>
        /// The issue can be fixed automatically
        /// </summary>
        AutoFix,

        /// <summary>
        /// The issue has been fixed and is auto-deleted from the issue explorer
        /// </summary>
        AutoFixed,

        /// <summary>
        /// Allow a user to edit the value triggering the issue
        /// </summary>
        Edit,

        /// <summary>
        /// The issue is about a missing object, explain it, do not offer any fix since determining the correct data
        /// is not possible
        /// </summary>
        Delete,

        /// <summary>
        /// None means no action is offered for the issue.
        /// </summary>
        None
    }

    public enum FSIssueSeverity
    {
        /// <summary>
        /// Things that must change else this source would never compile
        /// </summary>
        Error,


        /// <summary>
        /// Things that must change to get the sim to run without bugs appearing in the sim
        /// </summary>
        Warning,

        /// <summary>
        /// Things that might need to change to appease optimisation rules based on user experience and lessons learned from
        /// the development community
        /// </summary>
        Advisory,

        /// <summary>
        /// Information - may point to where some additional programming effort is required
        /// </summary>
        Comment,

        /// <summary>
        /// None means the issue has no severity.
        /// </summary>
        None
    }

    /// <summary>
    /// Indicates if the user has seen the issue before and still chosen to take no action or if its still to be
    /// dealt with.
    /// </summary>
    /// <remarks>
    /// Not currently used: this was part of a plan to preset in the Issue Explorer whether the
    /// user had previously noted an issue and taken no action, but it was cut in favour of
    /// autofix capability.
    /// </remarks>
    public enum IssueStatus
    {
        /// <summary>
        /// Open is 0 and is the default.
        /// </summary>
        Open,
        Ignored,
        Fixed
    }
}
