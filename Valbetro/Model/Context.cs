using System.Windows.Forms;

namespace Valbetro.Model
{
	/// <summary>
	/// Represents the application context in which the current instance of VALBETRO exists.
	/// </summary>
	public sealed class Context : Util.Command.IContext
	{
		#region Fields
		private Util.Command.CommandManager _commandManager;
		private System.Windows.Forms.Form mForm;
		private Presentation _presentation;
		/// <summary>
		/// The current Selection.
        /// </summary>
		private Selection _selection;
		#endregion Fields
		#region PublicMethods
		/// <summary>
		/// Create a new Context.
		/// </summary>
		/// <param name="form">The system Form for this Context.</param>
		/// <param name="presentation">The Presentation for this Context.</param>
		public Context(Presentation presentation, System.Windows.Forms.Form form)
		{
			_presentation = presentation;
            // The Selection is created before mForm is assigned. It receives the form directly
            // rather than through this.Form.
            _selection = new Selection(form, this);
            mForm = form;
		}
		#endregion PublicMethods
		#region PublicProperties
		/// <summary>
		/// Gets the CommandManager.
		/// </summary>
		public Util.Command.CommandManager CommandManager
		{
			get
			{
                // Created on first use and then reused for the life of this Context.
                if (_commandManager == null) 
                { 
                    _commandManager = Util.Command.CommandManager.For(this); 
                } 
                return _commandManager; 
			}
		}

		/// <summary>
		/// Gets the Form for this Context.
		/// </summary>
		public Form Form
		{ 
			get {return mForm;}
		}

		/// <summary>
		/// Gets the Presentation for this Context.
		/// </summary>
		public Presentation Presentation
		{ 
			get {return _presentation;}
		}

		/// <summary>
		/// Gets or sets the current selection for this Context.
		/// </summary>
		public Selection Selection
		{
			get {return _selection;}
			set {_selection = value;}
		}
		#endregion PublicProperties
		} // end class
	}
