using System;
using System.Collections.Generic;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    /// <summary>
    /// Extra values of a scenery object kept by name, for properties that have no field of their
    /// own (e.g. an airport's stock altitude or a runway's material set).
    /// </summary>
    [Serializable]
    public class SceneryPropertyBag
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>
        /// The value stored under key, or defaultValue when none is.
        /// </summary>
        public T GetValue<T>(string key, T defaultValue)
        {
            object value;
            return values.TryGetValue(key, out value) ? (T)value : defaultValue;
        }

        /// <summary>
        /// Stores value under key, replacing what was there.
        /// </summary>
        public void SetValue<T>(string key, T value)
        {
            values[key] = value;
        }
    }
}
