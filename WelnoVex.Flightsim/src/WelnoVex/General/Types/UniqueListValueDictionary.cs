using System.Collections.Generic;

namespace WelnoVex.General.Types
{
    /// <summary>
    /// Maps each key to a list of values in which every value occurs once.
    /// </summary>
    public class UniqueListValueDictionary<TKey, TValue>
    {
        private readonly Dictionary<TKey, List<TValue>> lists = new Dictionary<TKey, List<TValue>>();

        /// <summary>
        /// Adds value to the list of key unless the list holds it already.
        /// </summary>
        public void Add(TKey key, TValue value)
        {
            List<TValue> list;
            if (!lists.TryGetValue(key, out list))
            {
                list = new List<TValue>();
                lists.Add(key, list);
            }
            if (!list.Contains(value))
            {
                list.Add(value);
            }
        }

        /// <summary>
        /// Every key added.
        /// </summary>
        public IEnumerable<TKey> AllKeys
        {
            get { return lists.Keys; }
        }

        /// <summary>
        /// The values of key; an empty list for a key never added.
        /// </summary>
        public List<TValue> GetByKey(TKey key)
        {
            List<TValue> list;
            return lists.TryGetValue(key, out list) ? list : new List<TValue>();
        }
    }
}
