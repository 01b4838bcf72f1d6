/*
 * Shows the selected slide's speaker notes in a multiline text box and writes edits back to the
 * slide. The context, selection and slide-change overrides copy the notes into the box, while
 * losing focus runs a property command only when the text differs. HookEvents routes the editor's
 * cut, copy, paste, select all and delete events to the box, each paired with a Can check.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Valbetro.Model;
using Valbetro.Editor;
using Valbetro.Editor.Command;

namespace Valbetro.Editor.Widget
{
	public sealed class SpeakerNotesWidget : BaseWidget
	{
		private TextBox _textBox;
		private IContainer components = null;

		public SpeakerNotesWidget ()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Must run against the hosting editor before its edit commands reach this box; each Can
		/// handler reports whether its paired action applies.
		/// </summary>
		public override void HookEvents(TabbedEditor parent_)
		{
			parent_.CanEditCut      += new CanEventHandler(CanCut);
			parent_.EditCut         += new EventHandler(Cut);
			parent_.CanEditCopy     += new CanEventHandler(CanCopy);
			parent_.EditCopy        += new EventHandler(Copy);
			parent_.CanEditPaste    += new CanEventHandler(CanPaste);
			parent_.EditPaste       += new EventHandler(Paste);
			parent_.CanEditSelectAll += new CanEventHandler(CanSelectAll);
			parent_.EditSelectAll   += new EventHandler(SelectAll);
			parent_.CanEditDelete	+= new CanEventHandler(CanDelete);
			parent_.EditDelete		+= new EventHandler(Delete);

		}

		bool CanCopy(object sender, EventArgs args)
		{
			return _textBox.SelectionLength > 0;
		}

		void Copy(object sender, EventArgs args)
		{
			System.Windows.Forms.Clipboard.SetDataObject(_textBox.SelectedText);
		}

		bool CanDelete(object sender, EventArgs args)
		{
			return true;
		}

		void Delete(object sender, EventArgs args)
		{
			// With no selection, Delete removes one character after the caret: for "abcde" with
			// the caret at 3 it removes "d". With the caret at the end, nothing happens.
			if(_textBox.SelectionStart < _textBox.TextLength)
			{
				int startPosition = _textBox.SelectionStart;
				int selLength = Math.Max(_textBox.SelectionLength, 1);
				_textBox.Text = _textBox.Text.Remove
					(_textBox.SelectionStart,selLength);
				// Puts the caret back where the removal began after the whole Text is replaced.
				_textBox.SelectionStart = startPosition;
			}
		}

		/// <summary>
		/// Since CanDelete always returns true, Cut is enabled exactly when Copy is.
		/// </summary>
		bool CanCut(object sender, EventArgs args)
		{
			return CanCopy(sender,args) && CanDelete(sender,args);
		}

		void Cut(object sender, EventArgs args)
		{
			Copy(sender,args);
			Delete(sender,args);
		}

		bool CanPaste(object sender, EventArgs args)
		{
			return System.Windows.Forms.Clipboard.ContainsText(TextDataFormat.Text);
		}
		
		void Paste(object sender, EventArgs args)
		{
			// Removes the selection, inserts the clipboard text there and puts the caret after it:
			// "hello" with "ell" selected and "XY" pasted gives "hXYo" with the caret at 3.
			string pstr = System.Windows.Forms.Clipboard.GetDataObject().GetData(DataFormats.Text).ToString();
			int startPosition = _textBox.SelectionStart;
			_textBox.Text = _textBox.Text.Remove(startPosition,_textBox.SelectionLength);
			_textBox.Text = _textBox.Text.Insert(startPosition,pstr);
			_textBox.SelectionStart = startPosition+pstr.Length;
		}

		bool CanSelectAll(object sender, EventArgs args)
		{
			return _textBox.Text.Length > 0;
		}

		void SelectAll(object sender, EventArgs args)
		{
			_textBox.SelectionStart = 0;
			_textBox.SelectionLength = _textBox.Text.Length;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._textBox = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// _textBox
			// 
			this._textBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this._textBox.Location = new System.Drawing.Point(0, 0);
			this._textBox.Multiline = true;
			this._textBox.Name = "_textBox";
			this._textBox.Size = new System.Drawing.Size(150, 150);
			this._textBox.TabIndex = 0;
			this._textBox.Text = "";
			// 
			// SpeakerNotesWidget
			// 
			this.Controls.Add(this._textBox);
			this.Name = "SpeakerNotesWidget";
			// The text box losing the keyboard, also to the slide view, which takes it without
			// the focus change that raises Leave.
			this._textBox.LostFocus += new EventHandler(SpeakerNotesWidget_Leave);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Skips the assignment when the box already matches the notes, leaving the caret and
		/// selection untouched.
		/// </summary>
		protected override void OnContextSelected()
		{
			if (ActiveContext.Selection.Slide != null)
			{
				if (_textBox.Text != ActiveContext.Selection.Slide.SpeakerNotes)
					_textBox.Text = ActiveContext.Selection.Slide.SpeakerNotes;
			}
		}

		protected override void OnContextDeselected()
		{
			if (_textBox.Text.Length != 0)
				_textBox.Text = String.Empty;
		}


		protected override void OnSelectionChanged(Valbetro.Model.SelectionChangeTypes type_ )
		{
			if ((type_ & SelectionChangeTypes.Slide) == SelectionChangeTypes.Slide && ActiveContext.Selection.Slide != null)
			{
				if (_textBox.Text != ActiveContext.Selection.Slide.SpeakerNotes)
					_textBox.Text = ActiveContext.Selection.Slide.SpeakerNotes;
			}
		}

		protected override void OnSlideChanged(	Slide slide_, 
												AssetCollection assets_, 
												LayerCollection layers_, 
												SlideChangeType type_, 
												Rectangle invalidArea_)
		{
			// Unlike the selection handlers, a content change overwrites the box without comparing
			// first.
			if ((type_ & SlideChangeType.ContentModified) == SlideChangeType.ContentModified)
			{
				_textBox.Text = slide_.SpeakerNotes;
			}
		}

		private void SpeakerNotesWidget_Leave(object sender, EventArgs e)
		{
			// Without an active slide, or when the text is unchanged, no command is sent to the
			// command manager.
			if (ActiveContext == null || ActiveContext.Selection.Slide == null) return;
			if (ActiveContext.Selection.Slide.SpeakerNotes == _textBox.Text) return;
			// The command receives the target slide, the property name and the new text under
			// these three keys.
			Hashtable parameterTable = new Hashtable();
			parameterTable["Target"]=ActiveContext.Selection.Slide;
			parameterTable["PropertyName"]="SpeakerNotes";
			parameterTable["PropertyValue"]=_textBox.Text;
			ActiveContext.CommandManager.Do(sender, typeof(ModifyObjectPropertyCommand), parameterTable);
		}
	}
}
