using System;
using System.ComponentModel;

namespace Valbetro.Editor
{
    /// <summary>
    /// Class which can be used as the selected object in a PropertyEditor.  This class can be derived
    /// to select and filter properties on different objects.
    /// </summary>
    public abstract class BasePropertyAdapter : ICustomTypeDescriptor
    {
        /// <summary>
        /// Called once per property each time the filtered property list is built. Return true to
        /// show that property read-only in the grid.
        /// </summary>
        protected abstract bool IsReadOnly(PropertyDescriptor property);
        #region ICustomTypeDescriptor Members

        /// <summary>
        /// Gets a collection of properties for the class.     
        /// </summary>
        /// <param name="filter">An array of attributes that describe the properties.</param>
        /// <returns>A filters collection of properties.</returns>
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] filter)
        {
            // Descriptors come from the runtime type, so the public properties of the derived
            // adapter are listed, not those of whatever object it wraps. The filter narrows them
            // the same way TypeDescriptor does for any type.
            PropertyDescriptorCollection currentProperties = TypeDescriptor.GetProperties(GetType(), filter);
            PropertyDescriptor[] newProps = new PropertyDescriptor[currentProperties.Count];
            // Order and count are kept one-to-one with the source collection. Only the entries
            // chosen by IsReadOnly are replaced by a wrapper. An empty collection gives an empty
            // result.
            for (int i = 0; i < currentProperties.Count; i++)
            {
                if (IsReadOnly(currentProperties[i]))
                {
                    newProps[i] = new ReadOnlyPropertyDescriptor(currentProperties[i]);
                }
                else
                {
                    newProps[i] = currentProperties[i];
                }
            }
            // Only this filtered overload applies the read-only wrapping. The parameterless
            // GetProperties below returns the plain descriptors.
            return new PropertyDescriptorCollection(newProps);
        }

        AttributeCollection ICustomTypeDescriptor.GetAttributes()
        {
            // The true argument makes TypeDescriptor skip this object's own ICustomTypeDescriptor.
            // Without it, these members would call back into themselves without end. The same
            // applies to the other members below.
            return TypeDescriptor.GetAttributes(this, true);
        }

        /// <summary>
        /// Returns the class name of this object.
        /// </summary>
        /// <returns>The class name of the object, or null if the class does not have a name.</returns>
        string ICustomTypeDescriptor.GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        /// <summary>
        /// Returns the name of this object.
        /// </summary>
        /// <returns>The name of the object, or null if the object does not have a name.</returns>
        string ICustomTypeDescriptor.GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        /// <summary>
        /// Returns a type converter for this object.
        /// </summary>
        /// <returns>A TypeConverter for this object, or null if there is no TypeConverter for this object.</returns>
        TypeConverter ICustomTypeDescriptor.GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        /// <summary>
        /// Gets the default event of the class.
        /// </summary>
        /// <returns>The default EventDescriptor of the class, or null if the class does not have events.</returns>
        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        /// <summary>
        /// Returns a collection of event descriptors for the object represented by this type descriptor
        /// using the specified attribute array as a filter.
        /// </summary>
        /// <param name="attributes">An array of attributes to use as a filter.</param>
        /// <returns>An EventDescriptorCollection containing the event descriptions for the object represented by this
        /// type descriptor using the specified attributes as a filter.</returns>
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        /// <summary>
        /// Gets the events for the class.
        /// </summary>
        /// <returns>The events for this class.</returns>
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        /// <summary>
        /// Gets the default property of the class.
        /// </summary>
        /// <returns>The default PropertyDescriptor of the class, or null if the class does not have properties.</returns>
        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        /// <summary>
        /// Gets a collection of properties for the class.
        /// </summary>
        /// <returns>A collection of properties for the class.</returns>
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
        {
            return TypeDescriptor.GetProperties(this, true);
        }

        /// <summary>
        /// Gets an editor of the specified type for the class.
        /// </summary>
        /// <param name="editorBaseType">A Type that represents the editor for this object.</param>
        /// <returns>An object of the specified type that is the editor for this object, or null if the editor cannot be found.</returns>
        object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        /// <summary>
        /// Gets an owner object containing the property described by the specified property descriptor.
        /// </summary>
        /// <param name="pd">A PropertyDescriptor that represents the property whose owner is to be found.</param>
        /// <returns>An object that owns the specified property.</returns>
        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
        {
            // Every property lives on the adapter itself, so descriptors are always invoked with
            // this object as their component.
            return this;
        }

        /// <summary>
        /// PropertyDescriptor extension to mark a particular property
        /// as readonly.
        /// </summary>
        private class ReadOnlyPropertyDescriptor : PropertyDescriptor
        {
            /// <summary>
            /// Kept so that value access, reset and serialization go to the wrapped descriptor
            /// unchanged; only the read-only flag and the editor differ.
            /// </summary>
            private PropertyDescriptor baseProp;

            public ReadOnlyPropertyDescriptor(PropertyDescriptor baseProp)
                : base(baseProp)
            {
                this.baseProp = baseProp;
            }

            /// <summary>
            /// Always true, so the grid shows the value greyed out and does not offer inline
            /// editing.
            /// </summary>
            public override bool IsReadOnly
            {
                get { return true; }
            }

            /// <summary>
            /// Returning null hides any drop-down or dialog editor the property would otherwise
            /// offer, so it cannot be edited through one either.
            /// </summary>
            public override object GetEditor(Type editorBaseType)
            {
                return null;
            }

            public override string Name
            {
                get { return baseProp.Name; }
            }

            public override string DisplayName
            {
                // Shows the property's Name as its label, not the base descriptor's DisplayName.
                get { return baseProp.Name; }
            }

            public override bool CanResetValue(object component)
            {
                return baseProp.CanResetValue(component);
            }

            public override Type ComponentType
            {
                get { return baseProp.ComponentType; }
            }

            public override object GetValue(object component)
            {
                return baseProp.GetValue(component);
            }

            public override Type PropertyType
            {
                get { return baseProp.PropertyType; }
            }

            public override void ResetValue(object component)
            {
                baseProp.ResetValue(component);
            }

            public override void SetValue(object component, object Value)
            {
                baseProp.SetValue(component, Value);
            }

            public override bool ShouldSerializeValue(object component)
            {
                return baseProp.ShouldSerializeValue(component);
            }
        }

        #endregion
    }
}
