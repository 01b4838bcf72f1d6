/*
 * Hosts a RichTextBox under a toolbar panel with font name and size lists, bold, italic and
 * underline toggles, alignment toggles, and foreground and background color buttons. Formatting
 * state lives in the buttons' Pushed flags and the combo selections. SelectionChanged copies the
 * selection's formatting into them, and each toolbar or combo handler reads them back through
 * CreateStyledFont to restyle the selection. CheckFormatButtonState adjusts the toggles when a
 * font family lacks the requested style. The lists are filled on Load, so before that the
 * selection sync finds no items to match.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Text;
using System.Windows.Forms;

namespace Veldetix.Util.Windows.Forms
{
	public class RichTextControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Applied on Load only when the box holds no text; the two-argument constructor can
		/// replace it.
		/// </summary>
		private string _defaultFontName = "Arial";
		private float _defaultFontSize = 12F;

		protected System.Windows.Forms.RichTextBox richTextBox;
		private System.Windows.Forms.ImageList imageList;
		private Veldetix.Util.Windows.Forms.ColorButton foreColorButton;
		private Veldetix.Util.Windows.Forms.ColorButton backColorButton;
		protected System.Windows.Forms.Panel pnlToolbar;
		private System.Windows.Forms.ComboBox fontnameComboBox;
		private System.Windows.Forms.ComboBox fontsizeComboBox;
		private System.Windows.Forms.ToolBar toolBar;
		private System.Windows.Forms.ToolBarButton fontboldButton;
		private System.Windows.Forms.ToolBarButton fontitalicButton;
		private System.Windows.Forms.ToolBarButton fontunderlineButton;
		private System.Windows.Forms.ToolBarButton separator1;
		private System.Windows.Forms.ToolBarButton alignleftButton;
		private System.Windows.Forms.ToolBarButton aligncenterButton;
		private System.Windows.Forms.ToolBarButton alignrightButton;
		private System.ComponentModel.IContainer components;

		public RichTextControl()
		{
			InitializeComponent();
			// Seeds the background swatch from the text box, because the designer leaves it Empty.
			backColorButton.CenterColor = richTextBox.BackColor;
		}

		public RichTextControl(string rtf) : this()
		{
			// Runs after the default constructor, so the text box already exists when the RTF is
			// assigned.
			this.richTextBox.Rtf = rtf;
		}

		public RichTextControl(string defaultFontName, float defaultFontSize) : this()
		{
			// These values are only stored here; they take effect when RichTextControl_Load runs.
			_defaultFontName = defaultFontName;
			_defaultFontSize = defaultFontSize;

		}

		public string Rtf
		{
			get
			{
				return this.richTextBox.Rtf;
			}
			set
			{
				this.richTextBox.Rtf = value;
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(RichTextControl));
			this.richTextBox = new System.Windows.Forms.RichTextBox();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.pnlToolbar = new System.Windows.Forms.Panel();
			this.backColorButton = new Veldetix.Util.Windows.Forms.ColorButton();
			this.foreColorButton = new Veldetix.Util.Windows.Forms.ColorButton();
			this.toolBar = new System.Windows.Forms.ToolBar();
			this.fontboldButton = new System.Windows.Forms.ToolBarButton();
			this.fontitalicButton = new System.Windows.Forms.ToolBarButton();
			this.fontunderlineButton = new System.Windows.Forms.ToolBarButton();
			this.separator1 = new System.Windows.Forms.ToolBarButton();
			this.alignleftButton = new System.Windows.Forms.ToolBarButton();
			this.aligncenterButton = new System.Windows.Forms.ToolBarButton();
			this.alignrightButton = new System.Windows.Forms.ToolBarButton();
			this.fontsizeComboBox = new System.Windows.Forms.ComboBox();
			this.fontnameComboBox = new System.Windows.Forms.ComboBox();
			this.pnlToolbar.SuspendLayout();
			this.SuspendLayout();
			// 
			// richTextBox
			// 
			this.richTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.richTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.richTextBox.HideSelection = false;
			this.richTextBox.Location = new System.Drawing.Point(0, 80);
			this.richTextBox.Name = "richTextBox";
			this.richTextBox.Size = new System.Drawing.Size(552, 344);
			this.richTextBox.TabIndex = 0;
			this.richTextBox.Text = "";
			this.richTextBox.SelectionChanged += new System.EventHandler(this.richTextBox_SelectionChanged);
			this.richTextBox.BackColorChanged += new EventHandler(richTextBox_BackColorChanged);
			// 
			// imageList
			// 
			this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Fuchsia;
			// 
			// pnlToolbar
			// 
			this.pnlToolbar.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.backColorButton,
																					 this.foreColorButton,
																					 this.toolBar,
																					 this.fontsizeComboBox,
																					 this.fontnameComboBox});
			this.pnlToolbar.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlToolbar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.pnlToolbar.Name = "pnlToolbar";
			this.pnlToolbar.Size = new System.Drawing.Size(552, 80);
			this.pnlToolbar.TabIndex = 1;
			// 
			// backColorButton
			// 
			this.backColorButton.CenterColor = System.Drawing.Color.Empty;
			this.backColorButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.backColorButton.Location = new System.Drawing.Point(200, 40);
			this.backColorButton.Name = "backColorButton";
			this.backColorButton.Size = new System.Drawing.Size(40, 24);
			this.backColorButton.TabIndex = 12;
			this.backColorButton.Click += new EventHandler(backColorButton_Click);
			// 
			// foreColorButton
			// 
			this.foreColorButton.CenterColor = System.Drawing.Color.Empty;
			this.foreColorButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.foreColorButton.Location = new System.Drawing.Point(160, 40);
			this.foreColorButton.Name = "foreColorButton";
			this.foreColorButton.Size = new System.Drawing.Size(40, 24);
			this.foreColorButton.TabIndex = 3;
			this.foreColorButton.TextAlign = System.Drawing.ContentAlignment.BottomRight;
			this.foreColorButton.Click += new EventHandler(foreColorButton_Click);
			// 
			// toolBar
			// 
			this.toolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.fontboldButton,
																						this.fontitalicButton,
																						this.fontunderlineButton,
																						this.separator1,
																						this.alignleftButton,
																						this.aligncenterButton,
																						this.alignrightButton});
			this.toolBar.ButtonSize = new System.Drawing.Size(16, 16);
			this.toolBar.Divider = false;
			this.toolBar.Dock = System.Windows.Forms.DockStyle.None;
			this.toolBar.DropDownArrows = true;
			this.toolBar.ImageList = this.imageList;
			this.toolBar.Location = new System.Drawing.Point(0, 40);
			this.toolBar.Name = "toolBar";
			this.toolBar.ShowToolTips = true;
			this.toolBar.Size = new System.Drawing.Size(152, 23);
			this.toolBar.TabIndex = 10;
			this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
			// 
			// fontboldButton
			// 
			this.fontboldButton.ImageIndex = 0;
			this.fontboldButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.fontboldButton.ToolTipText = "Bold";
			// 
			// fontitalicButton
			// 
			this.fontitalicButton.ImageIndex = 3;
			this.fontitalicButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.fontitalicButton.ToolTipText = "Italic";
			// 
			// fontunderlineButton
			// 
			this.fontunderlineButton.ImageIndex = 6;
			this.fontunderlineButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.fontunderlineButton.ToolTipText = "Underline";
			// 
			// separator1
			// 
			this.separator1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// alignleftButton
			// 
			this.alignleftButton.ImageIndex = 9;
			this.alignleftButton.Pushed = true;
			this.alignleftButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.alignleftButton.ToolTipText = "Align Left";
			// 
			// aligncenterButton
			// 
			this.aligncenterButton.ImageIndex = 12;
			this.aligncenterButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.aligncenterButton.ToolTipText = "Align Center";
			// 
			// alignrightButton
			// 
			this.alignrightButton.ImageIndex = 15;
			this.alignrightButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.alignrightButton.ToolTipText = "Align Right";
			// 
			// fontsizeComboBox
			// 
			this.fontsizeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.fontsizeComboBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.fontsizeComboBox.Location = new System.Drawing.Point(160, 8);
			this.fontsizeComboBox.Name = "fontsizeComboBox";
			this.fontsizeComboBox.Size = new System.Drawing.Size(64, 21);
			this.fontsizeComboBox.TabIndex = 2;
			this.fontsizeComboBox.SelectedValueChanged += new System.EventHandler(this.fontsizeComboBox_SelectedValueChanged);
			// 
			// fontnameComboBox
			// 
			this.fontnameComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.fontnameComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.fontnameComboBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.fontnameComboBox.Location = new System.Drawing.Point(0, 8);
			this.fontnameComboBox.Name = "fontnameComboBox";
			this.fontnameComboBox.Size = new System.Drawing.Size(144, 21);
			this.fontnameComboBox.TabIndex = 1;
			this.fontnameComboBox.SelectedValueChanged += new System.EventHandler(this.fontnameComboBox_SelectedValueChanged);
			this.fontnameComboBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.fontnameComboBox_DrawItem);
			// 
			// RichTextControl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.richTextBox,
																		  this.pnlToolbar});
			this.Name = "RichTextControl";
			this.Size = new System.Drawing.Size(552, 424);
			this.Load += new System.EventHandler(this.RichTextControl_Load);
			this.pnlToolbar.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void toolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{			
			// Indices 4 to 6 are the alignment buttons, after bold, italic, underline and the
			// separator. Pushing one releases the other two, so they act as a single choice.
			int i = toolBar.Buttons.IndexOf(e.Button);
			if ((i >=4) && (i<= 6))
				for (int j = 4; j < 7; j++)
				{
					if (j != i)
						toolBar.Buttons[j].Pushed = false;
				}

			// SelectionFont is null when the selection mixes fonts, and then only alignment is
			// applied.
			if (richTextBox.SelectionFont != null)
			{
				// Must run before the font is built, since it may change the toggles that
				// CreateStyledFont reads.
				CheckFormatButtonState(richTextBox.SelectionFont.FontFamily);

				// Keeps the selection's name and size and replaces only the style.
				richTextBox.SelectionFont = CreateStyledFont(richTextBox.SelectionFont.Name,richTextBox.SelectionFont.Size);
			}

			// If no alignment button is pushed, the selection's alignment is left as it was.
			if (alignleftButton.Pushed)
				richTextBox.SelectionAlignment = HorizontalAlignment.Left;

			if (aligncenterButton.Pushed)
 				richTextBox.SelectionAlignment = HorizontalAlignment.Center;

			if (alignrightButton.Pushed)
				richTextBox.SelectionAlignment = HorizontalAlignment.Right;

			richTextBox.Focus();
		}


		private void richTextBox_SelectionChanged(object sender, System.EventArgs e)
		{
			// Alignment and color are read even when there is no single selection font.
			bool isBold = false,
				isItalic = false,
				isUnderline = false,
				isAlignLeft = false,
				isAlignCenter = false,
				isAlignRight = false;

			if (richTextBox.SelectionFont != null)
			{
				if (richTextBox.SelectionFont.Bold)
					isBold = true;

				if (richTextBox.SelectionFont.Italic)
					isItalic = true;

				if (richTextBox.SelectionFont.Underline)
					isUnderline = true;

				// The toggles are set before the combo boxes change, since their handlers restyle the selection.
				fontboldButton.Pushed = isBold;
				fontitalicButton.Pushed = isItalic;
				fontunderlineButton.Pushed = isUnderline;

				String fontName = richTextBox.SelectionFont.Name;
				// Sizes are matched as text, so 12 gives "12" and is found; a size such as 10.5
				// matches no entry, and the list keeps its previous value.
				String fontSize = richTextBox.SelectionFont.Size.ToString();

				// Names are compared exactly and case-sensitively against the entries added on
				// Load.
				foreach (String name in fontnameComboBox.Items)
				{
					if (name.Equals(fontName))
					{
						fontnameComboBox.SelectedItem = fontName;
						break;
					}
				}

				foreach (String size in fontsizeComboBox.Items)
				{
					if (size.Equals(fontSize))
					{
						fontsizeComboBox.SelectedItem = fontSize;
						break;
					}
				}

			}
			else
			{
				// With mixed fonts both lists show nothing, and the toggles are released by the
				// assignments below.
				fontnameComboBox.SelectedIndex = -1;
				fontsizeComboBox.SelectedIndex = -1;
			}

			if (richTextBox.SelectionAlignment == HorizontalAlignment.Left)
				isAlignLeft = true;

			if (richTextBox.SelectionAlignment == HorizontalAlignment.Center)
				isAlignCenter = true;

			if (richTextBox.SelectionAlignment == HorizontalAlignment.Right)
				isAlignRight = true;


			// These assignments also cover the mixed-font branch, where all three style flags stay
			// false.
			fontboldButton.Pushed = isBold;
			fontitalicButton.Pushed = isItalic;
			fontunderlineButton.Pushed = isUnderline;
			alignleftButton.Pushed = isAlignLeft;
			aligncenterButton.Pushed = isAlignCenter;
			alignrightButton.Pushed = isAlignRight;
			// The swatch takes the selection color and is then repainted.
			this.foreColorButton.CenterColor = richTextBox.SelectionColor;
			this.foreColorButton.Invalidate();
		}

		private void RichTextControl_Load(object sender, System.EventArgs e)
		{
			// The current content is captured here and reassigned once the lists and default font
			// are set up.
			String saveRtf = this.Rtf;

			InstalledFontCollection fonts = new InstalledFontCollection();

			foreach(FontFamily ff in fonts.Families)
			{
				// Names use language 0, and the same strings are later passed to the FontFamily
				// and Font constructors.
				fontnameComboBox.Items.Add(ff.GetName(0));
			}

			// Sizes are stored as strings: the size handlers parse them with double.Parse, and
			// SelectionChanged compares them as text.
			int[] fontSizeList = new int[]{6, 7, 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72};

			foreach(int fontSize in fontSizeList)
			{
				fontsizeComboBox.Items.Add(fontSize.ToString());
			}

			//
			// Preset font name and size in 1st loading
			//
			richTextBox.SelectAll();

			// The default font is used only when the box is empty, for example a control created
			// without RTF.
			if( richTextBox.SelectedText.Length == 0 )
			{
				richTextBox.Font = CreateStyledFont(_defaultFontName, _defaultFontSize);
				
			}


			richTextBox.Focus();
			richTextBox.SelectionLength = 0;

			this.Rtf = saveRtf;
			
		}


			
		private void fontnameComboBox_SelectedValueChanged(object sender, System.EventArgs e)
		{
			// Nothing is restyled until both lists show a value, for example before any size has
			// been chosen.
			if (this.fontnameComboBox.Text != "" && this.fontsizeComboBox.Text != "")
			{
				String fontName = this.fontnameComboBox.Text.ToString();

				FontFamily family = new FontFamily( fontName );

				// The toggles are corrected for the new family before CreateStyledFont reads them.
				CheckFormatButtonState( family );

				// The list size is only a fallback; when the selection has one font its own size
				// is kept, so changing the name leaves the size alone.
				float fontSize = (float)double.Parse(this.fontsizeComboBox.SelectedItem.ToString());
				

				if( richTextBox.SelectionFont != null )
				{
					fontSize = richTextBox.SelectionFont.Size;
				}

				Font oStyledFont = CreateStyledFont(fontName, fontSize);

				richTextBox.SelectionFont = oStyledFont;
				
			}
			richTextBox.Focus();
		}

		private void fontsizeComboBox_SelectedValueChanged(object sender, System.EventArgs e)
		{
			// This mirrors the name handler: the selection's own font name takes precedence, and
			// only the size comes from the list.
			if (this.fontnameComboBox.Text != ""  && this.fontsizeComboBox.Text != "")
			{
				String fontName = this.fontnameComboBox.SelectedItem.ToString();

				if( richTextBox.SelectionFont != null )
				{
					fontName = richTextBox.SelectionFont.Name;
				}

				richTextBox.SelectionFont = CreateStyledFont( fontName,
					(float)double.Parse(this.fontsizeComboBox.Text));
			}
			richTextBox.Focus();
		}

		private void fontnameComboBox_DrawItem(object sender, DrawItemEventArgs e)
		{
			// Index -1 is requested when nothing is selected; returning leaves the box blank.
			if (e.Index == -1)
				return;

			FontStyle[] fontStyles = new FontStyle[] {FontStyle.Regular,FontStyle.Bold,FontStyle.Italic,FontStyle.Underline};

			string fontName = this.fontnameComboBox.Items[e.Index].ToString();
			FontFamily family = new FontFamily(fontName);

			// Each name is previewed in the first style its family supports, in the order Regular,
			// Bold, Italic, Underline, at ItemHeight minus 6 (9 when ItemHeight is 15). A family
			// that supports none of them is not drawn.
			foreach (FontStyle fontStyle in fontStyles)
			{
				if (family.IsStyleAvailable(fontStyle))
				{
					e.DrawBackground();
					e.DrawFocusRectangle();

					Font font = new Font(family,fontnameComboBox.ItemHeight-6, fontStyle);
					SolidBrush brush = new SolidBrush(Color.Black);
					e.Graphics.DrawString(fontName,font,brush,e.Bounds,StringFormat.GenericDefault);
					brush.Dispose();
					break;
				}
			}
		}

		private void CheckFormatButtonState( FontFamily family )
		{
			// The table maps every combination of the three styles to whether the family supports
			// it.
			Hashtable fontFormattingChecks = new Hashtable();
			fontFormattingChecks.Add("Regular", family.IsStyleAvailable(FontStyle.Regular));
			fontFormattingChecks.Add("Bold", family.IsStyleAvailable(FontStyle.Bold));
			fontFormattingChecks.Add("Italic", family.IsStyleAvailable(FontStyle.Italic));
			fontFormattingChecks.Add("Underline", family.IsStyleAvailable(FontStyle.Underline));
			fontFormattingChecks.Add("BoldItalic", family.IsStyleAvailable(FontStyle.Bold | FontStyle.Italic));
			fontFormattingChecks.Add("BoldUnderline", family.IsStyleAvailable(FontStyle.Bold | FontStyle.Underline));
			fontFormattingChecks.Add("ItalicUnderline", family.IsStyleAvailable(FontStyle.Italic | FontStyle.Underline));
			fontFormattingChecks.Add("BoldItalicUnderline", family.IsStyleAvailable(FontStyle.Bold | FontStyle.Italic | FontStyle.Underline));

			bool isToBeBold = fontboldButton.Pushed;
			bool isToBeItalic = fontitalicButton.Pushed;
			bool isToBeUnderline = fontunderlineButton.Pushed;

			// The key is built in the fixed order Bold, Italic, Underline, so bold plus underline
			// gives "BoldUnderline". With nothing pushed the key is "Regular".
			String keyToLookFor = (isToBeBold ? "Bold" : "");
			keyToLookFor = keyToLookFor + (isToBeItalic ? "Italic" : "");
			keyToLookFor = keyToLookFor + (isToBeUnderline ? "Underline" : "");

			if (keyToLookFor.Equals(""))
				keyToLookFor = "Regular";

			if ((bool)fontFormattingChecks[keyToLookFor])
				return;

			// The toggles are reset to the first supported entry the Hashtable yields, which need
			// not be insertion order. If no entry is supported, the toggles are left unchanged.
			foreach (DictionaryEntry pair in fontFormattingChecks)
			{
				if ((bool)pair.Value)
				{
					keyToLookFor = pair.Key.ToString();

					if (keyToLookFor.IndexOf("Bold") != -1)
						fontboldButton.Pushed = true;
					else
						fontboldButton.Pushed = false;

					if (keyToLookFor.IndexOf("Italic") != -1)
						fontitalicButton.Pushed = true;
					else
						fontitalicButton.Pushed = false;

					if (keyToLookFor.IndexOf("Underline") != -1)
						fontunderlineButton.Pushed = true;
					else
						fontunderlineButton.Pushed = false;

					break;
				}
			}
		}

		/// <summary>
		/// The three toggles are combined into one FontStyle, so bold and italic pushed gives Bold
		/// | Italic.
		/// </summary>
		private Font CreateStyledFont( String fontName, float fontSize )
		{
			FontStyle styledFontStyle = FontStyle.Regular;

			if( fontboldButton.Pushed )
				styledFontStyle |= FontStyle.Bold;

			if( fontitalicButton.Pushed )
				styledFontStyle |= FontStyle.Italic;

			if( fontunderlineButton.Pushed )
				styledFontStyle |= FontStyle.Underline;

			return new Font(fontName, fontSize, styledFontStyle);
		}

		/// <summary>
		/// The palette opens just below the button in screen coordinates. The starting color is the
		/// selection's, so cancelling reapplies it unchanged.
		/// </summary>
		private void foreColorButton_Click(object sender, System.EventArgs e)
		{
			Color color = richTextBox.SelectionColor;
			ColorButton button = (ColorButton)sender;
			Point p = new Point(button.Left, button.Bottom);
			p = PointToScreen(p);

			using (ColorPaletteDialog fPop = new ColorPaletteDialog(p.X, p.Y))
			{
				fPop.ShowDialog();
				if (fPop.DialogResult == DialogResult.OK)
                    color = fPop.Color;
				
				button.CenterColor = color;
				Invalidate();
			}
			richTextBox.SelectionColor = color;
			richTextBox.Focus();
		}

		private void backColorButton_Click(object sender, System.EventArgs e)
		{
			// Only the text box is changed here; richTextBox_BackColorChanged updates the swatch
			// when the color actually changes.
			Color color = richTextBox.BackColor;
			ColorButton button = (ColorButton)sender;
			Point p = new Point(button.Left, button.Bottom);
			p = PointToScreen(p);

			using (ColorPaletteDialog fPop = new ColorPaletteDialog(p.X,p.Y))
			{
			
				fPop.ShowDialog();
				if (fPop.DialogResult == DialogResult.OK)
                    color = fPop.Color;
			}
			richTextBox.BackColor = color;
			richTextBox.Focus();
		}

		private void richTextBox_BackColorChanged(object sender, EventArgs e)
		{
			// Keeps the swatch matched to BackColor, including changes made by code outside the
			// toolbar.
			this.backColorButton.CenterColor = this.richTextBox.BackColor;
			this.backColorButton.Invalidate();
		}

	}
}
