/*
 * A dialog form for editing rich text: it loads an RTF string or a default one-line document,
 * fills the font, size and style combo boxes, and applies the toolbar, combo and colour choices to
 * the RichTextBox selection. The selection-changed handler copies the selected text's formatting
 * back onto the buttons and combos. It detaches the combo handlers while doing so, so that this
 * sync does not re-apply a font. The default font name and size are static, so they are shared by
 * every instance and carry over between them. OK and Cancel set DialogResult before closing, and
 * closing the form kills a running charmap process.
 */
namespace Valbetro.Editor
{
	using System;
	using System.Collections;
	using System.Drawing;
    using Valbetro.Model;
	using System.Windows.Forms;
	using System.Drawing.Text;
	using System.IO;
	using System.Diagnostics;
    using System.Globalization;
    using Syncfusion.Windows.Forms.Tools;

    public class RichTextEditorControl : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
        /// <summary>
        /// Used only by the lower-case toolbar action; the false argument turns off user overrides,
        /// so the result does not depend on the machine's regional settings.
        /// </summary>
        protected static CultureInfo UsaCultureInfo = new CultureInfo("en-US", false);
		/// <summary>
		/// Sizes offered in the size combo; any other number typed there is still accepted, because
		/// FontInfo_Changed parses the combo text.
		/// </summary>
		private static int[] fontSizes = new int[]{6,7,8,9,10,11,12,14,16,18,20,22,24,26,28,36,48,72};
		private static float _defaultFontSize = 0;
		private static string _defaultFontName = "";
		/// <summary>
		/// Fixed path checked by VerifyCharMap on load and started by the CharMap button; if the
		/// file is missing, the button is disabled.
		/// </summary>
		private string charMapProcessFileName = @"C:\WINDOWS\system32\charmap.exe";
		private string charMapProcessName = "charmap";
		/// <summary>
		/// Index into toolBarFontAndActions.Buttons of the pushed alignment button; 5 is AlignLeft,
		/// and the valid values are 5 to 7.
		/// </summary>
		private int _currentAlignment = 5;
		private System.Windows.Forms.ImageList ButtonsImages;
		private System.Windows.Forms.RichTextBox richTextBox;
		private System.Windows.Forms.Button BtnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Panel pnlControls;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.Panel pnltoolBar;
		private System.Windows.Forms.Panel pnlAction;
		private System.Windows.Forms.ErrorProvider errIcon;
        private ComboBoxAdv cboFonts;
        private Syncfusion.Windows.Forms.Tools.ComboBoxAdv cboStyles;
        private Syncfusion.Windows.Forms.Tools.ComboBoxAdv cboFontSize;

        private System.Windows.Forms.GroupBox fraWord;
		private System.Windows.Forms.Label label3;
        /// <summary>
        /// TransparencyKey saved when the Transparent button is pushed, and put back when it is
        /// released.
        /// </summary>
        private Color origTransparentColor;
		private System.Windows.Forms.ToolBarButton Bold;
		private System.Windows.Forms.ToolBarButton Italic;
		private System.Windows.Forms.ToolBarButton Underline;
		private System.Windows.Forms.ToolBarButton FontColors;
		private System.Windows.Forms.ToolBarButton Separator2;
		private System.Windows.Forms.ToolBarButton AlignRight;
		private System.Windows.Forms.ToolBarButton AlignMiddle;
		private System.Windows.Forms.ToolBarButton AlignLeft;
		private System.Windows.Forms.ToolBarButton Strikeout;
		private System.Windows.Forms.ToolBarButton Separator3;
		private System.Windows.Forms.ToolBarButton NudgeDown;
		private System.Windows.Forms.ToolBarButton NudgeUp;
		private System.Windows.Forms.ToolBarButton Separator4;
		private System.Windows.Forms.ToolBarButton UpperToLower;
		private System.Windows.Forms.ToolBarButton LowertoUpperCase;
		private System.Windows.Forms.ToolBarButton Separator1;
		private System.Windows.Forms.ToolBarButton CharMap;
		private System.Windows.Forms.ToolBarButton Separator5;
		private System.Windows.Forms.ToolBarButton Separator6;
		private System.Windows.Forms.ToolBarButton Transparent;
		private System.Windows.Forms.ToolBarButton spacer;
		private System.Windows.Forms.ToolBarButton spacer2;
		private System.Windows.Forms.PictureBox pictForeColor;
        private System.Windows.Forms.PictureBox pictBackColor;

		private System.Windows.Forms.Label lblForeColor;
		private System.Windows.Forms.Label lblBackColor;
        private System.Windows.Forms.ToolBar toolBarFontAndActions;
        /// <summary>
        /// Maps a style name to a three-item ArrayList of Font, BackColor and ForeColor, in that
        /// order, which cboStyles_SelectedIndexChanged reads by position.
        /// </summary>
        private Hashtable StyleInfo = new Hashtable();
		
		/// <summary>
		///		An extended RichText Window
		/// </summary>
		/// <remarks>
		///		Allows for specifications of an optional string, useful for controlling custom RTF
		/// </remarks>
		public RichTextEditorControl()
		{
			//
			// Required for Windows Form
			InitializeComponent();
			//
			//
			ButtonsImages.ColorDepth = ColorDepth.Depth32Bit;
			// Without an RTF argument, the box starts with the Arial 12-point default document.
			SetUpDefaultRTF();
		}
		
