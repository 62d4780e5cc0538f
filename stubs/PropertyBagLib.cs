// Stand-in for PropertyBagLib (a property-grid bag library): property specs, a bag that shows them
// in a WinForms PropertyGrid through ICustomTypeDescriptor and raises events to get and set their
// values, and a table that keeps the values by property name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace PropertyBagLib
{
    /// <summary>
    /// One property shown by a PropertyBag: its name, type, category, description and attributes.
    /// </summary>
    public class PropertySpec
    {
        /// <summary>
        /// A property with no category or description.
        /// </summary>
        public PropertySpec(string name, Type type) : this(name, type, null, null)
        {
        }

        /// <summary>
        /// A property with the given category and description.
        /// </summary>
        public PropertySpec(string name, Type type, string category, string description)
        {
            Name = name;
            Type = type;
            Category = category;
            Description = description;
        }

        /// <summary>Name of the property, the key of its value.</summary>
        public string Name { get; }
        /// <summary>Type of the property's value.</summary>
        public Type Type { get; }
        /// <summary>Category the grid groups the property under.</summary>
        public string Category { get; }
        /// <summary>Description the grid shows for the property.</summary>
        public string Description { get; }
        /// <summary>Attributes handed to the grid (display name, read-only, converter, editor ...).</summary>
        public Attribute[] Attributes { get; set; }
    }

    /// <summary>
    /// The property whose value is being got or set, and that value.
    /// </summary>
    public class PropertySpecEventArgs : EventArgs
    {
        /// <summary>
        /// Arguments for the given property and value.
        /// </summary>
        public PropertySpecEventArgs(PropertySpec property, object value)
        {
            Property = property;
            Value = value;
        }

        /// <summary>The property concerned.</summary>
        public PropertySpec Property { get; }
        /// <summary>The value got or set.</summary>
        public object Value { get; set; }
    }

    /// <summary>
    /// Handles a PropertyBag's GetValue or SetValue event.
    /// </summary>
    public delegate void PropertySpecEventHandler(object sender, PropertySpecEventArgs e);

    /// <summary>
    /// The properties of a PropertyBag, in the order the grid lists them.
    /// </summary>
    public class PropertySpecCollection : CollectionBase
    {
        /// <summary>The property at the given position.</summary>
        public PropertySpec this[int index]
        {
            get { return (PropertySpec)List[index]; }
        }

        /// <summary>
        /// Adds a property and returns its position.
        /// </summary>
        public int Add(PropertySpec value)
        {
            return List.Add(value);
        }
    }

    /// <summary>
    /// An object a PropertyGrid shows with one row per PropertySpec; reading a row raises GetValue,
    /// editing it raises SetValue.
    /// </summary>
    public class PropertyBag : ICustomTypeDescriptor
    {
        private readonly PropertySpecCollection properties = new PropertySpecCollection();

        /// <summary>The properties the bag shows.</summary>
        public PropertySpecCollection Properties
        {
            get { return properties; }
        }

        /// <summary>Raised when a property's value is needed; the handler sets e.Value.</summary>
        public event PropertySpecEventHandler GetValue;
        /// <summary>Raised when a property's value has been edited.</summary>
        public event PropertySpecEventHandler SetValue;

        /// <summary>
        /// Raises GetValue.
        /// </summary>
        protected virtual void OnGetValue(PropertySpecEventArgs e)
        {
            GetValue?.Invoke(this, e);
        }

        /// <summary>
        /// Raises SetValue.
        /// </summary>
        protected virtual void OnSetValue(PropertySpecEventArgs e)
        {
            SetValue?.Invoke(this, e);
        }

        AttributeCollection ICustomTypeDescriptor.GetAttributes() { return TypeDescriptor.GetAttributes(this, true); }
        string ICustomTypeDescriptor.GetClassName() { return TypeDescriptor.GetClassName(this, true); }
        string ICustomTypeDescriptor.GetComponentName() { return TypeDescriptor.GetComponentName(this, true); }
        TypeConverter ICustomTypeDescriptor.GetConverter() { return TypeDescriptor.GetConverter(this, true); }
        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent() { return TypeDescriptor.GetDefaultEvent(this, true); }
        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty() { return null; }
        object ICustomTypeDescriptor.GetEditor(Type editorBaseType) { return TypeDescriptor.GetEditor(this, editorBaseType, true); }
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents() { return TypeDescriptor.GetEvents(this, true); }
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes) { return TypeDescriptor.GetEvents(this, attributes, true); }
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties() { return ((ICustomTypeDescriptor)this).GetProperties(null); }
        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd) { return this; }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
        {
            List<PropertyDescriptor> descriptors = new List<PropertyDescriptor>();
            foreach (PropertySpec spec in properties)
            {
                descriptors.Add(new SpecDescriptor(this, spec));
            }
            return new PropertyDescriptorCollection(descriptors.ToArray());
        }

        /// <summary>
        /// Describes one spec to the grid; its value goes through the bag's OnGetValue/OnSetValue.
        /// </summary>
        private class SpecDescriptor : PropertyDescriptor
        {
            private readonly PropertyBag bag;
            private readonly PropertySpec spec;

            public SpecDescriptor(PropertyBag bag, PropertySpec spec) : base(spec.Name, SpecAttributes(spec))
            {
                this.bag = bag;
                this.spec = spec;
            }

            private static Attribute[] SpecAttributes(PropertySpec spec)
            {
                List<Attribute> attributes = new List<Attribute>();
                if (spec.Attributes != null) attributes.AddRange(spec.Attributes);
                if (spec.Category != null) attributes.Add(new CategoryAttribute(spec.Category));
                if (spec.Description != null) attributes.Add(new DescriptionAttribute(spec.Description));
                return attributes.ToArray();
            }

            public override Type ComponentType { get { return bag.GetType(); } }
            public override bool IsReadOnly { get { return Attributes.Matches(ReadOnlyAttribute.Yes); } }
            public override Type PropertyType { get { return spec.Type; } }
            public override bool CanResetValue(object component) { return false; }
            public override void ResetValue(object component) { }
            public override bool ShouldSerializeValue(object component) { return false; }

            public override object GetValue(object component)
            {
                PropertySpecEventArgs e = new PropertySpecEventArgs(spec, null);
                bag.OnGetValue(e);
                return e.Value;
            }

            public override void SetValue(object component, object value)
            {
                bag.OnSetValue(new PropertySpecEventArgs(spec, value));
            }
        }
    }

    /// <summary>
    /// A PropertyBag that keeps each property's value by its name.
    /// </summary>
    public class PropertyTable : PropertyBag
    {
        private readonly Hashtable values = new Hashtable();

        /// <summary>The value kept for the named property (null when none).</summary>
        public object this[string key]
        {
            get { return values[key]; }
            set { values[key] = value; }
        }

        /// <summary>
        /// Supplies the kept value, then raises GetValue.
        /// </summary>
        protected override void OnGetValue(PropertySpecEventArgs e)
        {
            e.Value = values[e.Property.Name];
            base.OnGetValue(e);
        }

        /// <summary>
        /// Keeps the edited value, then raises SetValue.
        /// </summary>
        protected override void OnSetValue(PropertySpecEventArgs e)
        {
            values[e.Property.Name] = e.Value;
            base.OnSetValue(e);
        }
    }
}
