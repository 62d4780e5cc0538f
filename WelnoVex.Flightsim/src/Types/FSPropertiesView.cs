using System;
using PropertyBagLib;
using WelnoVex.Flightsim.Scenery.SceneryObject;

namespace WelnoVex.Flightsim.Types
{
    /// <summary>
    /// A property-grid view of one scenery object: the properties that its GenerateView lists,
    /// with their values.
    /// </summary>
    public class FSPropertiesView : PropertyTable
    {
        /// <summary>
        /// The object the view shows.
        /// </summary>
        public SceneryBase SceneryObject { get; set; }

        /// <summary>
        /// Adds a property to the view.
        /// </summary>
        public void AddProperty(PropertySpec spec)
        {
            Properties.Add(spec);
        }
    }
}
