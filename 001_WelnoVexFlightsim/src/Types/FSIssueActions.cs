namespace WelnoVex.Flightsim.Types
{
    /// <summary>
    /// The actions the issue explorer offers for an issue.
    /// </summary>
    public class FSIssueActions
    {
        public bool AutoFix { get; set; }
        public bool QuickEdit { get; set; }
        public bool FullEdit { get; set; }
        public bool Delete { get; set; }
    }
}
