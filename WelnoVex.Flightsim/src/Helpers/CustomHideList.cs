/*
 * Keeps a protobuf-serializable list of scenery objects in which no two share an InstanceID: Add
 * skips an item whose InstanceID is already present, and Delete removes only after the same check.
 */
using System;
using System.Collections.Generic;

using ProtoBuf;

using WelnoVex.Flightsim.Scenery.SceneryObject;

namespace WelnoVex.Flightsim.Helpers
{
    [Serializable]
    [ProtoContract]
    public class CustomHideList
    {
        public void Add(SceneryBase item)
        {
            if (Contains(item)) return;
            Items.Add(item);
        }

        public void Delete(SceneryBase item)
        {
            if (Contains(item))
                Items.Remove(item);
        }

        public bool Contains(SceneryBase testItem)
        {
            // Matches on InstanceID rather than reference, so a different object carrying an
            // InstanceID already in the list counts as present.
            foreach (SceneryBase item in Items)
                if (item.InstanceID == testItem.InstanceID) return true;

            return false;
        }

        public void Clear() { Items.Clear(); }
        public int Count { get { return Items.Count; } }
        public CustomHideList()
        {
            Items = new List<SceneryBase>();
        }

        [ProtoMember(1)]
        public List<SceneryBase> Items { get; set; }
    }
}
