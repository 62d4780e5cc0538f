namespace WelnoVex.Flightsim.Types
{
    /// <summary>
    /// The actions the issue explorer offers for an issue.
    /// </summary>
    public class FSIssueActions
    {
        /// <summary>
        /// The element's FixIssue can mend the issue.
        /// </summary>
        public bool AutoFix { get; set; }
        /// <summary>
        /// The properties named in IssuePropertyData can be edited in place.
        /// </summary>
        public bool QuickEdit { get; set; }
        /// <summary>
        /// The element must be edited in its own editor.
        /// </summary>
        public bool FullEdit { get; set; }
        /// <summary>
        /// The element can be deleted.
        /// </summary>
        public bool Delete { get; set; }
    }
}
