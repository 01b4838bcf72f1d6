// Stand-in for Crownwood.Magic's WizardControl: a Windows Forms user control that shows its pages
// one at a time under a title, with Back, Next, Finish and Cancel buttons.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Crownwood.Magic.Controls
{
	/// <summary>
	/// The WizardPages added to the control's Controls are its pages, in the order added; the
	/// first is shown when the control loads.
	/// </summary>
	public class WizardControl : UserControl
	{
		public delegate void WizardPageHandler(WizardPage wp, WizardControl wc);

		public enum Status
		{
			Yes,
			No
		}

		private readonly List<WizardPage> _pages = new List<WizardPage>();
		private readonly Panel _header = new Panel();
		private readonly Label _title = new Label();
		private readonly Label _subTitle = new Label();
		private readonly Button _back = new Button();
		private readonly Button _next = new Button();
		private readonly Button _finish = new Button();
		private readonly Button _cancel = new Button();
		private int _current = -1;
		private bool _finishSet;
		private Status _enableFinish;

		public WizardControl()
		{
			_title.Dock = DockStyle.Top;
			_title.Font = new Font(Font, FontStyle.Bold);
			_subTitle.Dock = DockStyle.Fill;
			_header.Dock = DockStyle.Top;
			_header.Height = 48;
			_header.BackColor = SystemColors.Window;
			_header.Controls.Add(_subTitle);
			_header.Controls.Add(_title);
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.AutoSize = true;
			_cancel.Text = "Cancel";
			_cancel.DialogResult = DialogResult.Cancel;
			_finish.Text = "Finish";
			_finish.Click += OnFinish;
			_next.Text = "Next >";
			_next.Click += delegate
			{
				ShowPage(_current + 1);
			};
			_back.Text = "< Back";
			_back.Click += delegate
			{
				ShowPage(_current - 1);
			};
			buttons.Controls.AddRange(new Control[] { _cancel, _finish, _next, _back });
			Controls.Add(_header);
			Controls.Add(buttons);
		}

		/// <summary>
		/// The title above the pages.
		/// </summary>
		public string Title
		{
			get { return _title.Text; }
			set { _title.Text = value; }
		}

		/// <summary>
		/// Enables or disables Finish. Until it is set, Finish is enabled on the last page only.
		/// </summary>
		public Status EnableFinishButton
		{
			get { return _enableFinish; }
			set
			{
				_finishSet = true;
				_enableFinish = value;
				_finish.Enabled = value == Status.Yes;
			}
		}

		public Button NextButton
		{
			get { return _next; }
		}

		/// <summary>
		/// Raised by Finish. Without a handler, Finish closes the dialog with OK; a handler closes
		/// it itself when the wizard is done.
		/// </summary>
		public event EventHandler FinishClick;

		/// <summary>
		/// Raised each time a page is shown, after the buttons are set for it and before the
		/// page's Enter.
		/// </summary>
		public event WizardPageHandler WizardPageEnter;

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			WizardPage page = e.Control as WizardPage;
			if (page != null)
			{
				_pages.Add(page);
				page.Visible = false;
				page.Dock = DockStyle.Fill;
				// Docked last, the page fills what the title and the buttons leave.
				page.BringToFront();
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (_pages.Count > 0)
			{
				ShowPage(0);
			}
		}

		private void ShowPage(int index)
		{
			if (_current >= 0)
			{
				_pages[_current].Visible = false;
				_pages[_current].Selected = false;
			}
			_current = index;
			WizardPage page = _pages[index];
			page.Selected = true;
			page.Visible = true;
			_header.Visible = !page.FullPage;
			_subTitle.Text = page.SubTitle;
			_back.Enabled = index > 0;
			_next.Enabled = index < _pages.Count - 1;
			_finish.Enabled = _finishSet ? _enableFinish == Status.Yes : index == _pages.Count - 1;
			if (WizardPageEnter != null)
			{
				WizardPageEnter(page, this);
			}
			page.RaiseEnter();
		}

		private void OnFinish(object sender, EventArgs e)
		{
			if (FinishClick != null)
			{
				FinishClick(this, e);
			}
			else
			{
				FindForm().DialogResult = DialogResult.OK;
			}
		}
	}
}
