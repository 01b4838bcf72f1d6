using System.Collections;
using System.Windows.Forms;
using Valbetro.Model;

namespace Valbetro.Editor
{
	/// <summary>
	/// Lists the problems found on a slide (Slide.LocateSlideProblems and the assets' own errors),
	/// or on every slide of the active presentation when no Slide is set.
	/// </summary>
	public sealed class ShowSlideErrors : System.Windows.Forms.Form
	{
		private Slide _slide;
		private ListBox _errorsListBox = new ListBox();

		public ShowSlideErrors()
		{
			DialogLayout.Apply(this, "Slide Issues", 500, 300, false);
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			_errorsListBox.SetBounds(12, 12, 476, 238);
			_errorsListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			_errorsListBox.HorizontalScrollbar = true;
			Controls.Add(_errorsListBox);
			AcceptButton.DialogResult = DialogResult.None;
			((Button)AcceptButton).Click += delegate { Close(); };
		}

		public Slide Slide
		{
			get { return _slide; }
			set { _slide = value; }
		}

		/// <summary>
		/// Fills the list and shows the window beside the editor.
		/// </summary>
		public void Display()
		{
			if (_slide != null)
				_addErrors(_slide);
			else
			{
				foreach (Slide slide in ContextHandler.Instance.ActiveContext.Presentation.Slides)
				{
					if (slide.IsRemoved)
						continue;
					Slide.LocateSlideProblems(slide);
					_addErrors(slide);
				}
			}
			if (_errorsListBox.Items.Count == 0)
				_errorsListBox.Items.Add("No problems found.");
			Show();
		}

		private void _addErrors(Slide slide)
		{
			_addErrors(slide.Name, slide.ErrorMsgSlideSolution);
			_addErrors(slide.Name, slide.ErrorMsgAssetCollection);
			foreach (Asset asset in slide.Assets)
				_addErrors(slide.Name, asset.ErrorMsgCollection);
		}

		private void _addErrors(string slideName, Util.Collections.MultMap errors)
		{
			foreach (object key in errors.Keys)
			{
				foreach (object error in errors[key])
					_errorsListBox.Items.Add(slideName + ": " + key + ": " + error);
			}
		}
	}
}
