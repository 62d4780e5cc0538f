/*
 * Holds the settings for one property entry and turns them into a PropertySpec from
 * PropertyBagLib, with display attributes attached. A caller fills the template through one of the
 * Initialize overloads or the public properties, then calls GeneratePropertySpec. Each call to
 * that method builds a new spec and attribute array from the current property values, so the
 * template can be changed and used again.
 */
using System;
using System.ComponentModel;


using PropertyBagLib;

namespace WelnoVex.Flightsim.Helpers
{
    public class PropertySpecTemplate
    {
        /// <summary>
        /// Sets the five basic values and turns refresh off. TypeConverter, TypeEditor and
        /// DefaultValue are left as they were, so on a reused template an earlier converter or
        /// editor still reaches the generated spec.
        /// </summary>
        public void Initialize(string name, Type type,
                               string displayName, string description,
                               string category)
        {
            this.Name = name;
            this.Type = type;
            this.DisplayName = displayName;
            this.Category = category;
            this.Description = description;
            this.RefreshProperties = false;
        }

        /// <summary>
        /// Same as the five-argument overload, but the caller decides whether the generated spec
        /// carries RefreshPropertiesAttribute(All).
        /// </summary>
        public void Initialize(string name, Type type,
                               string displayName, string description,
                               string category, bool refresh)
        {
            this.Name = name;
            this.Type = type;
            this.DisplayName = displayName;
            this.Category = category;
            this.Description = description;
            this.RefreshProperties = refresh;
        }

        public void Initialize(string name, Type type,
                               string displayName, string description,
                               string category, Type typeConverter)
        {
            this.Name = name;
            this.Type = type;
            this.DisplayName = displayName;
            this.Category = category;
            this.Description = description;

            // Wrapped in a TypeConverterAttribute here so GeneratePropertySpec can place it in the
            // attribute array as it is.
            this.TypeConverter = new TypeConverterAttribute(typeConverter);
            this.RefreshProperties = false;
        }

        public void Initialize(string name, Type type,
                               string displayName, string description,
                               string category, object defaultValue,
                               Type typeConverter, Type uiEditor)
        {
            this.Name = name;
            this.Type = type;
            this.DisplayName = displayName;
            this.Category = category;
            this.Description = description;

            this.TypeConverter = new TypeConverterAttribute(typeConverter);
            // The second argument names UITypeEditor as the editor base type, which is what lets a
            // property grid treat uiEditor as the drop-down or dialog editor for this property.
            this.TypeEditor = new EditorAttribute(uiEditor, typeof(System.Drawing.Design.UITypeEditor));
            this.DefaultValue = defaultValue;
            this.RefreshProperties = false;
        }

        /// <summary>
        /// The spec always gets exactly five attributes in fixed slots: display name, writable
        /// flag, converter, editor and refresh. Slots with nothing to hold get
        /// BrowsableAttribute(true) instead of null, so every entry is a real attribute and the
        /// property stays visible.
        /// </summary>
        public PropertySpec GeneratePropertySpec()
        {
            PropertySpec spec = new PropertySpec(this.Name, this.Type, this.Category, this.Description);
            spec.Attributes = new Attribute[5];

            spec.Attributes[0] = new DisplayNameAttribute(this.DisplayName);
            // Every generated property is marked editable; this template has no read-only path.
            spec.Attributes[1] = new ReadOnlyAttribute(false);
            if (this.TypeConverter == null)
            {
                spec.Attributes[2] = new BrowsableAttribute(true);
            }
            else
            {
                spec.Attributes[2] = this.TypeConverter;
            }

            if (this.TypeEditor == null)
            {
                spec.Attributes[3] = new BrowsableAttribute(true);
            }
            else
            {
                spec.Attributes[3] = this.TypeEditor;
            }

            // When RefreshProperties is false, slot 4 gets a plain BrowsableAttribute;
            // RefreshProperties.All is applied only when the flag is true.
            if (!this.RefreshProperties)
            {
                spec.Attributes[4] = new BrowsableAttribute(true);
                
            }
            else
            {
                spec.Attributes[4] = new RefreshPropertiesAttribute(System.ComponentModel.RefreshProperties.All);
            }

            return spec;
        }

        private void SetupAttributeArray(PropertySpec spec)
        {
        }

        public string Name { get; set; }
        public Type Type { get; set; }
        public string Category { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public object DefaultValue { get; set; }
        public EditorAttribute TypeEditor { get; set; }
        public TypeConverterAttribute TypeConverter { get; set; }
        public bool RefreshProperties { get; set; }
    }
}
