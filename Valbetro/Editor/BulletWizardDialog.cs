/*
 * Runs a four-page wizard that collects bullet text, a font and a bullet image, and exposes them
 * through read-only properties once Finish closes the dialog with OK. The font defaults to the
 * presentation's first style when the look-and-feel page is entered. A picked image is copied into
 * the presentation's "HDMedia" folder unless it already lives there, then shown through a private
 * bitmap copy. Each page entry recomputes whether Finish is allowed from the current font and
 * image. The finish handler splits the text into lines and keeps the dialog open without an image.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using Valbetro.Model;
using System.Windows.Forms;
using Crownwood.Magic.Controls;
using Crownwood.Magic.Forms;

namespace Valbetro.Editor
{
	public class BulletWizardDialog : WizardDialog
	{
		private System.Windows.Forms.TextBox BulletTextBox;
		private Crownwood.Magic.Controls.WizardPage WelcomeWizardPage;
		private Crownwood.Magic.Controls.WizardPage BulletTextWizardPage;
		private Crownwood.Magic.Controls.WizardPage LookAndFeelWizardPage;
		private System.Windows.Forms.Label CurrentFontLabel;
		private System.Windows.Forms.Label CurrentBulletLabel;
		private System.Windows.Forms.Button ChangeBulletButton;
		private System.Windows.Forms.Label FontPreviewLabel;
		private System.Windows.Forms.Button ChangeFontButton;
		private System.Windows.Forms.PictureBox BulletImagePictureBox;
		private Crownwood.Magic.Controls.WizardPage FinishedWizardPage;
		private System.Windows.Forms.Label FinishedLabel;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The false argument turns off the user's regional overrides, so formatting with this
		/// culture stays fixed.
		/// </summary>
		protected static CultureInfo UsaCultureInfo = new CultureInfo( "en-US" , false );

		/// <summary>
		/// Stays null until the look-and-feel page is entered or a font is picked in the font
		/// dialog.
		/// </summary>
		private Font mSelectedFont = null;
		public Font SelectedFont { get { return mSelectedFont; } }

		/// <summary>
		/// Replaced, not appended to, on every Finish click, so it holds only the last split of the
		/// text box.
		/// </summary>
		private ArrayList mTextLines = new ArrayList();
		public ArrayList TextLines { get { return mTextLines; } }

		/// <summary>
		/// Points at the copy inside the media folder, or at the original file when it was already
		/// there.
		/// </summary>
		private FileInfo mSelectedBulletImage = null;
		public FileInfo SelectedBulletImage { get { return mSelectedBulletImage; } }


		public BulletWizardDialog()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(BulletWizardDialog));
			this.WelcomeWizardPage = new Crownwood.Magic.Controls.WizardPage();
			this.BulletTextWizardPage = new Crownwood.Magic.Controls.WizardPage();
			this.BulletTextBox = new System.Windows.Forms.TextBox();
			this.LookAndFeelWizardPage = new Crownwood.Magic.Controls.WizardPage();
			this.CurrentFontLabel = new System.Windows.Forms.Label();
			this.BulletImagePictureBox = new System.Windows.Forms.PictureBox();
			this.ChangeBulletButton = new System.Windows.Forms.Button();
			this.FontPreviewLabel = new System.Windows.Forms.Label();
			this.CurrentBulletLabel = new System.Windows.Forms.Label();
			this.ChangeFontButton = new System.Windows.Forms.Button();
			this.FinishedWizardPage = new Crownwood.Magic.Controls.WizardPage();
			this.FinishedLabel = new System.Windows.Forms.Label();
			this.BulletTextWizardPage.SuspendLayout();
			this.LookAndFeelWizardPage.SuspendLayout();
			this.FinishedWizardPage.SuspendLayout();
			this.SuspendLayout();
			this.wizardControl.Name = "wizardControl";
			this.wizardControl.Controls.AddRange(new System.Windows.Forms.Control[] {this.WelcomeWizardPage, this.BulletTextWizardPage, this.LookAndFeelWizardPage, this.FinishedWizardPage});
            this.wizardControl.Load += new System.EventHandler(this.wizardControl_Load);
			this.wizardControl.FinishClick += new System.EventHandler(this.wizardControl_FinishClick);
			this.wizardControl.WizardPageEnter += new Crownwood.Magic.Controls.WizardControl.WizardPageHandler(this.wizardControl_WizardPageEnter);
			// 
			// WelcomeWizardPage
			// 
			this.WelcomeWizardPage.CaptionTitle = "(Page Title)";
			this.WelcomeWizardPage.FullPage = false;
			this.WelcomeWizardPage.Location = new System.Drawing.Point(0, 0);
			this.WelcomeWizardPage.Name = "WelcomeWizardPage";
			this.WelcomeWizardPage.Selected = false;
			this.WelcomeWizardPage.Size = new System.Drawing.Size(416, 156);
			this.WelcomeWizardPage.SubTitle = "(Page Description not defined)";
			this.WelcomeWizardPage.TabIndex = 3;
			// 
			// BulletTextWizardPage
			// 
			this.BulletTextWizardPage.CaptionTitle = "(Page Title)";
			this.BulletTextWizardPage.Controls.AddRange(new System.Windows.Forms.Control[] {this.BulletTextBox});
			this.BulletTextWizardPage.FullPage = false;
			this.BulletTextWizardPage.Location = new System.Drawing.Point(0, 0);
			this.BulletTextWizardPage.Name = "BulletTextWizardPage";
			this.BulletTextWizardPage.Selected = false;
			this.BulletTextWizardPage.Size = new System.Drawing.Size(416, 156);
			this.BulletTextWizardPage.SubTitle = "(Page Description not defined)";
			this.BulletTextWizardPage.TabIndex = 4;
			// 
			// BulletTextBox
			// 
			this.BulletTextBox.AcceptsReturn = true;
			this.BulletTextBox.Location = new System.Drawing.Point(16, 12);
			this.BulletTextBox.Multiline = true;
			this.BulletTextBox.Name = "BulletTextBox";
			this.BulletTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.BulletTextBox.Size = new System.Drawing.Size(388, 124);
			this.BulletTextBox.TabIndex = 0;
			this.BulletTextBox.Text = "";
			// 
			// LookAndFeelWizardPage
			// 
			this.LookAndFeelWizardPage.CaptionTitle = "(Page Title)";
			this.LookAndFeelWizardPage.Controls.AddRange(new System.Windows.Forms.Control[] {this.CurrentFontLabel, this.BulletImagePictureBox, this.ChangeBulletButton, this.FontPreviewLabel, this.CurrentBulletLabel, this.ChangeFontButton});
			this.LookAndFeelWizardPage.FullPage = false;
			this.LookAndFeelWizardPage.Location = new System.Drawing.Point(0, 0);
			this.LookAndFeelWizardPage.Name = "LookAndFeelWizardPage";
			this.LookAndFeelWizardPage.Selected = false;
			this.LookAndFeelWizardPage.Size = new System.Drawing.Size(416, 156);
			this.LookAndFeelWizardPage.SubTitle = "(Page Description not defined)";
			this.LookAndFeelWizardPage.TabIndex = 5;
			this.LookAndFeelWizardPage.Enter += new System.EventHandler(this.LookAndFeelWizardPage_Enter);
			// 
			// CurrentFontLabel
			// 
			this.CurrentFontLabel.AutoSize = true;
			this.CurrentFontLabel.Location = new System.Drawing.Point(16, 12);
			this.CurrentFontLabel.Name = "CurrentFontLabel";
			this.CurrentFontLabel.Size = new System.Drawing.Size(74, 16);
			this.CurrentFontLabel.TabIndex = 12;
			this.CurrentFontLabel.Text = "Current Font: ";
			// 
			// BulletImagePictureBox
			// 
			this.BulletImagePictureBox.Location = new System.Drawing.Point(100, 84);
			this.BulletImagePictureBox.Name = "BulletImagePictureBox";
			this.BulletImagePictureBox.Size = new System.Drawing.Size(156, 64);
			this.BulletImagePictureBox.TabIndex = 10;
			this.BulletImagePictureBox.TabStop = false;
			// 
			// ChangeBulletButton
			// 
			this.ChangeBulletButton.Location = new System.Drawing.Point(16, 100);
			this.ChangeBulletButton.Name = "ChangeBulletButton";
			this.ChangeBulletButton.Size = new System.Drawing.Size(76, 28);
			this.ChangeBulletButton.TabIndex = 8;
			this.ChangeBulletButton.Text = "Change";
			this.ChangeBulletButton.Click += new System.EventHandler(this.ChangeBulletButton_Click);
			// 
			// FontPreviewLabel
			// 
			this.FontPreviewLabel.Location = new System.Drawing.Point(96, 12);
			this.FontPreviewLabel.Name = "FontPreviewLabel";
			this.FontPreviewLabel.Size = new System.Drawing.Size(304, 76);
			this.FontPreviewLabel.TabIndex = 5;
			// 
			// CurrentBulletLabel
			// 
			this.CurrentBulletLabel.AutoSize = true;
			this.CurrentBulletLabel.Location = new System.Drawing.Point(16, 84);
			this.CurrentBulletLabel.Name = "CurrentBulletLabel";
			this.CurrentBulletLabel.Size = new System.Drawing.Size(80, 16);
			this.CurrentBulletLabel.TabIndex = 12;
			this.CurrentBulletLabel.Text = "Current Bullet: ";
			// 
			// ChangeFontButton
			// 
			this.ChangeFontButton.Location = new System.Drawing.Point(16, 32);
			this.ChangeFontButton.Name = "ChangeFontButton";
			this.ChangeFontButton.Size = new System.Drawing.Size(76, 28);
			this.ChangeFontButton.TabIndex = 8;
			this.ChangeFontButton.Text = "Change";
			this.ChangeFontButton.Click += new System.EventHandler(this.ChangeFontButton_Click);
			// 
			// FinishedWizardPage
			// 
			this.FinishedWizardPage.CaptionTitle = "(Page Title)";
			this.FinishedWizardPage.Controls.AddRange(new System.Windows.Forms.Control[] {this.FinishedLabel});
			this.FinishedWizardPage.FullPage = false;
			this.FinishedWizardPage.Location = new System.Drawing.Point(0, 0);
			this.FinishedWizardPage.Name = "FinishedWizardPage";
			this.FinishedWizardPage.Selected = false;
			this.FinishedWizardPage.Size = new System.Drawing.Size(416, 156);
			this.FinishedWizardPage.SubTitle = "(Page Description not defined)";
			this.FinishedWizardPage.TabIndex = 6;
			// 
			// FinishedLabel
			// 
			this.FinishedLabel.Location = new System.Drawing.Point(48, 32);
			this.FinishedLabel.Name = "FinishedLabel";
			this.FinishedLabel.Size = new System.Drawing.Size(268, 96);
			this.FinishedLabel.TabIndex = 3;
			this.FinishedLabel.Text = "Click the Finish Button to insert your bullets and close this dialog box , or go " +
				"back and make any changes if you would like.";
			// 
			// BulletWizardDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(416, 285);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BulletWizardDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Insert Bullet Wizard";
			this.BulletTextWizardPage.ResumeLayout(false);
			this.LookAndFeelWizardPage.ResumeLayout(false);
			this.FinishedWizardPage.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Finish availability is only recomputed here, so picking an image on the look-and-feel
		/// page enables Finish only after another page is entered.
		/// </summary>
		private void wizardControl_WizardPageEnter(Crownwood.Magic.Controls.WizardPage wp, Crownwood.Magic.Controls.WizardControl wc)
		{
			wizardControl.Title = wp.Title;
			// Finish is offered only once both a font and a bullet image exist; the font is set
			// when the look-and-feel page is first entered.
			if( mSelectedFont == null || mSelectedBulletImage == null )
			{
				wizardControl.EnableFinishButton = Crownwood.Magic.Controls.WizardControl.Status.No;
			}
			else
			{
				wizardControl.EnableFinishButton = Crownwood.Magic.Controls.WizardControl.Status.Yes;
			}
		}

		private void wizardControl_Load(object sender, EventArgs e)
		{
			
		}

		private void LookAndFeelWizardPage_Enter(object sender, EventArgs e)
		{
			UpdateFontPreview();
		}

		/// <summary>
		/// For example, a 12-point bold font named Arial shows as "Arial" on one line and "12pt.
		/// Bold" on the next.
		/// </summary>
		private void UpdateFontPreview()
		{
			// Falls back to the presentation's first style, so the presentation must have at least
			// one style.
			if( mSelectedFont == null )
			{
				mSelectedFont = _getDefaultFont();
			}
			FontPreviewLabel.Text = mSelectedFont.Name + "\n" +
				mSelectedFont.SizeInPoints + "pt. " + mSelectedFont.Style.ToString();
			// The preview gets its own clone so it never shares the selected font instance.
			FontPreviewLabel.Font = (Font) mSelectedFont.Clone();
		}

		/// <summary>
		/// The as-cast yields null for a non-Style entry, and reading its Font then throws.
		/// </summary>
		private Font _getDefaultFont()
		{
			return (Valbetro.Model.ContextHandler.Instance.ActiveContext.Presentation.Styles[0] as Valbetro.Model.Style).Font;
		}

		private void ChangeFontButton_Click(object sender, EventArgs e)
		{
			FontDialog fd = new FontDialog();
			fd.Font = mSelectedFont;
			DialogResult dr = fd.ShowDialog( this );
			if( dr == DialogResult.OK )
			{
				// Cloned before the font dialog is disposed.
				mSelectedFont = (Font) fd.Font.Clone();
				UpdateFontPreview();
			}
			// Reached after both OK and Cancel, so the dialog is released either way.
			fd.Dispose();
		}

		private void ChangeBulletButton_Click(object sender, EventArgs e)
		{
			string imagesMediaPath = null;

			Presentation presentation = Valbetro.Model.ContextHandler.Instance.ActiveContext.Presentation;
			// Names are compared exactly, including case, and the first matching entry wins
			// because of the break.
			foreach( MediaPath mediaPath in presentation.MediaPaths )
			{
				if( mediaPath.Name.Equals( "HDMedia" ) )
				{
					imagesMediaPath = Path.Combine( presentation.AppPath , mediaPath.Path );
					// A trailing separator is added so it matches the form of the image folder
					// built below.
					if( !imagesMediaPath.EndsWith( Path.DirectorySeparatorChar.ToString() ) )
					{
						imagesMediaPath += Path.DirectorySeparatorChar;
					}
					break;
				}
			}
			if( imagesMediaPath == null )
			{
				// Without this media entry there is nowhere to copy bullet images, so the button
				// cannot proceed.
				throw new ApplicationException( "Cannot find the default media path \"HDMedia\"" );
			}

			OpenFileDialog ofd = new OpenFileDialog();
			// The filter format takes description and pattern pairs, so the extension array must
			// alternate the two and hold an even count.
			ofd.Filter = string.Join( "|" , Asset.ImageFileExtensions );
			// The filter index is one-based and counts filter pairs, not entries of the joined
			// extension list.
			ofd.FilterIndex = 4;
			DialogResult dr = ofd.ShowDialog( this );
			if( dr == DialogResult.OK )
			{
				FileInfo imageFile = new FileInfo( ofd.FileName );
				string imageFilesDir = imageFile.Directory.FullName;
				if( !imageFilesDir.EndsWith(Path.DirectorySeparatorChar.ToString()) )
				{
					imageFilesDir += Path.DirectorySeparatorChar;
				}
				// Both paths end in a separator, so a file already inside the media folder is not
				// copied.
				if( !imageFilesDir.Equals( imagesMediaPath ) )
				{
					// For example, a media folder "Media\" and a picked file "dot.png" give
					// "Media\dot.png".
					string newImagePath = Path.Combine( imagesMediaPath , imageFile.Name );
					if( File.Exists( newImagePath ) )
					{
						DialogResult overwriteDr = MessageBox.Show( this , newImagePath + " already exists, overwrite?" ,
							"File Exists" , MessageBoxButtons.OKCancel , MessageBoxIcon.Question , MessageBoxDefaultButton.Button2);
						if( overwriteDr != DialogResult.OK )
						{
							// The dialog is disposed here only; the other exits leave it to the
							// finalizer.
							ofd.Dispose();
							return;
						}
					}
					bool retry = true;
					// Repeats the copy until it succeeds or the user cancels from the error box.
					while( retry )
					{
						try
						{
							// Overwrite is true because the user either confirmed replacing an
							// existing file or none existed.
							imageFile.CopyTo( newImagePath , true );
							// The selection changes only after a successful copy; cancelling from
							// the error box keeps the previous image.
							mSelectedBulletImage = new FileInfo( newImagePath );
							UpdateBulletImage();
							retry = false;
						}
						catch( Exception ex )
						{
							DialogResult retryDr = MessageBox.Show( this , ex.Message , "Error" ,
								MessageBoxButtons.RetryCancel , MessageBoxIcon.Error , MessageBoxDefaultButton.Button2);
							if( retryDr == DialogResult.Retry )
							{
								retry = true;
							}
							else
							{
								retry = false;
							}
						}
					}
				}
				else
				{
					mSelectedBulletImage = imageFile;
					UpdateBulletImage();
				}
			}
		}

		/// <summary>
		/// The old image is taken first so it can be disposed once the picture box no longer refers
		/// to it.
		/// </summary>
		private void UpdateBulletImage()
		{
			Image oldImage = BulletImagePictureBox.Image;
			using( Image loadedImage = Image.FromFile( mSelectedBulletImage.FullName ) )
			{
				// Copying into a new Bitmap lets the loaded image be disposed at once, which
				// releases the lock that Image.FromFile holds on the file.
				BulletImagePictureBox.Image = new Bitmap( loadedImage );
			}
			if( oldImage != null )
			{
				oldImage.Dispose();
			}

		}

		private void wizardControl_FinishClick(object sender, EventArgs e)
		{
			// Each line of the box becomes one bullet; an empty box still gives one empty line.
			mTextLines = new ArrayList( BulletTextBox.Text.Replace( "\r\n" , "\n" ).Split( '\n' ) );
			if( mSelectedBulletImage == null )
			{
				MessageBox.Show( this , "You must choose a bullet image." , "Bullet Wizard" ,
					MessageBoxButtons.OK , MessageBoxIcon.Error );
				return;
			}
			// Setting DialogResult closes the modal dialog; the early return above keeps it open
			// without an image.
			DialogResult = DialogResult.OK;
		}
	}
}
