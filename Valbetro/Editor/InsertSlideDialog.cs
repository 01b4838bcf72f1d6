using System.Windows.Forms;
using Valbetro.Model;

namespace Valbetro.Editor
{
	/// <summary>
	/// Asks for the name of a new slide and the slide master it is made from (one of the active
	/// presentation's).
	/// </summary>
	public sealed class InsertSlideDialog : System.Windows.Forms.Form
	{
		private ComboBox _mastersComboBox = new ComboBox();
		private TextBox _nameTextBox = new TextBox();

		public InsertSlideDialog()
		{
			DialogLayout.Apply(this, "Insert Slide", 340, 120, true);
			DialogLayout.AddLabel(this, "Slide name:", 12, 14, 90, 20);
			DialogLayout.AddLabel(this, "Slide master:", 12, 44, 90, 20);
			_nameTextBox.SetBounds(110, 12, 218, 20);
			_mastersComboBox.SetBounds(110, 42, 218, 20);
			_mastersComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			foreach (SlideMaster master in ContextHandler.Instance.ActiveContext.Presentation.SlideMasters)
				_mastersComboBox.Items.Add(master);
			if (_mastersComboBox.Items.Count > 0)
				_mastersComboBox.SelectedIndex = 0;
			Controls.AddRange(new Control[] { _nameTextBox, _mastersComboBox });
		}

		public SlideMaster SlideMaster
		{
			get { return (SlideMaster)_mastersComboBox.SelectedItem; }
		}

		public string SlideName
		{
			get { return _nameTextBox.Text.Trim(); }
		}

		/// <summary>
		/// A slide needs a name and a master.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			if (DialogResult == DialogResult.OK && (SlideName.Length == 0 || SlideMaster == null))
			{
				MessageBox.Show(this, "Please give the slide a name and choose its slide master.", Text);
				e.Cancel = true;
			}
			base.OnClosing(e);
		}
	}
}
