using Valbetro.Editor;

namespace Valbetro.Editor
{
	/// <summary>
	/// This is an interface definition that all Parameter Editors must implement to be good
	/// citizens in the Valbetro.Editor eco-system.
	/// </summary>
	public interface IPCParameterEditorBase
	{
		/// <summary>
		/// Returns the Control to be used for this IPCParameterEditor
		/// </summary>
		System.Windows.Forms.Control Control
		{
			get;
		}
		
		/// <summary>
		/// Used to set/(get) the name associated to this PC.  This is used to
		/// get/set the parameter value from the container.
		/// </summary>
		string ParameterName
		{
			get;
			set;
		}

		/// <summary>
		/// Used to get/(set) the value associated with this PE.  This is how the PE gets/(sets) 
		/// the value back to/(from) the container.
		/// </summary>
		string ParameterValue
		{
			get;
			set;
		}
		
		/// <summary>
		/// This is an event that all PE's must implement in order to notify their container whenever
		/// the Value has changed.
		/// </summary>
		event ParameterValueChangedHandler ParameterValueChanged;
	}

	/// <summary>
	///  This is an EntryHandler that gets called by the PE's 
	/// </summary>
	public delegate void ParameterValueChangedHandler(string newValue);
} // namespace Valbetro.Editor
