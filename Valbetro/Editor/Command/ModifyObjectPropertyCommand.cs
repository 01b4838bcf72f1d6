/*
 * Sets one named property, by reflection, on a single target object taken from the command
 * arguments. The target, the property name and the value arrive under the three argument keys
 * declared below.
 */
using System;
using System.Reflection;
using System.Collections;
using Util.Command;
using Util.EventLog;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// Command to set an object property.
	/// </summary>
	public sealed class ModifyObjectPropertyCommand : ModifyObjectPropertyCommandBase
	{
		public const string ArgsTarget = "Target";
		public const string ARGSPROPERTYNAME = "PropertyName";
		public const string ArgsPropertyValue = "PropertyValue";

		private object _newValue;
		private ArrayList _targetObjects = null;

		protected override ArrayList TargetObjects
		{
			get
			{
				// The list is built on first read and then kept, so later reads, including those
				// during a redo, see the same one-item list.
				if (_targetObjects == null)
				{
					_targetObjects = new ArrayList();
					_targetObjects.Add(_args[ArgsTarget]);
				}
				return _targetObjects;
			}
		}

		protected override string[] AffectedPropertyNames
		{
			get {return new string[] {(string)_args[ARGSPROPERTYNAME]};}
		}

		// Methods to implement
		protected override CommandResult ModifyObjectProperty()
		{
			// The value is captured only on the first run; a redo applies the stored value again.
			if (!IsRedoing)
				_newValue = _args[ArgsPropertyValue];

            foreach (object theObject in TargetObjects)
            {
                Type objectType = theObject.GetType();
                foreach (string propertyName in AffectedPropertyNames)
                {
                    PropertyInfo pi = objectType.GetProperty(propertyName);
                    try
                    {
                        // A property name the type does not declare is skipped without notice. A
                        // setter that throws is logged as an error, and the command still reports
                        // success.
                        if (pi != null)
                            pi.SetValue(theObject, _newValue, null);
                    }
                    catch (Exception ex)
                    {
                        Logging.Failed(String.Format("ModifyObjectProperty '{0}' {1}", objectType.FullName, ex.ToString()), System.Diagnostics.EventLogEntryType.Error);
                    }
                }
            }

            return CommandResult.Success;
		}
	}
}
