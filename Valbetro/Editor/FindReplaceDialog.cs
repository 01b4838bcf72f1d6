/*
 * Searches the captions of text assets in the active presentation, in one slide, or in one slide
 * limited to the selected layer. Find Next reads the options, chooses a scope and walks slides and
 * assets from the saved slide and asset indexes. A match is selected through ContextHandler's
 * active context and kept in mSelectedAsset. Replace rewrites that asset's caption, stores the
 * before and after captions in undo and redo tables keyed by asset, then searches again. When the
 * scope runs out, the user is asked whether to start over from the beginning.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Valbetro.Model;

namespace Valbetro.Editor
{
	/// <summary>
	/// Modal find-and-replace over captions; the search position is kept in fields between clicks,
	/// so each Find Next resumes where the last one stopped.
	/// </summary>
	public sealed class FindReplaceDialog : System.Windows.Forms.Form
	{
		#region Designer

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox _findTextBox;
		private System.Windows.Forms.GroupBox _findInGroup;
		private System.Windows.Forms.RadioButton _currentLayerRadio;
		private System.Windows.Forms.RadioButton mCurrentSlideRadio;
		private System.Windows.Forms.RadioButton _currentPresRadio;
		private System.Windows.Forms.TextBox _replaceTextBox;
		private System.Windows.Forms.CheckBox _replaceCheckBox;
		private System.Windows.Forms.Button _findButton;
		private System.Windows.Forms.Button _replaceButton;
		private System.Windows.Forms.Button _closeButton;

		#endregion

		#region Members

		Asset mSelectedAsset;
		/// <summary>
		/// Set only by _updateScope from the radio buttons; if no radio is checked, the previous
		/// value stays.
		/// </summary>
		SearchScope mScope = SearchScope.None;
		bool mMatchCase = false;
		bool mMatchWord = false;
		/// <summary>
		/// Index into slide.Assets of the slide at mCurrentSlide; the pair is the resume point and
		/// both go back to 0 only at the end-of-search prompt.
		/// </summary>
		int mCurrentAsset = 0;
		int mCurrentSlide = 0;
		/// <summary>
		/// Set by _searchSlide whenever a slide runs out of assets and by _searchPres when every
		/// slide has been searched; _doSearch copies the one that matches the scope into
		/// mEndOfSearch.
		/// </summary>
		bool mEndOfSlide = false;
		bool mEndOfPres = false;
		bool mEndOfSearch = false;
		/// <summary>
		/// The text actually searched for, which differs from the text box when whole-word matching
		/// pads it.
		/// </summary>
		string mFindString;
		string mReplaceString;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox _wholeWordCheckBox;
		private System.Windows.Forms.CheckBox _caseCheckBox;
		/// <summary>
		/// Upper-casing uses a fixed culture with user overrides off, so case-insensitive matching
		/// does not change with the machine's culture settings.
		/// </summary>
		static System.Globalization.CultureInfo UsaCultureInfo = new System.Globalization.CultureInfo("en-US", false);
		/// <summary>
		/// Each key is an Asset, and each value is a Hashtable whose "Caption" entry holds a
		/// caption string.
		/// </summary>
		Hashtable mUndoData;
		Hashtable mRedoData;

		/// <summary>
		/// Existing undo and redo tables are replaced, not cleared, so earlier references returned
		/// by the properties keep their contents.
		/// </summary>
		public void Reset()
		{
			mUndoData = new Hashtable();
			mRedoData = new Hashtable();
		}

		/// <summary>
		/// Returns the live table, which Reset swaps for a new instance.
		/// </summary>
		public Hashtable UndoData
		{
			get
			{
				return mUndoData;
			}
		}
		public Hashtable RedoData
		{
			get
			{
				return mRedoData;
			}
		}

		#endregion

		public enum SearchScope
		{
			None,
			Layer,
			Slide,
			Presentation,
		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FindReplaceDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			mUndoData = new Hashtable();
			mRedoData = new Hashtable();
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		    System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FindReplaceDialog));
		    this.label1 = new System.Windows.Forms.Label();
		    this._findTextBox = new System.Windows.Forms.TextBox();
		    this._findInGroup = new System.Windows.Forms.GroupBox();
		    this._currentPresRadio = new System.Windows.Forms.RadioButton();
		    this.mCurrentSlideRadio = new System.Windows.Forms.RadioButton();
		    this._currentLayerRadio = new System.Windows.Forms.RadioButton();
		    this._replaceTextBox = new System.Windows.Forms.TextBox();
		    this._replaceCheckBox = new System.Windows.Forms.CheckBox();
		    this._findButton = new System.Windows.Forms.Button();
		    this._replaceButton = new System.Windows.Forms.Button();
		    this._closeButton = new System.Windows.Forms.Button();
		    this.groupBox1 = new System.Windows.Forms.GroupBox();
		    this._wholeWordCheckBox = new System.Windows.Forms.CheckBox();
		    this._caseCheckBox = new System.Windows.Forms.CheckBox();
		    this._findInGroup.SuspendLayout();
		    this.groupBox1.SuspendLayout();
		    this.SuspendLayout();
		    // 
		    // label1
		    // 
		    this.label1.AutoSize = true;
		    this.label1.Location = new System.Drawing.Point(24, 12);
		    this.label1.Name = "label1";
		    this.label1.Size = new System.Drawing.Size(56, 16);
		    this.label1.TabIndex = 0;
		    this.label1.Text = "Fi&nd what:";
		    // 
		    // _findTextBox
		    // 
		    this._findTextBox.Location = new System.Drawing.Point(112, 8);
		    this._findTextBox.Name = "_findTextBox";
		    this._findTextBox.Size = new System.Drawing.Size(280, 20);
		    this._findTextBox.TabIndex = 1;
		    this._findTextBox.Text = "";
		    // 
		    // _findInGroup
		    // 
		    this._findInGroup.Controls.Add(this._currentPresRadio);
		    this._findInGroup.Controls.Add(this.mCurrentSlideRadio);
		    this._findInGroup.Controls.Add(this._currentLayerRadio);
		    this._findInGroup.Location = new System.Drawing.Point(220, 71);
		    this._findInGroup.Name = "_findInGroup";
		    this._findInGroup.Size = new System.Drawing.Size(164, 113);
		    this._findInGroup.TabIndex = 7;
		    this._findInGroup.TabStop = false;
		    this._findInGroup.Text = "Find In";
		    // 
		    // _currentPresRadio
		    // 
		    this._currentPresRadio.Checked = true;
		    this._currentPresRadio.Location = new System.Drawing.Point(12, 72);
		    this._currentPresRadio.Name = "_currentPresRadio";
		    this._currentPresRadio.Size = new System.Drawing.Size(140, 32);
		    this._currentPresRadio.TabIndex = 2;
		    this._currentPresRadio.TabStop = true;
		    this._currentPresRadio.Text = "Current &presentation";
		    this._currentPresRadio.CheckedChanged += new System.EventHandler(this._currentPresRadio_CheckedChanged);
		    // 
		    // mCurrentSlideRadio
		    // 
		    this.mCurrentSlideRadio.Location = new System.Drawing.Point(12, 48);
		    this.mCurrentSlideRadio.Name = "mCurrentSlideRadio";
		    this.mCurrentSlideRadio.TabIndex = 1;
		    this.mCurrentSlideRadio.Text = "Current &slide";
		    this.mCurrentSlideRadio.CheckedChanged += new System.EventHandler(this.mCurrentSlideRadio_CheckedChanged);
		    // 
		    // _currentLayerRadio
		    // 
		    this._currentLayerRadio.Location = new System.Drawing.Point(12, 20);
		    this._currentLayerRadio.Name = "_currentLayerRadio";
		    this._currentLayerRadio.TabIndex = 0;
		    this._currentLayerRadio.Text = "Current &layers";
		    this._currentLayerRadio.CheckedChanged += new System.EventHandler(this._currentLayerRadio_CheckedChanged);
		    // 
		    // _replaceTextBox
		    // 
		    this._replaceTextBox.Enabled = false;
		    this._replaceTextBox.Location = new System.Drawing.Point(112, 40);
		    this._replaceTextBox.Name = "_replaceTextBox";
		    this._replaceTextBox.Size = new System.Drawing.Size(280, 20);
		    this._replaceTextBox.TabIndex = 3;
		    this._replaceTextBox.Text = "";
		    this._replaceTextBox.TextChanged += new System.EventHandler(this._replaceTextBox_TextChanged);
		    // 
		    // _replaceCheckBox
		    // 
		    this._replaceCheckBox.Location = new System.Drawing.Point(8, 36);
		    this._replaceCheckBox.Name = "_replaceCheckBox";
		    this._replaceCheckBox.TabIndex = 2;
		    this._replaceCheckBox.Text = "Replace w&ith:";
		    this._replaceCheckBox.CheckedChanged += new System.EventHandler(this._replaceCheckBox_CheckedChanged);
		    // 
		    // _findButton
		    // 
		    this._findButton.Location = new System.Drawing.Point(432, 8);
		    this._findButton.Name = "_findButton";
		    this._findButton.TabIndex = 4;
		    this._findButton.Text = "&Find Next";
		    this._findButton.Click += new System.EventHandler(this._findButton_Click);
		    // 
		    // _replaceButton
		    // 
		    this._replaceButton.Enabled = false;
		    this._replaceButton.Location = new System.Drawing.Point(432, 40);
		    this._replaceButton.Name = "_replaceButton";
		    this._replaceButton.TabIndex = 5;
		    this._replaceButton.Text = "&Replace";
		    this._replaceButton.Click += new System.EventHandler(this._replaceButton_Click);
		    // 
		    // _closeButton
		    // 
		    this._closeButton.Location = new System.Drawing.Point(432, 160);
		    this._closeButton.Name = "_closeButton";
		    this._closeButton.TabIndex = 8;
		    this._closeButton.Text = "&Close";
		    this._closeButton.Click += new System.EventHandler(this._closeButton_Click);
		    // 
		    // groupBox1
		    // 
		    this.groupBox1.Controls.Add(this._wholeWordCheckBox);
		    this.groupBox1.Controls.Add(this._caseCheckBox);
		    this.groupBox1.Location = new System.Drawing.Point(16, 72);
		    this.groupBox1.Name = "groupBox1";
		    this.groupBox1.Size = new System.Drawing.Size(192, 112);
		    this.groupBox1.TabIndex = 6;
		    this.groupBox1.TabStop = false;
		    this.groupBox1.Text = "Options:";
		    // 
		    // _wholeWordCheckBox
		    // 
		    this._wholeWordCheckBox.Location = new System.Drawing.Point(8, 48);
		    this._wholeWordCheckBox.Name = "_wholeWordCheckBox";
		    this._wholeWordCheckBox.Size = new System.Drawing.Size(124, 24);
		    this._wholeWordCheckBox.TabIndex = 1;
		    this._wholeWordCheckBox.Text = "Match &whole word";
		    this._wholeWordCheckBox.CheckedChanged += new System.EventHandler(this._wholeWordCheckBox_CheckedChanged);
		    // 
		    // _caseCheckBox
		    // 
		    this._caseCheckBox.Location = new System.Drawing.Point(8, 24);
		    this._caseCheckBox.Name = "_caseCheckBox";
		    this._caseCheckBox.TabIndex = 0;
		    this._caseCheckBox.Text = "Matc&h case";
		    // 
		    // FindReplaceDialog
		    // 
		    this.AcceptButton = this._findButton;
		    this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		    this.ClientSize = new System.Drawing.Size(520, 200);
		    this.Controls.Add(this.groupBox1);
		    this.Controls.Add(this._closeButton);
		    this.Controls.Add(this._replaceButton);
		    this.Controls.Add(this._findButton);
		    this.Controls.Add(this._replaceCheckBox);
		    this.Controls.Add(this._replaceTextBox);
		    this.Controls.Add(this._findInGroup);
		    this.Controls.Add(this._findTextBox);
		    this.Controls.Add(this.label1);
		    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		    this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
		    this.MaximizeBox = false;
		    this.MinimizeBox = false;
		    this.Name = "FindReplaceDialog";
		    this.ShowInTaskbar = false;
		    this.Text = "Find and Replace";
		    this.Load += new System.EventHandler(this.FindReplaceDialog_Load);
		    this._findInGroup.ResumeLayout(false);
		    this.groupBox1.ResumeLayout(false);
		    this.ResumeLayout(false);

		}
		#endregion

		private void FindReplaceDialog_Load(object sender, System.EventArgs e)
		{
		
		}

		private void _findButton_Click(object sender, System.EventArgs e)
		{
			_doSearch(sender);
		}

		/// <summary>
		/// Reads the text box again on every search, while mMatchWord comes from the checkbox
		/// handler; " cat" only gains a trailing space and becomes " cat ".
		/// </summary>
		private void _modifySearchString()
		{
			mFindString = _findTextBox.Text;
			if (mMatchWord)
			{
				if (mFindString[0] != ' ')
				{
					// Whole-word matching pads the text with spaces, so "cat" becomes " cat ".
					mFindString = " " + mFindString;
				}
				if (mFindString[mFindString.Length-1] != ' ')
				{
					mFindString = mFindString + " ";
				}
			}
		}

		private void _updateScope()
		{
			if (_currentLayerRadio.Checked)
				mScope = SearchScope.Layer;
			else if (mCurrentSlideRadio.Checked)
				mScope = SearchScope.Slide;
			else if (_currentPresRadio.Checked)
				mScope = SearchScope.Presentation;
		}

		/// <summary>
		/// The search text and scope are refreshed before searching, and case sensitivity is read
		/// here on each call.
		/// </summary>
		private void _doSearch(object sender)
		{
			_modifySearchString();
			_updateScope();
			mMatchCase = _caseCheckBox.Checked;

			// Perform search according to the scope
			if (mScope == SearchScope.Presentation)
			{
				// Starts from the saved mCurrentSlide and mCurrentAsset, not from the first slide.
				_searchPres(sender, ContextHandler.Instance.ActiveContext.Presentation);
				mEndOfSearch = mEndOfPres;
			}
			else if (mScope == SearchScope.Slide)
			{
				// Uses the saved mCurrentAsset on the selected slide, and ends the search as soon
				// as this one slide has no assets left.
				_searchSlide(sender, ContextHandler.Instance.ActiveContext.Selection.Slide, ContextHandler.Instance.ActiveContext.Selection.Slide.Layers.ToArray());
				mEndOfSearch = mEndOfSlide;
			}
			else if (mScope == SearchScope.Layer)
			{
				// Layer scope searches the current slide, limited to the selected layer.
				_searchSlide(sender, ContextHandler.Instance.ActiveContext.Selection.Slide, new Layer[1]{ContextHandler.Instance.ActiveContext.Selection.Layer});
				mEndOfSearch = mEndOfSlide;
			}

			// If end of search is true, reset everything
			if (mEndOfSearch)
			{
				// Both answers reset the position to the first asset of the first slide; Yes then
				// searches again from there.
				DialogResult dr = MessageBox.Show("The search has reached the end of the " + mScope.ToString() + ". Would you like to search Again?", "End of Document", MessageBoxButtons.YesNo);
				if (dr == DialogResult.Yes)
				{
					mCurrentAsset = 0;
					mCurrentSlide = 0;
					mEndOfPres = false;
					mEndOfSlide = false;
					_doSearch(sender);
				}
				else
				{
					mCurrentAsset = 0;
					mCurrentSlide = 0;
					mEndOfPres = false;
					mEndOfSlide = false;
				}
			}
		}

		/// <summary>
		/// Returns true when a match is selected, or false after all slides are exhausted, which
		/// also sets mEndOfPres.
		/// </summary>
		private bool _searchPres(object sender, Presentation pres)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				while (mCurrentSlide < pres.Slides.Count)
				{
					// A true result leaves mCurrentSlide on the slide holding the match, so the
					// next click continues there.
					if (_searchSlide(sender, pres.Slides[mCurrentSlide], pres.Slides[mCurrentSlide].Layers.ToArray()))
						return true;
				}
				mEndOfPres = true;
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
			return false;
		}

		/// <summary>
		/// Only assets whose AssetType is "TX" are compared; a case-insensitive match upper-cases
		/// both caption and search text, so "Cat" is found by "cAT", giving index 0.
		/// </summary>
		private bool _searchSlide(object sender, Slide slide, Layer[] layers)
		{
			while (mCurrentAsset < slide.Assets.Count)
			{
				Asset asset = slide.Assets[mCurrentAsset];
			
				// Check layer
			
				if (asset.AssetType == "TX")
				{
					// An asset is searched only if it shares at least one layer with the searched
					// layers.
					if (_containsCommonLayer(layers, asset.Layers))
					{
						int index;
						if (mMatchCase)
							index = asset.Caption.IndexOf(mFindString);
						else
							index = asset.Caption.ToUpper(UsaCultureInfo).IndexOf(mFindString.ToUpper(UsaCultureInfo));

						if (index > -1)
						{
							ContextHandler.Instance.ActiveContext.Selection.Select(sender, slide);
							ContextHandler.Instance.ActiveContext.Selection.Select(sender, asset);
							mSelectedAsset = asset;
							// Advance past the matched asset before returning, so the next search
							// does not stop on the same asset again.
							mCurrentAsset++;
							return true;
						}
					}
				}
				mCurrentAsset++;
			}
			// The slide is exhausted, so move to its first asset on the next slide and flag end of
			// slide; _searchPres relies on this advance to end its loop.
			mCurrentSlide++;
			mCurrentAsset = 0;
			mEndOfSlide = true;
			return false;
		}

		/// <summary>
		/// Returns false when selectedLayers is empty, so no asset on the slide can match.
		/// </summary>
		private static bool _containsCommonLayer(Layer[] selectedLayers, LayerCollection assetLayers)
		{
			foreach(Layer layer in selectedLayers)
			{
				if (assetLayers.Contains(layer))
					return true;
			}
			return false;
		}

		private void _closeButton_Click(object sender, System.EventArgs e)
		{
			// Closing always reports OK, whatever was found or replaced.
			DialogResult = DialogResult.OK;
			Close();
		}

		private void _replaceCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			// One checkbox turns both the replacement text box and the Replace button on or off
			// together.
			_replaceButton.Enabled = _replaceTextBox.Enabled = _replaceCheckBox.Checked;
		}

		private void _replaceTextBox_TextChanged(object sender, System.EventArgs e)
		{
		}

		private void _wholeWordCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			mMatchWord = _wholeWordCheckBox.Checked;
		}

		private void _currentLayerRadio_CheckedChanged(object sender, System.EventArgs e)
		{
			_updateScope();
		}

		private void mCurrentSlideRadio_CheckedChanged(object sender, System.EventArgs e)
		{
			_updateScope();
		}

		private void _currentPresRadio_CheckedChanged(object sender, System.EventArgs e)
		{
			_updateScope();
		}

		private void _replaceButton_Click(object sender, System.EventArgs e)
		{
			_doReplace(sender);
		}

		/// <summary>
		/// If no match has been selected yet, nothing is replaced and the call only searches.
		/// </summary>
		private void _doReplace(object sender)
		{
			 mReplaceString = _replaceTextBox.Text;
			if (mSelectedAsset != null)
			{
		    // The undo entry is written only the first time an asset is replaced, so it keeps that
		    // asset's oldest caption.
		    if(!mUndoData.Contains(mSelectedAsset))  
            {  
                mUndoData[mSelectedAsset] = new Hashtable();  
				// The caption before the first replace is the one undo brings back.
				((Hashtable)(mUndoData[mSelectedAsset]))["Caption"] = mSelectedAsset.Caption;
            }  

			// The redo entry is overwritten on every replace, so it keeps the latest caption.
			if(!mRedoData.Contains(mSelectedAsset))  
            {  
                mRedoData[mSelectedAsset] = new Hashtable();  
            }  
				// Built from the asset's current caption, so repeated replaces stack on earlier
				// ones.
				string replacementCaption = _getReplacementCaption(mSelectedAsset.Caption);
				((Hashtable)(mRedoData[mSelectedAsset]))["Caption"] = replacementCaption;
				mSelectedAsset.Caption = replacementCaption;
			}
			// After replacing, move on to the next match.
			_doSearch(sender);
		}
	
		/// <summary>
		/// Uses the same case option as the search; with "cat" ignoring case and replacement "dog",
		/// "Cat cat" becomes "dog dog".
		/// </summary>
		private string _getReplacementCaption(string _originalCaption)
		{
			// The find text is escaped so it matches literally; "a.b" matches only "a.b".
			Regex rx = new Regex(Regex.Escape(mFindString), mMatchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
			// Dollar signs are doubled so Regex.Replace inserts the replacement literally: "$5"
			// becomes "$$5", which writes "$5" instead of a group reference. Every occurrence in
			// the caption is replaced.
			return rx.Replace(_originalCaption, mReplaceString.Replace("$", "$$"));
		}
	}
}
