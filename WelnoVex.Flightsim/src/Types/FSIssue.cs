using System.Runtime.CompilerServices;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryObject;

namespace WelnoVex.Flightsim.Types
{
    /// <summary>
    /// A problem found by the scenery validator in one scenery element.
    /// </summary>
    public class FSIssue
    {
        /// <summary>
        /// The actions the issue explorer offers for the issue.
        /// </summary>
        public FSIssueActions Actions { get; set; }
        /// <summary>
        /// What the auto fix does, shown to the user.
        /// </summary>
        public string AutoFixAction { get; set; }
        /// <summary>
        /// True when the auto fix deletes the element.
        /// </summary>
        public bool AutoFixIsDelete { get; set; }
        /// <summary>
        /// The problem in words.
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// The properties a quick edit shows: "Property~Label" pairs joined by '#'.
        /// </summary>
        public string IssuePropertyData { get; set; }
        /// <summary>
        /// Open until the issue is fixed or ignored.
        /// </summary>
        public IssueStatus Status { get; set; }
        /// <summary>
        /// The kind of issue; FixIssue chooses its mend by it.
        /// </summary>
        public FSIssueIndex Index { get; set; }
        /// <summary>
        /// The element the issue was found in, whose FixIssue mends it.
        /// </summary>
        public SceneryBase SceneryElement { get; set; }
        /// <summary>
        /// How serious the issue is.
        /// </summary>
        public FSIssueSeverity Severity { get; set; }
        /// <summary>
        /// Order of the issue in the validation run; both members of a duplicate pair share one.
        /// </summary>
        public int Sequence { get; set; }

        /// <summary>
        /// Index, sequence, the identity of the element and the description. Two issues differ in
        /// key unless all four match, so the same issue raised again for the same element keeps
        /// its key.
        /// </summary>
        public string Key
        {
            get
            {
                return (int)Index + "|" + Sequence + "|" + RuntimeHelpers.GetHashCode(SceneryElement) + "|" + Description;
            }
        }

        /// <summary>
        /// 0 for an error, then 1 warning, 2 advisory, 3 comment and 4 none: lower is worse.
        /// </summary>
        public int SeverityIndex
        {
            get { return (int)Severity; }
        }
    }
}
