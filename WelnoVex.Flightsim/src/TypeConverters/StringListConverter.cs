using System.Collections.Generic;
using System.ComponentModel;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord;

namespace WelnoVex.Flightsim.TypeConverters
{
    /// <summary>
    /// Offers the taxiway names of the current airport (FSUtil.CurrentAirport) as a drop-down
    /// list, in the order of their indexes; other text can still be typed.
    /// </summary>
    public class StringListConverter : StringConverter
    {
        /// <summary>
        /// The property offers a list.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Values outside the list are allowed.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return false;
        }

        /// <summary>
        /// The names held by the taxiway name records of the current airport; empty when there is
        /// no current airport.
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            List<string> names = new List<string>();
            if (FSUtil.CurrentAirport != null)
            {
                foreach (SceneryBase collection in FSUtil.CurrentAirport.Items)
                {
                    if (collection.Type != SceneryObjectType.TaxiwayNames)
                    {
                        continue;
                    }
                    foreach (SceneryBase item in collection.Items)
                    {
                        names.Add(((TaxiwayName)item).TaxiName);
                    }
                }
            }
            return new StandardValuesCollection(names);
        }
    }
}
