using WelnoVex.Flightsim.Scenery.SceneryObject;
using System;
using System.Windows.Forms;

namespace Airport_Scanner
{
    /// <summary>
    /// Shows one airport: the tree holds the airport and everything it contains, and the grid
    /// shows the properties of the item chosen in the tree, the airport's at first.
    /// </summary>
    public partial class AirportDetail : Form
    {
        public AirportDetail(Airport airport)
        {
            InitializeComponent();

            this.Text = airport.ICAO + " - " + airport.AirportName;
            TreeNode root = addNode(contents.Nodes, airport);
            root.Expand();
            contents.SelectedNode = root;
        }

        /// <summary>
        /// This adds a node for the item, named by its name or else its type, with a node below it
        /// for each of its own items.
        /// </summary>
        private TreeNode addNode(TreeNodeCollection nodes, SceneryBase item)
        {
            TreeNode node = nodes.Add(string.IsNullOrEmpty(item.Name) ? item.Type.ToString() : item.Name);
            node.Tag = item;
            foreach (SceneryBase child in item.Items)
            {
                addNode(node.Nodes, child);
            }
            return node;
        }

        private void contents_AfterSelect(object sender, TreeViewEventArgs e)
        {
            properties.SelectedObject = e.Node.Tag;
        }

        private void close_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