		/// <summary>
		///		A spiffy RichText form
		/// </summary>
		/// <remarks>
		///		Allows for specifications of an optional string
		/// </remarks>
		public RichTextEditorControl(string rtf)
		{
			//
			// Required for Windows Form
			InitializeComponent();
			//
			ButtonsImages.ColorDepth = ColorDepth.Depth32Bit;
			// A null rtf throws here; a blank or whitespace-only string falls back to the default
			// document.
			if(rtf.Trim().Length != 0)
				richTextBox.Rtf = rtf;
			else
				SetUpDefaultRTF();
		}
		
		/// <summary>
		///		An extended RichText Window
		/// </summary>
		/// <remarks>
		///		Allows for specifications of the default font name and size
		/// </remarks>
		public RichTextEditorControl(string defaultFontName, float defaultFontSize)
		{
			//
			// Required for Windows Form
			InitializeComponent();
			//
			//
			ButtonsImages.ColorDepth = ColorDepth.Depth32Bit;
			// These statics are written after construction, but they are read only in the Load
			// handler, so the order here does not change which font is used.
			SetUpDefaultRTF();
			_defaultFontName = defaultFontName;
			_defaultFontSize = defaultFontSize;
		}
		
		/// <summary>
		///		An extended RichText Window
		/// </summary>
		/// <remarks>
		///		Allows for specifications of the default font name and size
		///     Allows for specifications of an optional string
		/// </remarks>
		public RichTextEditorControl(string defaultFontName, float defaultFontSize, string rtf)
		{
			//
			// Required for Windows Form
			InitializeComponent();
			//
			//
			ButtonsImages.ColorDepth = ColorDepth.Depth32Bit;
			if(rtf.Trim().Length != 0)
				richTextBox.Rtf = rtf;
			else
				SetUpDefaultRTF();

			// Set after the RTF is loaded; Load reads them, and if the name is empty it replaces
			// them with Arial 12.
			_defaultFontName = defaultFontName;
			_defaultFontSize = defaultFontSize;
		}
		
		/// <summary>
		///		Gets or Sets the content of the RichTextBox
		/// </summary>
		/// <remarks>
		///		Gets or Sets the content of the RTF region as an RTF string
		/// </remarks>
		public string RichText
		{
			get
			{
				return richTextBox.Rtf;
			}
			set
			{
				// Replaces the entire contents; text that is not valid RTF makes the RichTextBox
				// throw an ArgumentException.
				richTextBox.Rtf = value;
			}
		}

		
		/// <summary>
		///		Gets or sets the background color for the RTF input area
		/// </summary>
		public Color RtfBackgroundColor
		{
			get
			{
				return richTextBox.BackColor;
			}
			set
			{
				richTextBox.BackColor = value;
			}
		}
			
        /// <summary>
        ///		Used to get the underlying RichTextBox control that is the 'access' point
        ///		to the RTF document (as RTF merely being a text document)
        /// </summary>  
		public RichTextBox RTF
		{
			get
			{
				return richTextBox;
			}
		}

        /// <summary>
        ///		Used to get the bounding rectangle of the RichText text region
        /// </summary>    
		public Rectangle TextBounds
		{
			get
			{
				// Bounds are relative to the form's client area, which is the text box's parent,
				// so this is not in screen coordinates.
				return richTextBox.Bounds;
			}
		}

