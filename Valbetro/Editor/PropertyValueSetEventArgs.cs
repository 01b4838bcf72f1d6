using System;

namespace Valbetro.Editor
{
    /// <summary>
    /// Event arguments to capture a new value assigned to a property on an EditorComponent object.
    /// Use this in PropertyValueSetEvent.
    /// </summary>
    public sealed class PropertyValueSetEventArgs:EventArgs
    {  
        /// <summary>
        /// EditorComponent object on which the property is set.
        /// </summary>
        public readonly object target;
        /// <summary>
        /// Name of the property.
        /// </summary>
        public readonly string propertyName;
        /// <summary>
        /// Value being assigned to the property.
        /// </summary>
        public readonly object value;
		/// <summary>
		/// An array, so one change can apply to several selected objects at once.
		/// </summary>
		public object[] Target;
		public string PropertyName;
		public object NewValue;
		public IDialogBase Dialog;
        /// <summary>
        /// Constructor for the event arguments.
        /// </summary>
        /// <param name="targetobject">Target object whose property was assigned.</param>
        /// <param name="propertyNamestring">Name of the property.</param>
        /// <param name="valueObject">New value of the property.</param>
        public PropertyValueSetEventArgs(object targetobject,string propertyNamestring,object valueObject)
        {
            // Fields are readonly and set only here, so handlers all see the same target, name and
            // value and cannot alter them for later handlers.
            target=targetobject;
            propertyName=propertyNamestring;
            value=valueObject;
        }
    }
}
