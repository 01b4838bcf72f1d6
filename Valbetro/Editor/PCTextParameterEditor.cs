using System.Windows.Forms;

namespace Valbetro.Editor
{
	/// <summary>
	/// Edits a presentation command parameter as free text.
	/// </summary>
	public class PCTextParameterEditor : System.Windows.Forms.UserControl, IPCParameterEditorBase
	{
		/// <summary>
		/// Where the value is typed; a subclass may offer choices in its list.
		/// </summary>
		protected ComboBox _valueComboBox = new ComboBox();
		private Label _nameLabel = new Label();
		private string _paramName;

		public PCTextParameterEditor()
		{
			_nameLabel.SetBounds(8, 8, 176, 24);
			_nameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			_valueComboBox.SetBounds(192, 10, 200, 21);
			_valueComboBox.TextChanged += delegate
			{
				if (ParameterValueChanged != null)
					ParameterValueChanged(ParameterValue);
			};
			Controls.AddRange(new Control[] { _nameLabel, _valueComboBox });
			Size = new System.Drawing.Size(400, 40);
		}

		public event ParameterValueChangedHandler ParameterValueChanged;

		public Control Control
		{
			get { return this; }
		}

		public string ParameterName
		{
			get { return _paramName; }
			set { _paramName = value; _nameLabel.Text = _paramName + ":"; }
		}

		public string ParameterValue
		{
			get { return _valueComboBox.Text; }
			set { _valueComboBox.Text = value; }
		}
	}
}
