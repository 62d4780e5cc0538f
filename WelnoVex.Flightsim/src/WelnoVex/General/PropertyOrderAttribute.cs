using System;

namespace WelnoVex.General
{
    /// <summary>
    /// The place of a property in a property list; lower numbers come first.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOrderAttribute : Attribute
    {
        private readonly int order;

        /// <summary>
        /// Gives the property its place.
        /// </summary>
        public PropertyOrderAttribute(int order)
        {
            this.order = order;
        }

        /// <summary>
        /// The place of the property.
        /// </summary>
        public int Order
        {
            get { return order; }
        }
    }
}
