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
        public FSIssueActions Actions { get; set; }
        public string AutoFixAction { get; set; }
        public bool AutoFixIsDelete { get; set; }
        public string Description { get; set; }
        public string IssuePropertyData { get; set; }
        public IssueStatus Status { get; set; }
        public FSIssueIndex Index { get; set; }
        public SceneryBase SceneryElement { get; set; }
        public FSIssueSeverity Severity { get; set; }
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