		/// <summary>
		///		Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The image list is created with this container, so disposing components also releases
			// ButtonsImages.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// bugfix. ValbetroPresentation wasn't closing out after Editor closed.
			if (this.ActiveControl != null)
			    base.Dispose (disposing);
            
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// The order passed to toolBarFontAndActions.Buttons.AddRange fixes the indices 0 to 21
		/// that toolBarFont_ButtonClick and _currentAlignment use, so inserting, removing or moving
		/// a button changes which action each click runs.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(RichTextEditorControl));
			this.ButtonsImages = new System.Windows.Forms.ImageList(this.components);
			this.richTextBox = new System.Windows.Forms.RichTextBox();
			this.pnlAction = new System.Windows.Forms.Panel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.BtnOk = new System.Windows.Forms.Button();
			this.pnlControls = new System.Windows.Forms.Panel();
            this.cboFontSize = new Syncfusion.Windows.Forms.Tools.ComboBoxAdv();
			this.cboStyles = new Syncfusion.Windows.Forms.Tools.ComboBoxAdv();
			this.cboFonts = new Syncfusion.Windows.Forms.Tools.ComboBoxAdv();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.pnltoolBar = new System.Windows.Forms.Panel();
			this.toolBarFontAndActions = new System.Windows.Forms.ToolBar();
			this.Bold = new System.Windows.Forms.ToolBarButton();
			this.Italic = new System.Windows.Forms.ToolBarButton();
			this.Underline = new System.Windows.Forms.ToolBarButton();
			this.Strikeout = new System.Windows.Forms.ToolBarButton();
			this.Separator1 = new System.Windows.Forms.ToolBarButton();
			this.AlignLeft = new System.Windows.Forms.ToolBarButton();
			this.AlignMiddle = new System.Windows.Forms.ToolBarButton();
			this.AlignRight = new System.Windows.Forms.ToolBarButton();
			this.Separator2 = new System.Windows.Forms.ToolBarButton();
			this.spacer = new System.Windows.Forms.ToolBarButton();
			this.Separator3 = new System.Windows.Forms.ToolBarButton();
			this.NudgeDown = new System.Windows.Forms.ToolBarButton();
			this.NudgeUp = new System.Windows.Forms.ToolBarButton();
			this.Separator4 = new System.Windows.Forms.ToolBarButton();
			this.UpperToLower = new System.Windows.Forms.ToolBarButton();
			this.LowertoUpperCase = new System.Windows.Forms.ToolBarButton();
			this.Separator5 = new System.Windows.Forms.ToolBarButton();
			this.CharMap = new System.Windows.Forms.ToolBarButton();
			this.Separator6 = new System.Windows.Forms.ToolBarButton();
			this.Transparent = new System.Windows.Forms.ToolBarButton();
			this.spacer2 = new System.Windows.Forms.ToolBarButton();
			this.FontColors = new System.Windows.Forms.ToolBarButton();
			this.errIcon = new System.Windows.Forms.ErrorProvider();
			this.fraWord = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.pictForeColor = new System.Windows.Forms.PictureBox();
			this.pictBackColor = new System.Windows.Forms.PictureBox();
			this.lblForeColor = new System.Windows.Forms.Label();
			this.lblBackColor = new System.Windows.Forms.Label();
			this.pnlAction.SuspendLayout();
			this.pnlControls.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.cboFontSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cboStyles)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cboFonts)).BeginInit();
			this.pnltoolBar.SuspendLayout();
			this.fraWord.SuspendLayout();
			this.SuspendLayout();
			// 
			// ButtonsImages
			// 
			this.ButtonsImages.ImageSize = new System.Drawing.Size(16, 16);
			this.ButtonsImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ButtonsImages.ImageStream")));
			this.ButtonsImages.TransparentColor = System.Drawing.Color.Fuchsia;
			// 
			// richTextBox
			// 
			this.richTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.richTextBox.BackColor = System.Drawing.Color.Fuchsia;
			this.richTextBox.DetectUrls = false;
			this.richTextBox.Location = new System.Drawing.Point(8, 80);
			this.richTextBox.Name = "richTextBox";
			this.richTextBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
			this.richTextBox.Size = new System.Drawing.Size(672, 224);
			this.richTextBox.TabIndex = 2;
			this.richTextBox.TabStop = false;
			this.richTextBox.Text = "";
			this.richTextBox.SelectionChanged += new System.EventHandler(this.richTextBox_SelectionChanged);
			// 
			// pnlAction
			// 
			this.pnlAction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pnlAction.Controls.Add(this.btnCancel);
			this.pnlAction.Controls.Add(this.BtnOk);
			this.pnlAction.Location = new System.Drawing.Point(8, 312);
			this.pnlAction.Name = "pnlAction";
			this.pnlAction.Size = new System.Drawing.Size(672, 40);
			this.pnlAction.TabIndex = 3;
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(328, 8);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 24);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// BtnOk
			// 
			this.BtnOk.Location = new System.Drawing.Point(240, 8);
			this.BtnOk.Name = "BtnOk";
			this.BtnOk.Size = new System.Drawing.Size(75, 24);
			this.BtnOk.TabIndex = 0;
			this.BtnOk.Text = "OK";
			this.BtnOk.Click += new System.EventHandler(this.BtnOk_Click);
			// 
			// pnlControls
			// 
			this.pnlControls.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pnlControls.Controls.Add(this.cboFontSize);
			this.pnlControls.Controls.Add(this.cboStyles);
			this.pnlControls.Controls.Add(this.cboFonts);
			this.pnlControls.Location = new System.Drawing.Point(8, 0);
			this.pnlControls.Name = "pnlControls";
			this.pnlControls.Size = new System.Drawing.Size(672, 40);
			this.pnlControls.TabIndex = 1;
			// 
			// cboFontSize
			// 
			this.cboFontSize.DroppedDown = false;
			this.cboFontSize.Location = new System.Drawing.Point(344, 8);
			this.cboFontSize.Name = "cboFontSize";
			this.cboFontSize.SelectedIndex = -1;
			this.cboFontSize.Size = new System.Drawing.Size(56, 21);
			this.cboFontSize.TabIndex = 2;
			this.cboFontSize.Leave += new System.EventHandler(this.FontInfo_Changed);
			this.cboFontSize.SelectedValueChanged += new System.EventHandler(this.FontInfo_Changed);
			this.cboFontSize.KeyUp += new System.Windows.Forms.KeyEventHandler(this.cboFontSize_KeyUp);
            // 
            // cboStyles
            // 
			this.cboStyles.DroppedDown = false;
			this.cboStyles.Location = new System.Drawing.Point(0, 8);
			this.cboStyles.Name = "cboStyles";
			this.cboStyles.SelectedIndex = -1;
			this.cboStyles.TabIndex = 0;
			this.cboStyles.Text = "comboBoxAdv1";
			this.cboStyles.SelectedIndexChanged += new System.EventHandler(this.cboStyles_SelectedIndexChanged);
			// 
			// cboFonts
			// 
			this.cboFonts.DroppedDown = false;
			this.cboFonts.Location = new System.Drawing.Point(128, 8);
			this.cboFonts.Name = "cboFonts";
			this.cboFonts.SelectedIndex = -1;
			this.cboFonts.Size = new System.Drawing.Size(208, 21);
			this.cboFonts.TabIndex = 1;
			this.cboFonts.SelectedIndexChanged += new System.EventHandler(this.FontInfo_Changed);
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			// 
			// pnltoolBar
			// 
			this.pnltoolBar.Controls.Add(this.toolBarFontAndActions);
			this.pnltoolBar.Location = new System.Drawing.Point(8, 40);
			this.pnltoolBar.Name = "pnltoolBar";
			this.pnltoolBar.Size = new System.Drawing.Size(408, 24);
			this.pnltoolBar.TabIndex = 3;
			// 
			// toolBarFontAndActions
			// 
			this.toolBarFontAndActions.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																									  this.Bold,
																									  this.Italic,
																									  this.Underline,
																									  this.Strikeout,
																									  this.Separator1,
																									  this.AlignLeft,
																									  this.AlignMiddle,
																									  this.AlignRight,
																									  this.Separator2,
																									  this.spacer,
																									  this.Separator3,
																									  this.NudgeDown,
																									  this.NudgeUp,
																									  this.Separator4,
																									  this.UpperToLower,
																									  this.LowertoUpperCase,
																									  this.Separator5,
																									  this.CharMap,
																									  this.Separator6,
																									  this.Transparent,
																									  this.spacer2,
																									  this.FontColors});
			this.toolBarFontAndActions.ButtonSize = new System.Drawing.Size(16, 16);
			this.toolBarFontAndActions.Divider = false;
			this.toolBarFontAndActions.DropDownArrows = true;
			this.toolBarFontAndActions.ImageList = this.ButtonsImages;
			this.toolBarFontAndActions.Location = new System.Drawing.Point(0, 0);
			this.toolBarFontAndActions.Name = "toolBarFontAndActions";
			this.toolBarFontAndActions.ShowToolTips = true;
			this.toolBarFontAndActions.Size = new System.Drawing.Size(408, 26);
			this.toolBarFontAndActions.TabIndex = 0;
			this.toolBarFontAndActions.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarFont_ButtonClick);
			// 
			// Bold
			// 
			this.Bold.ImageIndex = 0;
			this.Bold.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.Bold.Tag = "Bold";
			this.Bold.ToolTipText = "Bold";
			// 
			// Italic
			// 
			this.Italic.ImageIndex = 1;
			this.Italic.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.Italic.Tag = "Italic";
			this.Italic.ToolTipText = "Italic";
			// 
			// Underline
			// 
			this.Underline.ImageIndex = 2;
			this.Underline.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.Underline.Tag = "Underline";
			this.Underline.ToolTipText = "Underline";
			// 
			// Strikeout
			// 
			this.Strikeout.ImageIndex = 3;
			this.Strikeout.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.Strikeout.ToolTipText = "StrikeOut";
			// 
			// Separator1
			// 
			this.Separator1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// AlignLeft
			// 
			this.AlignLeft.ImageIndex = 4;
			this.AlignLeft.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.AlignLeft.Tag = "AlignLeft";
			this.AlignLeft.ToolTipText = "Align Left";
			// 
			// AlignMiddle
			// 
			this.AlignMiddle.ImageIndex = 5;
			this.AlignMiddle.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.AlignMiddle.Tag = "AlignMiddle";
			this.AlignMiddle.ToolTipText = "Align Middle";
			// 
			// AlignRight
			// 
			this.AlignRight.ImageIndex = 6;
			this.AlignRight.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.AlignRight.Tag = "AlignRight";
			this.AlignRight.ToolTipText = "Align Right";
			// 
			// Separator2
			// 
			this.Separator2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// spacer
			// 
			this.spacer.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// Separator3
			// 
			this.Separator3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// NudgeDown
			// 
			this.NudgeDown.ImageIndex = 8;
			this.NudgeDown.ToolTipText = "Nudge Down";
			// 
			// NudgeUp
			// 
			this.NudgeUp.ImageIndex = 9;
			this.NudgeUp.ToolTipText = "Nudge Up";
			// 
			// Separator4
			// 
			this.Separator4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// UpperToLower
			// 
			this.UpperToLower.ImageIndex = 10;
			this.UpperToLower.ToolTipText = "Upper to Lower Case";
			// 
			// LowertoUpperCase
			// 
			this.LowertoUpperCase.ImageIndex = 11;
			this.LowertoUpperCase.ToolTipText = "Lower to Upper Case";
			// 
			// Separator5
			// 
			this.Separator5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// CharMap
			// 
			this.CharMap.ImageIndex = 12;
			this.CharMap.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.CharMap.ToolTipText = "Character Mapping";
			// 
			// Separator6
			// 
			this.Separator6.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// Transparent
			// 
			this.Transparent.ImageIndex = 13;
			this.Transparent.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.Transparent.ToolTipText = "Make BackColor Transparent";
			// 
			// spacer2
			// 
			this.spacer2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// FontColors
			// 
			this.FontColors.ImageIndex = 7;
			this.FontColors.Tag = "FontColors";
			this.FontColors.ToolTipText = "Colors";
			// 
			// errIcon
			// 
			this.errIcon.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.AlwaysBlink;
			this.errIcon.ContainerControl = this;
			// 
			// fraWord
			// 
			this.fraWord.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.fraWord.Controls.Add(this.label3);
			this.fraWord.Location = new System.Drawing.Point(8, 80);
			this.fraWord.Name = "fraWord";
			this.fraWord.Size = new System.Drawing.Size(488, 88);
			this.fraWord.TabIndex = 21;
			this.fraWord.TabStop = false;
			this.fraWord.Text = "Word ruler style";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(0, 0);
			this.label3.Name = "label3";
			this.label3.TabIndex = 13;
			// 
			// pictForeColor
			// 
			this.pictForeColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictForeColor.Location = new System.Drawing.Point(480, 48);
			this.pictForeColor.Name = "pictForeColor";
			this.pictForeColor.Size = new System.Drawing.Size(16, 16);
			this.pictForeColor.TabIndex = 13;
			this.pictForeColor.TabStop = false;
			// 
			// pictBackColor
			// 
			this.pictBackColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictBackColor.Location = new System.Drawing.Point(600, 48);
			this.pictBackColor.Name = "pictBackColor";
			this.pictBackColor.Size = new System.Drawing.Size(16, 16);
			this.pictBackColor.TabIndex = 14;
			this.pictBackColor.TabStop = false;
			// 
			// lblForeColor
			// 
			this.lblForeColor.Location = new System.Drawing.Point(417, 48);
			this.lblForeColor.Name = "lblForeColor";
			this.lblForeColor.Size = new System.Drawing.Size(58, 16);
			this.lblForeColor.TabIndex = 15;
			this.lblForeColor.Text = "Fore Color";
			// 
			// lblBackColor
			// 
			this.lblBackColor.Location = new System.Drawing.Point(536, 48);
			this.lblBackColor.Name = "lblBackColor";
			this.lblBackColor.Size = new System.Drawing.Size(59, 16);
			this.lblBackColor.TabIndex = 16;
			this.lblBackColor.Text = "Back Color";
			// 
			// RichTextEditorControl
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(688, 357);
			this.ControlBox = false;
			this.Controls.Add(this.lblBackColor);
			this.Controls.Add(this.lblForeColor);
			this.Controls.Add(this.pictBackColor);
			this.Controls.Add(this.pictForeColor);
			this.Controls.Add(this.pnltoolBar);
			this.Controls.Add(this.pnlControls);
			this.Controls.Add(this.pnlAction);
			this.Controls.Add(this.richTextBox);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(440, 232);
			this.Name = "RichTextEditorControl";
			this.Text = "Rich Text";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.RichTextEditorControl_Closing);
			this.Load += new System.EventHandler(this.RichTextEditorControl_Load);
			this.pnlAction.ResumeLayout(false);
			this.pnlControls.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.cboFontSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cboStyles)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cboFonts)).EndInit();
			this.pnltoolBar.ResumeLayout(false);
			this.fraWord.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		//
		//
		private void RichTextEditorControl_Load(object sender, System.EventArgs e)
		{
			try
			{
                // Need to store this value because loading everything up sets the richTextBox.Rtf equal to the defaultFont with a space character
                string keepRTF = richTextBox.Rtf;
			
				// An empty name means no constructor supplied a font and no earlier instance has
				// set one; Arial 12 then becomes the shared default.
				if(_defaultFontName.Length == 0)
				{
					_defaultFontName = "Arial";
					_defaultFontSize = 12;
				}
				//
				cboFontsLoading();
				// The size combo text is set from _defaultFontSize, so this call has to come after
				// the defaults above are settled.
				cboFontSizeLoading();
				cboStylesLoading();
				// Need to make size grippy adhere to the screen resolution
				this.SizeGripStyle = SizeGripStyle.Show;
				this.MinimizeBox = false;
				this.MaximizeBox = true;
				// Pushes the left-align button on first show, since _currentAlignment starts at 5.
				toolBarFontAndActions.Buttons[_currentAlignment].Pushed = true;
				// Assigning Font rewrites the RTF, which is why keepRTF is put back further down.
				richTextBox.Font = new Font(_defaultFontName, _defaultFontSize);
				SetupFontStyleButtons();
				// need to set focus to the richtext control
				richTextBox.Focus();
				richTextBox.SelectionLength = 0;
				richTextBox.AcceptsTab = false;
				//
				// need to reload the stored rich text to the control
				richTextBox.Rtf = keepRTF;
				//
				if(true == VerifyCharMap())
				{
					CharMap.Enabled = true;
				}
				else
				{
					CharMap.Enabled = false;
				}
			}
			catch(Exception ep)
			{
				MessageBox.Show(ep.Message, "Rich Text Error");
			}
		} // End of RichTextEditorControl_Load
		//
		// 
		private void cboFontsLoading()
		{
            // The combo gets the name of every installed family, so style fonts can later be
            // checked against cboFonts.Items.
            using (InstalledFontCollection installedFontCollection = new InstalledFontCollection())
            {
                foreach (FontFamily family in installedFontCollection.Families)
                {
                    cboFonts.Items.Add(family.GetName(0));
                }
                cboFonts.Text = _defaultFontName;
            }
		} // End of the cboFontLoading
		//
		// 
		private void cboFontSizeLoading()
		{
			for(int i=0; i < fontSizes.Length; i++)
			{
				int s = fontSizes[i];
				cboFontSize.Items.Add(s);
			}
			// set the font size
			cboFontSize.Text = _defaultFontSize.ToString();
		} // End of the cboFontSizeLoading
		//
		//
		private void cboStylesLoading()
		{
			// Add a none style
			cboStyles.Items.Add("NONE");
			//
			foreach (Valbetro.Model.Style s in Valbetro.Model.ContextHandler.Instance.ActiveContext.Presentation.Styles)
			{
				// Hashtable.Add throws on a duplicate style name; the Load handler's catch shows
				// that message.
				cboStyles.Items.Add(s.Name);
				ArrayList styleValuesList = new ArrayList(3);
				styleValuesList.Add(s.Font);
				styleValuesList.Add(s.BackColor);
				styleValuesList.Add(s.ForeColor);
				StyleInfo.Add(s.Name, styleValuesList);
			}
			// Selecting "NONE" at index 0 raises cboStyles_SelectedIndexChanged, which returns
			// without applying a style.
			cboStyles.SelectedIndex = 0;
		} // End of the cboStylesLoading
		//
		//
		private Font CreateStyledFont(string fontName, float fontSize)
		{
			// Bit values are added: Regular 0, Bold 1, Italic 2, Underline 4, Strikeout 8. For
			// example, Bold and Underline pushed on a family with Regular gives 0+1+4 = 5, which
			// is Bold|Underline.
			int useFontStyle = 0;
			bool updateFontStyle = false;

			using(FontFamily ff = new FontFamily(fontName))
			{
			
				// If the family has a Regular face, a font is always returned from the pushed
				// buttons alone, even when none are pushed, and the result is plain Regular.
				if(ff.IsStyleAvailable(FontStyle.Regular))
				{
					useFontStyle = (int)FontStyle.Regular;
					updateFontStyle = true;
				}
				// Add If appropriate.  Also, setup to
				// have more than 1 style applied
				if(Bold.Pushed)
				{
					useFontStyle += (int)FontStyle.Bold;
					updateFontStyle = true;
				}

				if(Italic.Pushed)
				{
					useFontStyle += (int)FontStyle.Italic;
					updateFontStyle = true;
				}
				
				if(Underline.Pushed)
				{
					useFontStyle += (int)FontStyle.Underline;
					updateFontStyle = true;
				}

				if(Strikeout.Pushed)
				{
					useFontStyle += (int)FontStyle.Strikeout;
					updateFontStyle = true;
				}
			
				// Make sure the styles are compatible
				if(updateFontStyle == true)
					return new Font(fontName, fontSize, (FontStyle)useFontStyle);
				// Reached only when the family has no Regular face and no button is pushed; every
				// style the family offers is combined instead. A family with only Bold and Italic
				// gives 1+2 = 3.
				if(ff.IsStyleAvailable(FontStyle.Bold))
					useFontStyle += (int)FontStyle.Bold;
				if(ff.IsStyleAvailable(FontStyle.Italic))
					useFontStyle += (int)FontStyle.Italic;
				if(ff.IsStyleAvailable(FontStyle.Underline))
					useFontStyle += (int)FontStyle.Underline;
				if(ff.IsStyleAvailable(FontStyle.Strikeout))
					useFontStyle += (int)FontStyle.Strikeout;
			}
			return new Font(fontName, fontSize, (FontStyle)useFontStyle);
		} // End of the CreateStyledFont function
		//
		//
		private void toolBarFont_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			try
			{
				// The index here is the button's position in the toolbar, so the separators count
				// too: 4, 8 to 10, 13, 16, 18 and 20 fall through to the Focus call alone.
				int index = this.toolBarFontAndActions.Buttons.IndexOf(e.Button);
				// Index 0 through 3 are bold, italic, underline and strikethru
				if(index >= 0 && index <= 3)
				{
					// SelectionFont is null when the selection mixes fonts, so the style buttons
					// do nothing there.
					if(richTextBox.SelectionFont == null || richTextBox.SelectionFont.Name.Length==0)
						return;

					// All four style buttons are read together, so a click rebuilds the whole
					// style from the current button states, not just the one that was clicked.
					richTextBox.SelectionFont = CreateStyledFont(
						richTextBox.SelectionFont.Name,
						richTextBox.SelectionFont.Size);
				}
				else if(index >= 5 && index <= 7)
				{
					// For the alignment, we need to cancel the previously
					// selected alignment button
					int oldAlignment = this._currentAlignment;
					// The toolbar has already toggled the clicked button. Releasing the old one
					// first leaves only the clicked button pushed; if the clicked button was
					// already the current one, none stays pushed and the alignment is left as it
					// was.
					toolBarFontAndActions.Buttons[oldAlignment].Pushed = false;
					//
					// Set the new current alignment
					_currentAlignment = index;
					//
					if(AlignLeft.Pushed)
					{
						richTextBox.SelectionAlignment = HorizontalAlignment.Left;
					}
					else if(AlignMiddle.Pushed)
					{
						richTextBox.SelectionAlignment = HorizontalAlignment.Center;
					}
					else if(AlignRight.Pushed)
					{
						richTextBox.SelectionAlignment = HorizontalAlignment.Right;
					}
				} 
				// Index 11 and 12 are the subscript and superscript buttons
				else if(index==11)
				{
					// subscript
					richTextBox.SelectionCharOffset -= 1;
				}
				else if(index==12)
				{
					// superscript
					richTextBox.SelectionCharOffset += 1;
				}
				// Index 14 and 15 are to chnag lower to upper case and visea-versa
				else if(index == 14)
				{
					// Change all to lower CASE
					richTextBox.SelectedText = richTextBox.SelectedText.ToLower(RichTextEditorControl.UsaCultureInfo);
				}
				// index == 15
				else if(index == 15)
				{
					// ToUpper with no argument follows the current culture, while the lower-case
					// branch above uses the fixed en-US culture.
					richTextBox.SelectedText = richTextBox.SelectedText.ToUpper();
				}
				else if(index == 17)
				{
					// CharMap utility
					foreach(Process proc in Process.GetProcessesByName(charMapProcessName))
					{
						if(proc.ProcessName.Equals(charMapProcessName))
						{
							// Only the first running instance found is killed before a fresh one
							// is started.
							proc.Kill();
							break;
						}

					}
					Process process = new Process();
					process.StartInfo.FileName = charMapProcessFileName;
					process.Start();
					// The button is released at once, so CharMap acts like a push button even
					// though it is styled as a toggle.
					toolBarFontAndActions.Buttons[17].Pushed = false;
				}
				else if (index == 19)
				{
					// transparent background color.  generally,
					// this is used to make the background
					// color of an object transparent
					// so that the color of the background does not
					// does not interfere
					if(Transparent.Pushed)
					{
						this.origTransparentColor = base.TransparencyKey;
						// Pixels of the text box's back colour become see-through on the form; the
						// designer sets that colour to Fuchsia.
						base.TransparencyKey = richTextBox.BackColor;
					}
					else
					{
						base.TransparencyKey = this.origTransparentColor;
					}
				}
				else if (index == 21)
				{
					// set foreground and background colors for
					// rich text box
					ColorPickerRtf colorPickerRtf = new ColorPickerRtf();
					// The picker is seeded with the colours shown in the two swatches, not read
					// from the text box.
					colorPickerRtf.RtfBackColor = pictBackColor.BackColor;
					colorPickerRtf.RtfForeColor = pictForeColor.BackColor;
					DialogResult userClicked = colorPickerRtf.ShowDialog();
					if(DialogResult.OK == userClicked)
					{
						// BackColor applies to the whole box, while the fore colour below applies
						// only to the current selection.
						richTextBox.BackColor = 
							pictBackColor.BackColor =
							colorPickerRtf.RtfBackColor;
						richTextBox.SelectionColor = 
							pictForeColor.BackColor = 
							colorPickerRtf.RtfForeColor;
					}
				}
				// Focus goes back to the text so that typing continues after any toolbar click.
				richTextBox.Focus();
			}
			catch(Exception ep)
			{
				MessageBox.Show(ep.Message, "Rich Text Error");
			}
		} // End of the toolBarFont_ButtonClick method
		//
		//
		private void richTextBox_SelectionChanged(object sender, System.EventArgs e)
		{
			try
			{
				// With only a caret and no selected text, the buttons and combos keep their
				// current state.
				if(richTextBox.SelectionType == RichTextBoxSelectionTypes.Empty)
					return;
				//
				cboFontSize.SelectedValueChanged -= new System.EventHandler(this.FontInfo_Changed);
				cboFonts.SelectedIndexChanged -= new System.EventHandler(this.FontInfo_Changed);
				//
				if(richTextBox.SelectionFont != null)
				{
					Strikeout.Pushed = 
						Underline.Pushed = 
						Italic.Pushed = 
						Bold.Pushed = false;

					if(richTextBox.SelectionFont.Bold)
						Bold.Pushed = true; 
					if(richTextBox.SelectionFont.Italic)
						Italic.Pushed = true;
					if(richTextBox.SelectionFont.Underline)
						Underline.Pushed = true; 
					if(richTextBox.SelectionFont.Strikeout)
						Strikeout.Pushed = true;
                    // Setting the SelectedItem to a name the combo does not list leaves its
                    // selection unchanged.
                    cboFonts.SelectedItem = richTextBox.SelectionFont.Name;
					cboFontSize.Text = richTextBox.SelectionFont.Size.ToString();
				}
				else
				{
					cboFonts.SelectedIndex = -1;
					cboFontSize.SelectedIndex = -1;
				}
				// Setup the alignment buttons
				AlignRight.Pushed = AlignMiddle.Pushed = AlignLeft.Pushed = false;
				if(richTextBox.SelectionAlignment == HorizontalAlignment.Left)
					AlignLeft.Pushed = true;
				else if(richTextBox.SelectionAlignment == HorizontalAlignment.Center)
					AlignMiddle.Pushed = true;
				else if(richTextBox.SelectionAlignment == HorizontalAlignment.Right)
					AlignRight.Pushed = true;
				// HorizontalAlignment has only Left, Center and Right, so one button is always
				// pushed here, and its toolbar index (5, 6 or 7) becomes the current alignment.
				_currentAlignment = toolBarFontAndActions.Buttons.IndexOf(AlignRight.Pushed ? AlignRight : (AlignMiddle.Pushed ? AlignMiddle : AlignLeft));
				//
				SetupFontStyleButtons();
				pictBackColor.BackColor = richTextBox.BackColor;
				// The back swatch shows the colour of the whole box, and the fore swatch shows the
				// colour of the selection.
				pictForeColor.BackColor = richTextBox.SelectionColor;
				//
				cboFontSize.SelectedValueChanged += new System.EventHandler(this.FontInfo_Changed);
				cboFonts.SelectedIndexChanged += new System.EventHandler(this.FontInfo_Changed);
				//
				richTextBox.Focus();
			}
			catch(Exception ep)
			{
				MessageBox.Show(ep.Message, "Rich Text Error");
			}
		}
		//
		//
		private void FontInfo_Changed(Object sender, System.EventArgs e)
		{
			try
			{
				// Earlier error marks are cleared on every change, so a mark stays only while its
				// cause does.
				errIcon.SetError (cboFontSize, "");
				errIcon.SetError (cboStyles, "");
				//
				if (cboFonts.Text.ToString().Length == 0)
				    return;
				if (cboFontSize.Text.ToString().Length == 0)
				    return;
				    
				// Stored in the shared static, so the typed font also becomes the default for
				// later instances.
				_defaultFontName = cboFonts.Text.ToString();
				SetupFontStyleButtons();
				//
				try 
				{
				    // Parsed with the current culture; for example, "10.5" in an English locale
				    // gives 10.5f.
				    _defaultFontSize = (float) double.Parse(cboFontSize.Text);
				}
				catch (FormatException) 
				{
				    errIcon.SetIconAlignment(cboFontSize, ErrorIconAlignment.MiddleRight);
				    errIcon.SetError (cboFontSize, "Must be a number");
				    return;
				}
				catch (Exception) 
				{
				    errIcon.SetIconAlignment(cboFontSize, ErrorIconAlignment.MiddleRight);
				    errIcon.SetError (cboFontSize, "Must be a number");
				    return;
				}
				//
				richTextBox.SelectionFont = CreateStyledFont(_defaultFontName,
				    _defaultFontSize);
				// A manual font change no longer matches any style, so the style combo is set back
				// to "NONE".
				cboStyles.SelectedIndex = 0;
				//
				richTextBox.Focus();
			}
			catch(Exception ep)
			{
				MessageBox.Show(ep.Message, "Rich Text Error");
			}
		} // End of FontInfo_Changed method
		//
		//
		private void cboStyles_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				// remove event handlers - these set the styles cbo selected item to null
				cboFontSize.SelectedValueChanged -= new System.EventHandler(this.FontInfo_Changed);
				cboFonts.SelectedIndexChanged -= new System.EventHandler(this.FontInfo_Changed);
				
				errIcon.SetError (cboFontSize, "");
				errIcon.SetError (cboStyles, "");
                
				string currentSelection = (string)cboStyles.SelectedItem;
				if (currentSelection == "NONE")
				    return;
				    
				// The list holds Font, BackColor and ForeColor at positions 0, 1 and 2, as
				// cboStylesLoading built it.
				ArrayList styleValuesList = (ArrayList)StyleInfo[currentSelection] ;
				Font f = (Font) styleValuesList[0];
				// The style's font is checked against the installed families that were loaded into
				// cboFonts.
				if (!cboFonts.Items.Contains(f.Name))
				{
				    errIcon.SetIconAlignment(cboStyles, ErrorIconAlignment.TopLeft);
				    errIcon.SetError (cboStyles, "Unable to locate Font '"+f.Name+"' for style '"+currentSelection+"' on this system");
				    return;
				}
				
				_defaultFontSize = f.Size;
				cboFontSize.Text = _defaultFontSize.ToString();
				cboFonts.Text = _defaultFontName = f.Name;
				// With no selection, the style applies to the whole box; otherwise it applies only
				// to the selected text.
				if(richTextBox.SelectionType == RichTextBoxSelectionTypes.Empty)
					richTextBox.Font = new Font(_defaultFontName, _defaultFontSize);
				else
					richTextBox.SelectionFont = new Font(_defaultFontName, _defaultFontSize);
				//
				SetupFontStyleButtons();
				// The style's colours update both the text box and the swatches, the back colour
				// for the whole box and the fore colour for the selection.
				richTextBox.BackColor = pictBackColor.BackColor = (Color) styleValuesList[1];
				richTextBox.SelectionColor = pictForeColor.BackColor = (Color) styleValuesList[2];
				//
				cboFontSize.SelectedValueChanged += new System.EventHandler(this.FontInfo_Changed);
				cboFonts.SelectedIndexChanged += new System.EventHandler(this.FontInfo_Changed);
				//
				richTextBox.Focus();
			}
			catch(Exception ep)
			{
				MessageBox.Show(ep.Message, "Rich Text Error");
			}
		}  // End of cboStyles_SelectedIndexChanged
		//
		//
		private void cboFontSize_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Enter in the size combo only moves focus; the size itself is applied when the
			// combo's Leave event runs FontInfo_Changed.
			if(e.KeyData == Keys.Enter)
				richTextBox.Focus();
		}
		//
		//
		private void SetupFontStyleButtons()
		{
			if(_defaultFontName.Length == 0)
				return;
            
			// This is created before the try block, so a name that is not installed throws to the
			// caller; every caller has its own catch.
			FontFamily ff = new FontFamily(_defaultFontName);
			try
			{
				// The list collects the int 1 as a marker for Regular, plus each style button that
				// the family supports.
				ArrayList list = new ArrayList(5);
				Bold.Enabled = Italic.Enabled = Underline.Enabled = Strikeout.Enabled = false;
				if(ff.IsStyleAvailable(FontStyle.Regular))
					list.Add(1);
				if(ff.IsStyleAvailable(FontStyle.Bold))
				{
					Bold.Enabled = true;
					list.Add(Bold);
				}
				if(ff.IsStyleAvailable(FontStyle.Italic))
				{
					Italic.Enabled = true;
					list.Add(Italic);
				}
				if(ff.IsStyleAvailable(FontStyle.Underline))
				{
					Underline.Enabled = true;
					list.Add(Underline);
				}
				if(ff.IsStyleAvailable(FontStyle.Strikeout))
				{
					Strikeout.Enabled = true;
					list.Add(Strikeout);
				}
				// A family with no Regular face and exactly one style, for example Bold only, ends
				// with list = [Bold], and that single button is disabled too.
				if(list.Count == 1 && list[0] is ToolBarButton)
					((ToolBarButton)list[0]).Enabled = false;
			}
			catch(Exception ep)
			{
				MessageBox.Show(ep.Message, "Rich Text Error");
			}
			finally
			{
			    if (null != ff)
					ff.Dispose();
			}
		} // End of the SetupFontStyleButtons
		//
		//
		private void BtnOk_Click(object sender, System.EventArgs e)
		{
            DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
		//
		//
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
			Close();
		}
		//
		//
		private void SetUpDefaultRTF()
		{
			// A minimal document with Arial in the font table, black as colour 1, and \fs24, which
			// is 24 half-points, or 12 pt, followed by a trailing null character.
			this.richTextBox.Rtf = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1033{\\fonttbl{\\f0\\fnil\\fcharset0 Arial;}}\r\n{\\colortbl ;\\red0\\green0\\blue0;}\r\n\\viewkind4\\uc1\\pard\\cf1\\fs24\\par\r\n}\r\n" + '\0';
		}
		//
		//
		private bool VerifyCharMap()
		{
			// True only when the file exists at the fixed path; the Load handler uses the result
			// to enable or disable the CharMap button.
			FileInfo f = new FileInfo(charMapProcessFileName);
			return f.Exists;
		}
		//
		
		private void RichTextEditorControl_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{	
			// make sure to close the charmap when this form is closing
			foreach(Process proc in Process.GetProcesses())
			{
				// Any charmap process counts, including ones not started by this form, and only
				// the first match is killed.
				if(proc.ProcessName.Equals(charMapProcessName))
				{
					proc.Kill();
					proc.Dispose();
					break;
				}
			}
		} // End of RichTextEditorControl_Closing
		//
	}
}
