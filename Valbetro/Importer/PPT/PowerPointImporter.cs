/*
 * A tabbed WinForms wizard that imports a PowerPoint file into a Valbetro presentation, either a
 * new one or an existing .opf merged into. The Start tab collects the PowerPoint file, which is
 * opened through the Office interop Application held by the Context, and the target location. The
 * Slides and Options tabs collect background, image format, text box and naming choices. Each
 * choice is written into the shared Context, which GotoPageProgressButton_Click completes before
 * it creates or loads the presentation and runs DoImportCommand through the CommandManager. Logs
 * go to the Results list box and to a text file. After the form closes, the caller reads
 * RunEditor, PresentationToRunAtClose, OpenNewEditorWindow and RunWithOpenOpf to decide how to
 * open the editor.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using Valbetro.Model;
using Util.Command;
using Syncfusion.Windows.Forms;
using PowerPoint;
using Office;


namespace Valbetro.Importer.PPT
{
	/// <summary>
	/// Dialog to navigate 
	/// </summary>
	public sealed class PowerPointImporter : Form
	{
		private System.Windows.Forms.Button GotoPageOptionsButton;
		private System.Windows.Forms.Button GotoPageProgressButton;
		private System.Windows.Forms.CheckBox MasterBackgroundCheckBox;
		private System.Windows.Forms.CheckBox SaveEmptyTextBoxes;
		private System.Windows.Forms.CheckBox SaveTextBoxesCB;
		private System.Windows.Forms.CheckBox ShowSlidesCheckBox;
		private System.Windows.Forms.ColumnHeader DescriptionColumn;
		private System.Windows.Forms.ColumnHeader NameColumn;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private System.Windows.Forms.GroupBox BackgroundGroup;
		private System.Windows.Forms.ImageList thumbNailImageList;
		private System.Windows.Forms.Label AssetCopyingProgressBar;
		private System.Windows.Forms.Label AssetNameLabel;
		private System.Windows.Forms.Label CopyingSlideAssetMaximum;
		private System.Windows.Forms.Label CopyingSlideAssetMinimum;
		private System.Windows.Forms.Label HundredPercentLabel;
		private System.Windows.Forms.Label ImageTextboxTitle;
		private System.Windows.Forms.Label ImagesTitle;
		private System.Windows.Forms.Label NamingTitle;
		private System.Windows.Forms.Label OneOfFourTitle;
		private System.Windows.Forms.Label SlideNameLabel;
		private System.Windows.Forms.Label TwoOfFourTitle;
		private System.Windows.Forms.Label ZeroPercentLabel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.ListBox logsListBox;
		private System.Windows.Forms.ListView ValbetroTemplateListView;
		private System.Windows.Forms.PictureBox BarPicture4;
		private System.Windows.Forms.PictureBox BarPicture5;
		private System.Windows.Forms.ProgressBar AssetProgressBar;
		private System.Windows.Forms.ProgressBar CopyingSlideProgressBar;
		private System.Windows.Forms.RadioButton BmpRadioButton;
		private System.Windows.Forms.RadioButton GifRadioButton;
		private System.Windows.Forms.RadioButton JpegRadioButton;
		private System.Windows.Forms.RadioButton ValbetroBackgroundRB;
		private System.Windows.Forms.RadioButton PPTBackgroundRB;
		private System.Windows.Forms.RadioButton PngRadioButton;
		private System.Windows.Forms.TabControl ImportTab;
		private System.Windows.Forms.TabPage Options;
		private System.Windows.Forms.TabPage Progress;
		private System.Windows.Forms.TabPage Results;
		private System.Windows.Forms.TabPage WelcomeTab;
		private System.Windows.Forms.TextBox AssetNamingText;
		private System.Windows.Forms.TextBox ChoosenSlideTextBox;
		private System.Windows.Forms.TextBox SlideNamingText;
		private System.Windows.Forms.Label LogsResultsLabel;
		private System.Windows.Forms.PictureBox pictureBox1;
		/// <summary>
		/// Path of the results log; ChoosePPTButton_Click first builds it from the PowerPoint file
		/// name, and GotoPageProgressButton_Click later prefixes it again with
		/// mContext.ValbetroDirectory before opening the StreamWriter.
		/// </summary>
		private string mLogFileName;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// The import command returned by CommandManager.Do; CancelButton_Click aborts it instead
		/// of closing the form while the Progress tab is showing.
		/// </summary>
		private Util.Command.Command mRunningCommand;
		/// <summary>
		/// Contexts of presentations already open elsewhere in the program, passed in by the caller
		/// and replaced in the constructor; the merge path checks it so an open .opf cannot be
		/// chosen.
		/// </summary>
		private ArrayList mValbetroOpenContextList  = new ArrayList(2);

        private System.Windows.Forms.Button Cancel1Button;
        private System.Windows.Forms.Button Cancel2Button;
        private System.Windows.Forms.Button cancel3button;
        private System.Windows.Forms.Button Cancel4Button;
        private System.Windows.Forms.Button LeaveImporterButton;
        private System.Windows.Forms.Button GotoResultsButton;
        private System.Windows.Forms.Label Page3of4Label;
        private System.Windows.Forms.TabPage Start;
        private System.Windows.Forms.Label ValbetroTitle;
        private System.Windows.Forms.TextBox OPFFilenameText;
        private System.Windows.Forms.TextBox OPFLocationText;
        private System.Windows.Forms.Button ChooseValbetroLocationButton;
        private System.Windows.Forms.RadioButton CreateNewRB;
        private System.Windows.Forms.RadioButton MergeIntoExistingRB;
        private System.Windows.Forms.Label ValbetroFileNameLabel;
        private System.Windows.Forms.Label ValbetroDirectorySaveLabel;
        private Syncfusion.Windows.Forms.FolderBrowser ChooseFolder;
        private System.Windows.Forms.TabPage Slides;
        private System.Windows.Forms.Button ChoosePPTButton;
        private System.Windows.Forms.TextBox PPTText;
        private System.Windows.Forms.Label PPTTitle;
        private System.Windows.Forms.PictureBox BarPicture1;
        private System.Windows.Forms.PictureBox BarPicture03;
        private System.Windows.Forms.CheckBox ValbetroEditorRunCheckBox;
        private System.Windows.Forms.Button RunWithDefaultsButton;
        private System.Windows.Forms.Button UseCustomValuesButtons;
        private System.Windows.Forms.Button RunEditorWithPPTButton;
        private System.Windows.Forms.Button GotoStartButton;
        private System.Windows.Forms.Label PPTStatusLabel;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.TabPage Notes;
        private System.Windows.Forms.Label ValbetroSlideSizeLabel;
        private System.Windows.Forms.ComboBox ValbetroScreenSizeCBO;
        private System.Windows.Forms.TextBox NotesTextBox;
        
		public PowerPointImporter(ArrayList ValbetroOpenContextList)
		{
			// mContext must exist before LoadValbetroSlideBackground runs, because that method
			// calls mContext.TemplatesOnDisk; the log list box and both progress bars are then
			// handed to the Context so the import can report into this form.
			InitializeComponent();
			 mContext = new Context(this);
        
			mValbetroOpenContextList = ValbetroOpenContextList;
			LoadValbetroSlideBackground();
			mContext.LogsHandle = logsListBox;
			mContext.SlideAssetProgressBar = CopyingSlideProgressBar;
			mContext.AssetProgressBar = AssetProgressBar;
			this.DesktopLocation = new Point(100,50);
			SlideNamingText.Text = "Slide-";
			AssetNamingText.Text = "<Type>-";
			MergeIntoExistingRB.Enabled = true;
			CreateNewRB.Enabled = true;
			PPTStatusLabel.Text = "Waiting for user";
                       

       		 	// Setting Checked in code does not raise Click, so BackgroundRB_Clicked and
       		 	// ImageFormat_Clicked do not run here; that is why the .png format is pushed into
       		 	// the Context explicitly and the Next button on the Slides tab stays disabled.
       		 	PPTBackgroundRB.Checked = true;
				mContext.PPTSaveFormat(".png");
				PngRadioButton.Checked = true;
				// This raises SaveEmptyTextBoxes_CheckedChanged, which already copies the value
				// into the Context; the next assignment sets the same flag directly.
				SaveEmptyTextBoxes.Checked = true;
				
				mContext.CreateEmptyTextBoxAsImage = SaveEmptyTextBoxes.Checked;
				// Index 0 selects the " 800x600" entry, whose text is later passed as is to
				// ValbetroSlideSizeSetting.
				ValbetroScreenSizeCBO.SelectedIndex = 0;
			
			
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the seven tab pages in the order Welcome, Start, Slides, Options, Progress,
		/// Results, Notes, and wires the handlers. The presentation type buttons use
		/// CheckedChanged, while the background and image format buttons use Click. The equal
		/// minimum and maximum sizes fix the window at 440 by 670.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.ImportTab = new System.Windows.Forms.TabControl();
            this.WelcomeTab = new System.Windows.Forms.TabPage();
            this.Cancel1Button = new System.Windows.Forms.Button();
            this.GotoStartButton = new System.Windows.Forms.Button();
            this.Start = new System.Windows.Forms.TabPage();

            this.ValbetroScreenSizeCBO = new System.Windows.Forms.ComboBox();
            this.ValbetroSlideSizeLabel = new System.Windows.Forms.Label();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.PPTStatusLabel = new System.Windows.Forms.Label();
            this.UseCustomValuesButtons = new System.Windows.Forms.Button();
            this.RunWithDefaultsButton = new System.Windows.Forms.Button();
            this.ValbetroEditorRunCheckBox = new System.Windows.Forms.CheckBox();
            this.BarPicture03 = new System.Windows.Forms.PictureBox();
            this.BarPicture1 = new System.Windows.Forms.PictureBox();
            this.ChoosePPTButton = new System.Windows.Forms.Button();
            this.PPTText = new System.Windows.Forms.TextBox();
            this.PPTTitle = new System.Windows.Forms.Label();
            this.ValbetroTitle = new System.Windows.Forms.Label();
            this.OPFFilenameText = new System.Windows.Forms.TextBox();
            this.OPFLocationText = new System.Windows.Forms.TextBox();
            this.ChooseValbetroLocationButton = new System.Windows.Forms.Button();
            this.CreateNewRB = new System.Windows.Forms.RadioButton();
            this.MergeIntoExistingRB = new System.Windows.Forms.RadioButton();
            this.ValbetroFileNameLabel = new System.Windows.Forms.Label();
            this.ValbetroDirectorySaveLabel = new System.Windows.Forms.Label();
            this.Slides = new System.Windows.Forms.TabPage();
            this.Cancel2Button = new System.Windows.Forms.Button();
            this.BackgroundGroup = new System.Windows.Forms.GroupBox();
            this.ChoosenSlideTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.ValbetroBackgroundRB = new System.Windows.Forms.RadioButton();
            this.ShowSlidesCheckBox = new System.Windows.Forms.CheckBox();
            this.PPTBackgroundRB = new System.Windows.Forms.RadioButton();
            this.MasterBackgroundCheckBox = new System.Windows.Forms.CheckBox();
            this.ValbetroTemplateListView = new System.Windows.Forms.ListView();
            this.NameColumn = new System.Windows.Forms.ColumnHeader();
            this.DescriptionColumn = new System.Windows.Forms.ColumnHeader();
            this.thumbNailImageList = new System.Windows.Forms.ImageList(this.components);
            this.GotoPageOptionsButton = new System.Windows.Forms.Button();
            this.OneOfFourTitle = new System.Windows.Forms.Label();
            this.Options = new System.Windows.Forms.TabPage();
            this.cancel3button = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.SaveEmptyTextBoxes = new System.Windows.Forms.CheckBox();
            this.ImageTextboxTitle = new System.Windows.Forms.Label();
            this.SaveTextBoxesCB = new System.Windows.Forms.CheckBox();
            this.BarPicture4 = new System.Windows.Forms.PictureBox();
            this.BarPicture5 = new System.Windows.Forms.PictureBox();
            this.NamingTitle = new System.Windows.Forms.Label();
            this.GotoPageProgressButton = new System.Windows.Forms.Button();
            this.TwoOfFourTitle = new System.Windows.Forms.Label();
            this.AssetNamingText = new System.Windows.Forms.TextBox();
            this.AssetNameLabel = new System.Windows.Forms.Label();
            this.SlideNamingText = new System.Windows.Forms.TextBox();
            this.SlideNameLabel = new System.Windows.Forms.Label();
            this.BmpRadioButton = new System.Windows.Forms.RadioButton();
            this.JpegRadioButton = new System.Windows.Forms.RadioButton();
            this.GifRadioButton = new System.Windows.Forms.RadioButton();
            this.PngRadioButton = new System.Windows.Forms.RadioButton();
            this.ImagesTitle = new System.Windows.Forms.Label();
            this.Progress = new System.Windows.Forms.TabPage();
            this.GotoResultsButton = new System.Windows.Forms.Button();
            this.Page3of4Label = new System.Windows.Forms.Label();
            this.Cancel4Button = new System.Windows.Forms.Button();
            this.ZeroPercentLabel = new System.Windows.Forms.Label();
            this.HundredPercentLabel = new System.Windows.Forms.Label();
            this.AssetProgressBar = new System.Windows.Forms.ProgressBar();
            this.AssetCopyingProgressBar = new System.Windows.Forms.Label();
            this.CopyingSlideAssetMaximum = new System.Windows.Forms.Label();
            this.CopyingSlideAssetMinimum = new System.Windows.Forms.Label();
            this.CopyingSlideProgressBar = new System.Windows.Forms.ProgressBar();
            this.label8 = new System.Windows.Forms.Label();
            this.Results = new System.Windows.Forms.TabPage();
            this.RunEditorWithPPTButton = new System.Windows.Forms.Button();
            this.LeaveImporterButton = new System.Windows.Forms.Button();
            this.LogsResultsLabel = new System.Windows.Forms.Label();
            this.logsListBox = new System.Windows.Forms.ListBox();
            this.Notes = new System.Windows.Forms.TabPage();
            this.NotesTextBox = new System.Windows.Forms.TextBox();
            this.errorProvider = new System.Windows.Forms.ErrorProvider();
            this.ChooseFolder = new Syncfusion.Windows.Forms.FolderBrowser(this.components);
            this.ImportTab.SuspendLayout();
            this.WelcomeTab.SuspendLayout();
            this.Start.SuspendLayout();
            this.Slides.SuspendLayout();
            this.BackgroundGroup.SuspendLayout();
            this.Options.SuspendLayout();
            this.Progress.SuspendLayout();
            this.Results.SuspendLayout();
            this.Notes.SuspendLayout();
            this.SuspendLayout();
            // 
            // ImportTab
            // 
            this.ImportTab.Controls.Add(this.WelcomeTab);
            this.ImportTab.Controls.Add(this.Start);
            this.ImportTab.Controls.Add(this.Slides);
            this.ImportTab.Controls.Add(this.Options);
            this.ImportTab.Controls.Add(this.Progress);
            this.ImportTab.Controls.Add(this.Results);
            this.ImportTab.Controls.Add(this.Notes);
            this.ImportTab.Location = new System.Drawing.Point(0, 0);
            this.ImportTab.Name = "ImportTab";
            this.ImportTab.SelectedIndex = 0;
            this.ImportTab.Size = new System.Drawing.Size(432, 640);
            this.ImportTab.TabIndex = 0;
            // 
            // WelcomeTab
            // 
            this.WelcomeTab.Controls.Add(this.Cancel1Button);
            this.WelcomeTab.Controls.Add(this.GotoStartButton);
            this.WelcomeTab.Location = new System.Drawing.Point(4, 22);
            this.WelcomeTab.Name = "WelcomeTab";
            this.WelcomeTab.Size = new System.Drawing.Size(424, 614);
            this.WelcomeTab.TabIndex = 5;
            this.WelcomeTab.Text = "Welcome";
            // 
            // Cancel1Button
            // 
            this.Cancel1Button.Location = new System.Drawing.Point(312, 496);
            this.Cancel1Button.Name = "Cancel1Button";
            this.Cancel1Button.TabIndex = 5;
            this.Cancel1Button.Text = "Cancel";
            this.Cancel1Button.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // GotoStartButton
            // 
            this.GotoStartButton.Location = new System.Drawing.Point(184, 496);
            this.GotoStartButton.Name = "GotoStartButton";
            this.GotoStartButton.TabIndex = 4;
            this.GotoStartButton.Text = "Next";
            this.GotoStartButton.Click += new System.EventHandler(this.GotoStartButton_Click);
            // 
            // Start
            // 
            this.Start.Controls.Add(this.ValbetroScreenSizeCBO);
            this.Start.Controls.Add(this.ValbetroSlideSizeLabel);
            this.Start.Controls.Add(this.listBox1);
            this.Start.Controls.Add(this.PPTStatusLabel);
            this.Start.Controls.Add(this.UseCustomValuesButtons);
            this.Start.Controls.Add(this.RunWithDefaultsButton);
            this.Start.Controls.Add(this.ValbetroEditorRunCheckBox);
            this.Start.Controls.Add(this.BarPicture03);
            this.Start.Controls.Add(this.BarPicture1);
            this.Start.Controls.Add(this.ChoosePPTButton);
            this.Start.Controls.Add(this.PPTText);
            this.Start.Controls.Add(this.PPTTitle);
            this.Start.Controls.Add(this.ValbetroTitle);
            this.Start.Controls.Add(this.OPFFilenameText);
            this.Start.Controls.Add(this.OPFLocationText);
            this.Start.Controls.Add(this.ChooseValbetroLocationButton);
            this.Start.Controls.Add(this.CreateNewRB);
            this.Start.Controls.Add(this.MergeIntoExistingRB);
            this.Start.Controls.Add(this.ValbetroFileNameLabel);
            this.Start.Controls.Add(this.ValbetroDirectorySaveLabel);
            this.Start.Location = new System.Drawing.Point(4, 22);
            this.Start.Name = "Start";
            this.Start.Size = new System.Drawing.Size(424, 614);
            this.Start.TabIndex = 6;
            this.Start.Text = "Start";
            this.Start.ToolTipText = "Pick PowerPoint File";
            // 
            // ValbetroScreenSizeCBO
            // 
            this.ValbetroScreenSizeCBO.Items.AddRange(new object[] {			
                                                                    " 800x600",
                                                                   "1024x768"});
			this.ValbetroScreenSizeCBO.Location = new System.Drawing.Point(280, 88);
			this.ValbetroScreenSizeCBO.Name = "ValbetroScreenSizeCBO";
			this.ValbetroScreenSizeCBO.Size = new System.Drawing.Size(121, 21);
			this.ValbetroScreenSizeCBO.TabIndex = 47;
            // 
            // ValbetroSlideSizeLabel
            // 
			this.ValbetroSlideSizeLabel.Location = new System.Drawing.Point(176, 96);
			this.ValbetroSlideSizeLabel.Name = "ValbetroSlideSizeLabel";
			this.ValbetroSlideSizeLabel.Size = new System.Drawing.Size(100, 16);
			this.ValbetroSlideSizeLabel.TabIndex = 46;
			this.ValbetroSlideSizeLabel.Text = "Valbetro Slide Size";

            // 
            // listBox1
            // 
            this.listBox1.Items.AddRange(new object[] {
                                                          "Default settings:",
                                                          "Save PowerPoint Slides with slides\' current background",
                                                          "Save Images as PNG",
                                                          "Save Empty TextBox as an Image",
                                                          "Name Slides with prefix of PowerPoint File Name"});
            this.listBox1.Location = new System.Drawing.Point(16, 496);
            this.listBox1.Name = "listBox1";
            this.listBox1.SelectionMode = System.Windows.Forms.SelectionMode.None;
            this.listBox1.Size = new System.Drawing.Size(280, 95);
            this.listBox1.TabIndex = 44;
            // 
            // PPTStatusLabel
            // 
            this.PPTStatusLabel.Location = new System.Drawing.Point(112, 288);
            this.PPTStatusLabel.Name = "PPTStatusLabel";
            this.PPTStatusLabel.Size = new System.Drawing.Size(296, 23);
            this.PPTStatusLabel.TabIndex = 43;
            this.PPTStatusLabel.Text = "label2";
            this.PPTStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // UseCustomValuesButtons
            // 
            this.UseCustomValuesButtons.Location = new System.Drawing.Point(320, 464);
            this.UseCustomValuesButtons.Name = "UseCustomValuesButtons";
            this.UseCustomValuesButtons.TabIndex = 42;
            this.UseCustomValuesButtons.Text = "Custom";
            this.UseCustomValuesButtons.Click += new System.EventHandler(this.UseCustomValuesButtons_Click);
            // 
            // RunWithDefaultsButton
            // 
            this.RunWithDefaultsButton.Location = new System.Drawing.Point(16, 464);
            this.RunWithDefaultsButton.Name = "RunWithDefaultsButton";
            this.RunWithDefaultsButton.Size = new System.Drawing.Size(88, 23);
            this.RunWithDefaultsButton.TabIndex = 41;
            this.RunWithDefaultsButton.Text = "Run Default";
            this.RunWithDefaultsButton.Click += new System.EventHandler(this.RunWithDefaultsButton_Click);
            // 
            // ValbetroEditorRunCheckBox
            // 
            this.ValbetroEditorRunCheckBox.Location = new System.Drawing.Point(16, 408);
            this.ValbetroEditorRunCheckBox.Name = "ValbetroEditorRunCheckBox";
            this.ValbetroEditorRunCheckBox.Size = new System.Drawing.Size(344, 24);
            this.ValbetroEditorRunCheckBox.TabIndex = 40;
            this.ValbetroEditorRunCheckBox.Text = "Run Valbetro Editor after import is finish";
            // 
            // BarPicture03
            // 
            this.BarPicture03.BackColor = System.Drawing.Color.Gray;
            this.BarPicture03.Location = new System.Drawing.Point(0, 384);
            this.BarPicture03.Name = "BarPicture03";
            this.BarPicture03.Size = new System.Drawing.Size(425, 8);
            this.BarPicture03.TabIndex = 39;
            this.BarPicture03.TabStop = false;
            // 
            // BarPicture1
            // 
            this.BarPicture1.BackColor = System.Drawing.Color.Gray;
            this.BarPicture1.Location = new System.Drawing.Point(0, 232);
            this.BarPicture1.Name = "BarPicture1";
            this.BarPicture1.Size = new System.Drawing.Size(425, 8);
            this.BarPicture1.TabIndex = 38;
            this.BarPicture1.TabStop = false;
            // 
            // ChoosePPTButton
            // 
            this.ChoosePPTButton.Location = new System.Drawing.Point(16, 289);
            this.ChoosePPTButton.Name = "ChoosePPTButton";
            this.ChoosePPTButton.TabIndex = 37;
            this.ChoosePPTButton.Text = "Choose";
            this.ChoosePPTButton.Click += new System.EventHandler(this.ChoosePPTButton_Click);
            // 
            // PPTText
            // 
            this.errorProvider.SetIconAlignment(this.PPTText, System.Windows.Forms.ErrorIconAlignment.TopRight);
            this.PPTText.Location = new System.Drawing.Point(16, 321);
            this.PPTText.Name = "PPTText";
            this.PPTText.ReadOnly = true;
            this.PPTText.Size = new System.Drawing.Size(390, 20);
            this.PPTText.TabIndex = 35;
            this.PPTText.Text = "";
            // 
            // PPTTitle
            // 
            this.PPTTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.PPTTitle.Location = new System.Drawing.Point(120, 256);
            this.PPTTitle.Name = "PPTTitle";
            this.PPTTitle.Size = new System.Drawing.Size(176, 16);
            this.PPTTitle.TabIndex = 36;
            this.PPTTitle.Text = "PowerPoint File To Import";
            // 
            // ValbetroTitle
            // 
            this.ValbetroTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.ValbetroTitle.Location = new System.Drawing.Point(124, 16);
            this.ValbetroTitle.Name = "ValbetroTitle";
            this.ValbetroTitle.Size = new System.Drawing.Size(168, 16);
            this.ValbetroTitle.TabIndex = 26;
            this.ValbetroTitle.Text = "Valbetro Presentation Name";
            // 
            // OPFFilenameText
            // 
            this.OPFFilenameText.Location = new System.Drawing.Point(16, 192);
            this.OPFFilenameText.Name = "OPFFilenameText";
            this.OPFFilenameText.ReadOnly = true;
            this.OPFFilenameText.Size = new System.Drawing.Size(344, 20);
            this.OPFFilenameText.TabIndex = 30;
            this.OPFFilenameText.Text = "";
            // 
            // OPFLocationText
            // 
            this.OPFLocationText.Location = new System.Drawing.Point(16, 144);
            this.OPFLocationText.Name = "OPFLocationText";
            this.OPFLocationText.ReadOnly = true;
            this.OPFLocationText.Size = new System.Drawing.Size(344, 20);
            this.OPFLocationText.TabIndex = 27;
            this.OPFLocationText.Text = "";
            // 
            // ChooseValbetroLocationButton
            // 
            this.ChooseValbetroLocationButton.Enabled = false;
            this.ChooseValbetroLocationButton.Location = new System.Drawing.Point(16, 96);
            this.ChooseValbetroLocationButton.Name = "ChooseValbetroLocationButton";
            this.ChooseValbetroLocationButton.TabIndex = 28;
            this.ChooseValbetroLocationButton.Text = "Choose";
            this.ChooseValbetroLocationButton.Click += new System.EventHandler(this.ChooseValbetroLocationButton_Click);
            // 
            // CreateNewRB
            // 
            this.CreateNewRB.CausesValidation = false;
            this.CreateNewRB.Enabled = false;
            this.CreateNewRB.Location = new System.Drawing.Point(16, 48);
            this.CreateNewRB.Name = "CreateNewRB";
            this.CreateNewRB.Size = new System.Drawing.Size(82, 24);
            this.CreateNewRB.TabIndex = 32;
            this.CreateNewRB.Tag = "CreateNew";
            this.CreateNewRB.Text = "Create New";
            this.CreateNewRB.CheckedChanged += new System.EventHandler(this.ValbetroPresentationType_Clicked);
            // 
            // MergeIntoExistingRB
            // 
            this.MergeIntoExistingRB.CausesValidation = false;
            this.MergeIntoExistingRB.Enabled = false;
            this.MergeIntoExistingRB.Location = new System.Drawing.Point(176, 48);
            this.MergeIntoExistingRB.Name = "MergeIntoExistingRB";
            this.MergeIntoExistingRB.Size = new System.Drawing.Size(56, 24);
            this.MergeIntoExistingRB.TabIndex = 33;
            this.MergeIntoExistingRB.Tag = "Merge";
            this.MergeIntoExistingRB.Text = "Merge";
            this.MergeIntoExistingRB.CheckedChanged += new System.EventHandler(this.ValbetroPresentationType_Clicked);
            // 
            // ValbetroFileNameLabel
            // 
            this.ValbetroFileNameLabel.Location = new System.Drawing.Point(16, 176);
            this.ValbetroFileNameLabel.Name = "ValbetroFileNameLabel";
            this.ValbetroFileNameLabel.Size = new System.Drawing.Size(112, 16);
            this.ValbetroFileNameLabel.TabIndex = 31;
            this.ValbetroFileNameLabel.Text = "Filename";
            // 
            // ValbetroDirectorySaveLabel
            // 
            this.ValbetroDirectorySaveLabel.Location = new System.Drawing.Point(16, 128);
            this.ValbetroDirectorySaveLabel.Name = "ValbetroDirectorySaveLabel";
            this.ValbetroDirectorySaveLabel.Size = new System.Drawing.Size(152, 16);
            this.ValbetroDirectorySaveLabel.TabIndex = 29;
            this.ValbetroDirectorySaveLabel.Text = "Valbetro Presentation Location";
            // 
            // Slides
            // 
            this.Slides.Controls.Add(this.Cancel2Button);
            this.Slides.Controls.Add(this.BackgroundGroup);
            this.Slides.Controls.Add(this.GotoPageOptionsButton);
            this.Slides.Controls.Add(this.OneOfFourTitle);
            this.Slides.Location = new System.Drawing.Point(4, 22);
            this.Slides.Name = "Slides";
            this.Slides.Size = new System.Drawing.Size(424, 614);
            this.Slides.TabIndex = 0;
            this.Slides.Text = "Slides";
            this.Slides.ToolTipText = "Background for slides";
            // 
            // Cancel2Button
            // 
            this.Cancel2Button.Location = new System.Drawing.Point(334, 574);
            this.Cancel2Button.Name = "Cancel2Button";
            this.Cancel2Button.Size = new System.Drawing.Size(75, 22);
            this.Cancel2Button.TabIndex = 25;
            this.Cancel2Button.Text = "Cancel";
            this.Cancel2Button.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // BackgroundGroup
            // 
            this.BackgroundGroup.Controls.Add(this.ChoosenSlideTextBox);
            this.BackgroundGroup.Controls.Add(this.label1);
            this.BackgroundGroup.Controls.Add(this.ValbetroBackgroundRB);
            this.BackgroundGroup.Controls.Add(this.ShowSlidesCheckBox);
            this.BackgroundGroup.Controls.Add(this.PPTBackgroundRB);
            this.BackgroundGroup.Controls.Add(this.MasterBackgroundCheckBox);
            this.BackgroundGroup.Controls.Add(this.ValbetroTemplateListView);
            this.BackgroundGroup.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.BackgroundGroup.Location = new System.Drawing.Point(11, 0);
            this.BackgroundGroup.Name = "BackgroundGroup";
            this.BackgroundGroup.Size = new System.Drawing.Size(405, 548);
            this.BackgroundGroup.TabIndex = 24;
            this.BackgroundGroup.TabStop = false;
            // 
            // ChoosenSlideTextBox
            // 
            this.ChoosenSlideTextBox.BackColor = System.Drawing.Color.Gainsboro;
            this.ChoosenSlideTextBox.Location = new System.Drawing.Point(9, 89);
            this.ChoosenSlideTextBox.Name = "ChoosenSlideTextBox";
            this.ChoosenSlideTextBox.ReadOnly = true;
            this.ChoosenSlideTextBox.Size = new System.Drawing.Size(388, 20);
            this.ChoosenSlideTextBox.TabIndex = 25;
            this.ChoosenSlideTextBox.Text = "";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label1.Location = new System.Drawing.Point(144, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(113, 16);
            this.label1.TabIndex = 24;
            this.label1.Text = "Background";
            // 
            // ValbetroBackgroundRB
            // 
            this.ValbetroBackgroundRB.CausesValidation = false;
            this.ValbetroBackgroundRB.Enabled = false;
            this.ValbetroBackgroundRB.Location = new System.Drawing.Point(9, 28);
            this.ValbetroBackgroundRB.Name = "ValbetroBackgroundRB";
            this.ValbetroBackgroundRB.Size = new System.Drawing.Size(146, 24);
            this.ValbetroBackgroundRB.TabIndex = 23;
            this.ValbetroBackgroundRB.Tag = "ValbetroBackground";
            this.ValbetroBackgroundRB.Text = "Use Valbetro Backgrounds";
            this.ValbetroBackgroundRB.Click += new System.EventHandler(this.BackgroundRB_Clicked);
            // 
            // ShowSlidesCheckBox
            // 
            this.ShowSlidesCheckBox.Enabled = false;
            this.ShowSlidesCheckBox.Location = new System.Drawing.Point(9, 59);
            this.ShowSlidesCheckBox.Name = "ShowSlidesCheckBox";
            this.ShowSlidesCheckBox.Size = new System.Drawing.Size(88, 16);
            this.ShowSlidesCheckBox.TabIndex = 23;
            this.ShowSlidesCheckBox.Text = "Show Slides";
            this.ShowSlidesCheckBox.Click += new System.EventHandler(this.ShowSlidesCheckBox_Click);
            // 
            // PPTBackgroundRB
            // 
            this.PPTBackgroundRB.CausesValidation = false;
            this.PPTBackgroundRB.Enabled = false;
            this.PPTBackgroundRB.Location = new System.Drawing.Point(207, 29);
            this.PPTBackgroundRB.Name = "PPTBackgroundRB";
            this.PPTBackgroundRB.Size = new System.Drawing.Size(192, 24);
            this.PPTBackgroundRB.TabIndex = 5;
            this.PPTBackgroundRB.Tag = "PPTBackground";
            this.PPTBackgroundRB.Text = "Keep Existing PPT Backgrounds";
            this.PPTBackgroundRB.Click += new System.EventHandler(this.BackgroundRB_Clicked);
            // 
            // MasterBackgroundCheckBox
            // 
            this.MasterBackgroundCheckBox.Enabled = false;
            this.MasterBackgroundCheckBox.Location = new System.Drawing.Point(207, 62);
            this.MasterBackgroundCheckBox.Name = "MasterBackgroundCheckBox";
            this.MasterBackgroundCheckBox.Size = new System.Drawing.Size(184, 16);
            this.MasterBackgroundCheckBox.TabIndex = 22;
            this.MasterBackgroundCheckBox.Text = "Alway use master background";
            // 
            // ValbetroTemplateListView
            // 
            this.ValbetroTemplateListView.AllowColumnReorder = true;
            this.ValbetroTemplateListView.BackColor = System.Drawing.Color.White;
            this.ValbetroTemplateListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                                     this.NameColumn,
                                                                                                     this.DescriptionColumn});
            this.ValbetroTemplateListView.LargeImageList = this.thumbNailImageList;
            this.ValbetroTemplateListView.Location = new System.Drawing.Point(7, 112);
            this.ValbetroTemplateListView.MultiSelect = false;
            this.ValbetroTemplateListView.Name = "ValbetroTemplateListView";
            this.ValbetroTemplateListView.Size = new System.Drawing.Size(392, 428);
            this.ValbetroTemplateListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.ValbetroTemplateListView.TabIndex = 8;
            this.ValbetroTemplateListView.View = System.Windows.Forms.View.Details;
            this.ValbetroTemplateListView.Click += new System.EventHandler(this.ValbetroTemplateListView_Click);
            // 
            // NameColumn
            // 
            this.NameColumn.Text = "Name";
            this.NameColumn.Width = 176;
            // 
            // DescriptionColumn
            // 
            this.DescriptionColumn.Text = "Description";
            this.DescriptionColumn.Width = 212;
            // 
            // thumbNailImageList
            // 
            this.thumbNailImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.thumbNailImageList.ImageSize = new System.Drawing.Size(160, 128);
            this.thumbNailImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // GotoPageOptionsButton
            // 
            this.GotoPageOptionsButton.Enabled = false;
            this.GotoPageOptionsButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.GotoPageOptionsButton.Location = new System.Drawing.Point(205, 574);
            this.GotoPageOptionsButton.Name = "GotoPageOptionsButton";
            this.GotoPageOptionsButton.Size = new System.Drawing.Size(75, 22);
            this.GotoPageOptionsButton.TabIndex = 21;
            this.GotoPageOptionsButton.Text = "Next >";
            this.GotoPageOptionsButton.Click += new System.EventHandler(this.GotoPageOptionsButton_Click);
            // 
            // OneOfFourTitle
            // 
            this.OneOfFourTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.OneOfFourTitle.Location = new System.Drawing.Point(33, 575);
            this.OneOfFourTitle.Name = "OneOfFourTitle";
            this.OneOfFourTitle.Size = new System.Drawing.Size(144, 16);
            this.OneOfFourTitle.TabIndex = 20;
            this.OneOfFourTitle.Text = "Currently on Page 1 of 4";
            // 
            // Options
            // 
            this.Options.Controls.Add(this.cancel3button);
            this.Options.Controls.Add(this.pictureBox1);
            this.Options.Controls.Add(this.SaveEmptyTextBoxes);
            this.Options.Controls.Add(this.ImageTextboxTitle);
            this.Options.Controls.Add(this.SaveTextBoxesCB);
            this.Options.Controls.Add(this.BarPicture4);
            this.Options.Controls.Add(this.BarPicture5);
            this.Options.Controls.Add(this.NamingTitle);
            this.Options.Controls.Add(this.GotoPageProgressButton);
            this.Options.Controls.Add(this.TwoOfFourTitle);
            this.Options.Controls.Add(this.AssetNamingText);
            this.Options.Controls.Add(this.AssetNameLabel);
            this.Options.Controls.Add(this.SlideNamingText);
            this.Options.Controls.Add(this.SlideNameLabel);
            this.Options.Controls.Add(this.BmpRadioButton);
            this.Options.Controls.Add(this.JpegRadioButton);
            this.Options.Controls.Add(this.GifRadioButton);
            this.Options.Controls.Add(this.PngRadioButton);
            this.Options.Controls.Add(this.ImagesTitle);
            this.Options.Location = new System.Drawing.Point(4, 22);
            this.Options.Name = "Options";
            this.Options.Size = new System.Drawing.Size(424, 614);
            this.Options.TabIndex = 3;
            this.Options.Text = "Options";
            this.Options.ToolTipText = "Options for importing powerpoint";
            // 
            // cancel3button
            // 
            this.cancel3button.Location = new System.Drawing.Point(328, 552);
            this.cancel3button.Name = "cancel3button";
            this.cancel3button.Size = new System.Drawing.Size(75, 22);
            this.cancel3button.TabIndex = 36;
            this.cancel3button.Text = "Cancel";
            this.cancel3button.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.pictureBox1.Location = new System.Drawing.Point(0, 96);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(424, 8);
            this.pictureBox1.TabIndex = 34;
            this.pictureBox1.TabStop = false;
            // 
            // SaveEmptyTextBoxes
            // 
            this.SaveEmptyTextBoxes.Location = new System.Drawing.Point(208, 208);
            this.SaveEmptyTextBoxes.Name = "SaveEmptyTextBoxes";
            this.SaveEmptyTextBoxes.Size = new System.Drawing.Size(200, 24);
            this.SaveEmptyTextBoxes.TabIndex = 33;
            this.SaveEmptyTextBoxes.Text = "Save Empty TextBoxes as Images";
            this.SaveEmptyTextBoxes.CheckedChanged += new System.EventHandler(this.SaveEmptyTextBoxes_CheckedChanged);
            // 
            // ImageTextboxTitle
            // 
            this.ImageTextboxTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.ImageTextboxTitle.Location = new System.Drawing.Point(136, 112);
            this.ImageTextboxTitle.Name = "ImageTextboxTitle";
            this.ImageTextboxTitle.Size = new System.Drawing.Size(152, 23);
            this.ImageTextboxTitle.TabIndex = 32;
            this.ImageTextboxTitle.Text = "Images And TextBoxes";
            // 
            // SaveTextBoxesCB
            // 
            this.SaveTextBoxesCB.Location = new System.Drawing.Point(24, 208);
            this.SaveTextBoxesCB.Name = "SaveTextBoxesCB";
            this.SaveTextBoxesCB.Size = new System.Drawing.Size(168, 24);
            this.SaveTextBoxesCB.TabIndex = 31;
            this.SaveTextBoxesCB.Text = "Save TextBoxes As Images";
            this.SaveTextBoxesCB.CheckedChanged += new System.EventHandler(this.SaveTextBoxesCB_CheckedChanged);
            // 
            // BarPicture4
            // 
            this.BarPicture4.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.BarPicture4.Location = new System.Drawing.Point(0, 256);
            this.BarPicture4.Name = "BarPicture4";
            this.BarPicture4.Size = new System.Drawing.Size(424, 8);
            this.BarPicture4.TabIndex = 30;
            this.BarPicture4.TabStop = false;
            // 
            // BarPicture5
            // 
            this.BarPicture5.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.BarPicture5.Location = new System.Drawing.Point(0, 384);
            this.BarPicture5.Name = "BarPicture5";
            this.BarPicture5.Size = new System.Drawing.Size(424, 8);
            this.BarPicture5.TabIndex = 28;
            this.BarPicture5.TabStop = false;
            // 
            // NamingTitle
            // 
            this.NamingTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.NamingTitle.Location = new System.Drawing.Point(168, 280);
            this.NamingTitle.Name = "NamingTitle";
            this.NamingTitle.Size = new System.Drawing.Size(56, 16);
            this.NamingTitle.TabIndex = 25;
            this.NamingTitle.Text = "Naming";
            // 
            // GotoPageProgressButton
            // 
            this.GotoPageProgressButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.errorProvider.SetIconAlignment(this.GotoPageProgressButton, System.Windows.Forms.ErrorIconAlignment.TopLeft);
            this.GotoPageProgressButton.Location = new System.Drawing.Point(208, 552);
            this.GotoPageProgressButton.Name = "GotoPageProgressButton";
            this.GotoPageProgressButton.Size = new System.Drawing.Size(75, 22);
            this.GotoPageProgressButton.TabIndex = 23;
            this.GotoPageProgressButton.Text = "Next >";
            this.GotoPageProgressButton.Click += new System.EventHandler(this.GotoPageProgressButton_Click);
            // 
            // TwoOfFourTitle
            // 
            this.TwoOfFourTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.TwoOfFourTitle.Location = new System.Drawing.Point(48, 560);
            this.TwoOfFourTitle.Name = "TwoOfFourTitle";
            this.TwoOfFourTitle.Size = new System.Drawing.Size(144, 16);
            this.TwoOfFourTitle.TabIndex = 22;
            this.TwoOfFourTitle.Text = "Currently on Page 2 of 4";
            // 
            // AssetNamingText
            // 
            this.AssetNamingText.Enabled = false;
            this.AssetNamingText.Location = new System.Drawing.Point(136, 336);
            this.AssetNamingText.Name = "AssetNamingText";
            this.AssetNamingText.ReadOnly = true;
            this.AssetNamingText.Size = new System.Drawing.Size(264, 20);
            this.AssetNamingText.TabIndex = 17;
            this.AssetNamingText.Text = "textBox2";
            this.AssetNamingText.Leave += new System.EventHandler(this.AssetNamingText_Leave);
            // 
            // AssetNameLabel
            // 
            this.AssetNameLabel.Location = new System.Drawing.Point(16, 336);
            this.AssetNameLabel.Name = "AssetNameLabel";
            this.AssetNameLabel.Size = new System.Drawing.Size(100, 16);
            this.AssetNameLabel.TabIndex = 16;
            this.AssetNameLabel.Text = "Asset Naming";
            // 
            // SlideNamingText
            // 
            this.SlideNamingText.Enabled = false;
            this.SlideNamingText.Location = new System.Drawing.Point(136, 304);
            this.SlideNamingText.Name = "SlideNamingText";
            this.SlideNamingText.Size = new System.Drawing.Size(264, 20);
            this.SlideNamingText.TabIndex = 15;
            this.SlideNamingText.Text = "textBox1";
            this.SlideNamingText.Leave += new System.EventHandler(this.SlideNamingText_Leave);
            // 
            // SlideNameLabel
            // 
            this.SlideNameLabel.Location = new System.Drawing.Point(16, 304);
            this.SlideNameLabel.Name = "SlideNameLabel";
            this.SlideNameLabel.Size = new System.Drawing.Size(100, 16);
            this.SlideNameLabel.TabIndex = 14;
            this.SlideNameLabel.Text = "Slide Naming";
            // 
            // BmpRadioButton
            // 
            this.BmpRadioButton.Location = new System.Drawing.Point(88, 160);
            this.BmpRadioButton.Name = "BmpRadioButton";
            this.BmpRadioButton.Size = new System.Drawing.Size(48, 24);
            this.BmpRadioButton.TabIndex = 12;
            this.BmpRadioButton.Tag = "BmpRadioButton";
            this.BmpRadioButton.Text = "bmp";
            this.BmpRadioButton.Click += new System.EventHandler(this.ImageFormat_Clicked);
            // 
            // JpegRadioButton
            // 
            this.JpegRadioButton.Location = new System.Drawing.Point(152, 160);
            this.JpegRadioButton.Name = "JpegRadioButton";
            this.JpegRadioButton.Size = new System.Drawing.Size(48, 24);
            this.JpegRadioButton.TabIndex = 11;
            this.JpegRadioButton.Tag = "JpegRadioButton";
            this.JpegRadioButton.Text = "jpeg";
            this.JpegRadioButton.Click += new System.EventHandler(this.ImageFormat_Clicked);
            // 
            // GifRadioButton
            // 
            this.GifRadioButton.Location = new System.Drawing.Point(208, 160);
            this.GifRadioButton.Name = "GifRadioButton";
            this.GifRadioButton.Size = new System.Drawing.Size(48, 24);
            this.GifRadioButton.TabIndex = 10;
            this.GifRadioButton.Tag = "GifRadioButton";
            this.GifRadioButton.Text = "gif";
            this.GifRadioButton.Click += new System.EventHandler(this.ImageFormat_Clicked);
            // 
            // PngRadioButton
            // 
            this.PngRadioButton.Location = new System.Drawing.Point(24, 160);
            this.PngRadioButton.Name = "PngRadioButton";
            this.PngRadioButton.Size = new System.Drawing.Size(48, 24);
            this.PngRadioButton.TabIndex = 5;
            this.PngRadioButton.Tag = "PngRadioButton";
            this.PngRadioButton.Text = "png";
            this.PngRadioButton.Click += new System.EventHandler(this.ImageFormat_Clicked);
            // 
            // ImagesTitle
            // 
            this.ImagesTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.ImagesTitle.Location = new System.Drawing.Point(16, 144);
            this.ImagesTitle.Name = "ImagesTitle";
            this.ImagesTitle.Size = new System.Drawing.Size(88, 16);
            this.ImagesTitle.TabIndex = 4;
            this.ImagesTitle.Text = "Save Images As";
            this.ImagesTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Progress
            // 
            this.Progress.Controls.Add(this.GotoResultsButton);
            this.Progress.Controls.Add(this.Page3of4Label);
            this.Progress.Controls.Add(this.Cancel4Button);
            this.Progress.Controls.Add(this.ZeroPercentLabel);
            this.Progress.Controls.Add(this.HundredPercentLabel);
            this.Progress.Controls.Add(this.AssetProgressBar);
            this.Progress.Controls.Add(this.AssetCopyingProgressBar);
            this.Progress.Controls.Add(this.CopyingSlideAssetMaximum);
            this.Progress.Controls.Add(this.CopyingSlideAssetMinimum);
            this.Progress.Controls.Add(this.CopyingSlideProgressBar);
            this.Progress.Controls.Add(this.label8);
            this.Progress.Location = new System.Drawing.Point(4, 22);
            this.Progress.Name = "Progress";
            this.Progress.Size = new System.Drawing.Size(424, 614);
            this.Progress.TabIndex = 1;
            this.Progress.Text = "Progress";
            this.Progress.ToolTipText = "Progress Status";
            // 
            // GotoResultsButton
            // 
            this.GotoResultsButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.errorProvider.SetIconAlignment(this.GotoResultsButton, System.Windows.Forms.ErrorIconAlignment.TopLeft);
            this.GotoResultsButton.Location = new System.Drawing.Point(184, 552);
            this.GotoResultsButton.Name = "GotoResultsButton";
            this.GotoResultsButton.Size = new System.Drawing.Size(75, 22);
            this.GotoResultsButton.TabIndex = 28;
            this.GotoResultsButton.Text = "Next >";
            this.GotoResultsButton.Click += new System.EventHandler(this.GotoResultsButton_Click);
            // 
            // Page3of4Label
            // 
            this.Page3of4Label.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Page3of4Label.Location = new System.Drawing.Point(24, 560);
            this.Page3of4Label.Name = "Page3of4Label";
            this.Page3of4Label.Size = new System.Drawing.Size(144, 16);
            this.Page3of4Label.TabIndex = 27;
            this.Page3of4Label.Text = "Currently on Page 3 of 4";
            // 
            // Cancel4Button
            // 
            this.Cancel4Button.Location = new System.Drawing.Point(320, 552);
            this.Cancel4Button.Name = "Cancel4Button";
            this.Cancel4Button.Size = new System.Drawing.Size(75, 22);
            this.Cancel4Button.TabIndex = 26;
            this.Cancel4Button.Text = "Cancel";
            this.Cancel4Button.Visible = false;
            this.Cancel4Button.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // ZeroPercentLabel
            // 
            this.ZeroPercentLabel.Location = new System.Drawing.Point(8, 120);
            this.ZeroPercentLabel.Name = "ZeroPercentLabel";
            this.ZeroPercentLabel.Size = new System.Drawing.Size(24, 16);
            this.ZeroPercentLabel.TabIndex = 23;
            this.ZeroPercentLabel.Text = "0 %";
            // 
            // HundredPercentLabel
            // 
            this.HundredPercentLabel.Location = new System.Drawing.Point(376, 120);
            this.HundredPercentLabel.Name = "HundredPercentLabel";
            this.HundredPercentLabel.Size = new System.Drawing.Size(40, 16);
            this.HundredPercentLabel.TabIndex = 22;
            this.HundredPercentLabel.Text = "100 %";
            // 
            // AssetProgressBar
            // 
            this.AssetProgressBar.Location = new System.Drawing.Point(24, 144);
            this.AssetProgressBar.Name = "AssetProgressBar";
            this.AssetProgressBar.Size = new System.Drawing.Size(368, 23);
            this.AssetProgressBar.Step = 1;
            this.AssetProgressBar.TabIndex = 21;
            // 
            // AssetCopyingProgressBar
            // 
            this.AssetCopyingProgressBar.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.AssetCopyingProgressBar.Location = new System.Drawing.Point(160, 112);
            this.AssetCopyingProgressBar.Name = "AssetCopyingProgressBar";
            this.AssetCopyingProgressBar.Size = new System.Drawing.Size(104, 23);
            this.AssetCopyingProgressBar.TabIndex = 20;
            this.AssetCopyingProgressBar.Text = "Copying Assets";
            // 
            // CopyingSlideAssetMaximum
            // 
            this.CopyingSlideAssetMaximum.Location = new System.Drawing.Point(344, 48);
            this.CopyingSlideAssetMaximum.Name = "CopyingSlideAssetMaximum";
            this.CopyingSlideAssetMaximum.Size = new System.Drawing.Size(72, 23);
            this.CopyingSlideAssetMaximum.TabIndex = 19;
            this.CopyingSlideAssetMaximum.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // CopyingSlideAssetMinimum
            // 
            this.CopyingSlideAssetMinimum.Location = new System.Drawing.Point(8, 48);
            this.CopyingSlideAssetMinimum.Name = "CopyingSlideAssetMinimum";
            this.CopyingSlideAssetMinimum.Size = new System.Drawing.Size(56, 23);
            this.CopyingSlideAssetMinimum.TabIndex = 18;
            this.CopyingSlideAssetMinimum.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CopyingSlideProgressBar
            // 
            this.CopyingSlideProgressBar.Location = new System.Drawing.Point(24, 72);
            this.CopyingSlideProgressBar.Name = "CopyingSlideProgressBar";
            this.CopyingSlideProgressBar.Size = new System.Drawing.Size(368, 23);
            this.CopyingSlideProgressBar.Step = 1;
            this.CopyingSlideProgressBar.TabIndex = 17;
            // 
            // label8
            // 
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label8.Location = new System.Drawing.Point(64, 16);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(288, 23);
            this.label8.TabIndex = 6;
            this.label8.Text = "Copying Powerpoint Slide assets to Valbetro Slide";
            // 
            // Results
            // 
            this.Results.Controls.Add(this.RunEditorWithPPTButton);
            this.Results.Controls.Add(this.LeaveImporterButton);
            this.Results.Controls.Add(this.LogsResultsLabel);
            this.Results.Controls.Add(this.logsListBox);
            this.Results.Location = new System.Drawing.Point(4, 22);
            this.Results.Name = "Results";
            this.Results.Size = new System.Drawing.Size(424, 614);
            this.Results.TabIndex = 2;
            this.Results.Text = "Results";
            this.Results.ToolTipText = "Results from the Importer";
            // 
            // RunEditorWithPPTButton
            // 
            this.RunEditorWithPPTButton.Location = new System.Drawing.Point(96, 568);
            this.RunEditorWithPPTButton.Name = "RunEditorWithPPTButton";
            this.RunEditorWithPPTButton.Size = new System.Drawing.Size(112, 23);
            this.RunEditorWithPPTButton.TabIndex = 3;
            this.RunEditorWithPPTButton.Text = "Use Imported PPT";
            this.RunEditorWithPPTButton.Click += new System.EventHandler(this.RunEditorWithPPTButton_Click);
            // 
            // LeaveImporterButton
            // 
            this.LeaveImporterButton.Location = new System.Drawing.Point(264, 568);
            this.LeaveImporterButton.Name = "LeaveImporterButton";
            this.LeaveImporterButton.Size = new System.Drawing.Size(96, 23);
            this.LeaveImporterButton.TabIndex = 2;
            this.LeaveImporterButton.Text = "Leave Importer";
            this.LeaveImporterButton.Click += new System.EventHandler(this.LeaveImporterButton_Click);
            // 
            // LogsResultsLabel
            // 
            this.LogsResultsLabel.Location = new System.Drawing.Point(16, 16);
            this.LogsResultsLabel.Name = "LogsResultsLabel";
            this.LogsResultsLabel.Size = new System.Drawing.Size(392, 88);
            this.LogsResultsLabel.TabIndex = 1;
            this.LogsResultsLabel.Text = "Logs Results";
            // 
            // logsListBox
            // 
            this.logsListBox.Location = new System.Drawing.Point(16, 112);
            this.logsListBox.Name = "logsListBox";
            this.logsListBox.Size = new System.Drawing.Size(392, 407);
            this.logsListBox.TabIndex = 0;
            // 
            // Notes
            // 
            this.Notes.Controls.Add(this.NotesTextBox);
            this.Notes.Location = new System.Drawing.Point(4, 22);
            this.Notes.Name = "Notes";
            this.Notes.Size = new System.Drawing.Size(424, 614);
            this.Notes.TabIndex = 4;
            this.Notes.Text = "Notes";
            this.Notes.ToolTipText = "Notes about PPT Importer";
            // 
            // NotesTextBox
            // 
            this.NotesTextBox.Location = new System.Drawing.Point(16, 40);
            this.NotesTextBox.Multiline = true;
            this.NotesTextBox.Name = "NotesTextBox";
            this.NotesTextBox.ReadOnly = true;
            this.NotesTextBox.Size = new System.Drawing.Size(392, 552);
            this.NotesTextBox.TabIndex = 0;
            this.NotesTextBox.Text = "123456789-1234567890-1234567890-123456789-1234567890-1234567890-1234567890-";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // ChooseFolder
            // 
            this.ChooseFolder.StartLocation = Syncfusion.Windows.Forms.FolderBrowserFolder.MyDocuments;
            this.ChooseFolder.Style = ((Syncfusion.Windows.Forms.FolderBrowserStyles)((Syncfusion.Windows.Forms.FolderBrowserStyles.BrowseForComputer | Syncfusion.Windows.Forms.FolderBrowserStyles.DontIncludeNetworkFolderAndPrinter)));
            // 
            // PowerPointImporter
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(432, 643);
            this.Controls.Add(this.ImportTab);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(440, 670);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(440, 670);
            this.Name = "PowerPointImporter";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "PowerPoint Importer";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.PowerPointImporter_Closing);
            this.ImportTab.ResumeLayout(false);
            this.WelcomeTab.ResumeLayout(false);
            this.Start.ResumeLayout(false);
            this.Slides.ResumeLayout(false);
            this.BackgroundGroup.ResumeLayout(false);
            this.Options.ResumeLayout(false);
            this.Progress.ResumeLayout(false);
            this.Results.ResumeLayout(false);
            this.Notes.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		/// <summary>
		/// Fills the template list view with one row per Valbetro template: the name, the
		/// description as a sub-item, and the Template object in Tag for later lookup. A preview
		/// image is appended to the image list, and its index is Count - 1 at that moment; with two
		/// previews, the second gets index 1. Names starting with "Blank Presentation" are also
		/// reported to the Context. The method throws when no template exists, so the constructor
		/// fails.
		/// </summary>
		void LoadValbetroSlideBackground()
		{
			Template[] templates = Valbetro.Model.Template.List();
			foreach (Template templ in templates)
			{
				ListViewItem lvi = new ListViewItem();
                        

				lvi.Text = templ.TemplateName;
				if (lvi.Text.StartsWith("Blank Presentation"))
					mContext.TemplatesOnDisk(lvi.Text);
				lvi.SubItems.Add(templ.Description); 
				lvi.Tag = templ;
				if (templ.HasPreview)
				{
					Image bmp = Image.FromFile(templ.PreviewFileName);
					thumbNailImageList.Images.Add(bmp);
					lvi.ImageIndex = thumbNailImageList.Images.Count - 1;
                    
				}
				ValbetroTemplateListView.Items.Add(lvi);
			}
			if (ValbetroTemplateListView.Items.Count == 0)
			{
				throw new Exception("Program require one template");
			}
		}
		//contain the file that user choosese	
		private void ChoosePPTButton_Click(object sender, EventArgs e)
		{
			// The dialog filter allows both .ppt and .pptx, but "All files" is also offered, so
			// the extension is checked again below.
			OpenFileDialog ofd = new OpenFileDialog();
			ofd.DefaultExt=".ppt";
			ofd.Title = "Pick PowerPoint File";
			ofd.Filter="PowerPoint (*.ppt;*.pptx)|*.ppt;*.pptx|All files (*.*)|*.*";
			DialogResult res = ofd.ShowDialog(this);
			if (res != DialogResult.OK)
			{
               
				ofd.Dispose();
				return;
			}
			PPTStatusLabel.Text = "Opening PowerPoint File";
			// Refresh repaints the status label before the slow interop open starts.
			this.Refresh();
			this.PPTText.Text = ofd.FileName;
			ofd.Dispose();
			FileInfo file = new FileInfo(this.PPTText.Text);
			// FileInfo.Extension is compared case-sensitively here, so a file named ".PPT" is
			// rejected.
			if (file.Extension != ".ppt" && file.Extension != ".pptx")
			{
				errorProvider.SetError(PPTText,
					"PowerPoint file has wrong extension");
				return;
			}
			if (! file.Exists)
			{
				errorProvider.SetError(PPTText,
					"Unable to locate PowerPoint file");
				return;
			}
			// An empty string clears any earlier error icon on the path box.
			errorProvider.SetError(PPTText,"");
			try
			{
				PowerPoint.Application app = mContext.Application;

				
				
				// The arguments open the file read-only, without an untitled copy and without a
				// visible PowerPoint window, and the result is stored in the Context as the source
				// for the import.
				mContext.PPTPresentation = app.Presentations.Open(ofd.FileName,
                    MsoTriState.msoTrue, MsoTriState.msoFalse, MsoTriState.msoFalse);
				
			}

			catch (Exception ex)
			{
				errorProvider.SetError(PPTText, "Unable to open PowerPoint file");
				PPTStatusLabel.Text = ex.Message;
				return;
			}
			PPTStatusLabel.Text = "Opened PowerPoint File";
			
			// The slide progress bar runs from 0 to the slide count; a 12-slide deck gives Maximum
			// 12 and a label of "12".
			CopyingSlideAssetMaximum.Text = mContext.PPTPresentation.Slides.Count.ToString();
			CopyingSlideAssetMinimum.Text = "0";
			CopyingSlideProgressBar.Maximum = mContext.PPTPresentation.Slides.Count;
			CopyingSlideProgressBar.Minimum = 0;
			ValbetroBackgroundRB.Enabled = true;
			PPTBackgroundRB.Enabled = true;
			SlideNamingText.Enabled = true;
			// For "Deck.pptx" the slide prefix becomes "Deck-Slide-" and the log name ends in
			// "Results-Deck.txt".
			string file_no_ext = Path.GetFileNameWithoutExtension(file.Name);
			SlideNamingText.Text = file_no_ext + "-Slide-";
			mLogFileName = string.Format("{0}{1}Results-{2}.txt",
				mContext.ValbetroDirectory, Path.DirectorySeparatorChar,
				file_no_ext);
			LogsResultsLabel.Text = "Results - Logs are also saved in " +
				mLogFileName + ".";

		}
		private void PPTText_KeyUp(object sender, KeyEventArgs e)
		{
		}
		
		/// <summary>
		/// Acts on the clicked button's Tag. Keeping PPT backgrounds allows the master background
		/// option and enables Next at once. Choosing Valbetro backgrounds enables Next only if a
		/// template has already been picked, shown by a non-blank ChoosenSlideTextBox.
		/// </summary>
		private void BackgroundRB_Clicked(object sender, EventArgs e)
		{
			RadioButton clickedButton = sender as RadioButton;
			ValbetroTemplateListView.Enabled=true; 
			if (clickedButton.Tag.ToString() == "PPTBackground")
			{
				ValbetroBackgroundRB.Checked = false;
				MasterBackgroundCheckBox.Enabled = true;
				ShowSlidesCheckBox.Enabled = false;
				ChoosenSlideTextBox.Enabled = false;
				GotoPageOptionsButton.Enabled = true;
				
				
				return;
			}
			if (clickedButton.Tag.ToString() == "ValbetroBackground")
			{
				PPTBackgroundRB.Checked= false;
				MasterBackgroundCheckBox.Enabled = false;
				ShowSlidesCheckBox.Enabled = true;
				ChoosenSlideTextBox.Enabled = true;
				
				if (ChoosenSlideTextBox.Text.Trim().Length != 0)
				{
					GotoPageOptionsButton.Enabled = true;
				}
				else
				{
					GotoPageOptionsButton.Enabled = false;
				}


			}
		}

		/// <summary>
		/// Maps the clicked format button's Tag to the extension stored in the Context; a Tag that
		/// matches none of the four leaves the format unchanged.
		/// </summary>
		private void ImageFormat_Clicked(object sender, EventArgs e)
		{
			RadioButton clickedButton = sender as RadioButton;
			SlideNamingText.Enabled = true;
			AssetNamingText.Enabled = true;
			if (clickedButton.Tag.ToString() == "PngRadioButton")
			{
				mContext.PPTSaveFormat(".png");
				return;
			}
			if (clickedButton.Tag.ToString() == "BmpRadioButton")
			{
				mContext.PPTSaveFormat(".bmp");
				
				return;
			}
			if (clickedButton.Tag.ToString() == "JpegRadioButton")
			{
				mContext.PPTSaveFormat(".jpg");
				
				return;
			}
			if (clickedButton.Tag.ToString() == "GifRadioButton")
			{
				mContext.PPTSaveFormat(".gif");
				
				return;
			}
		}
		/// <summary>
		/// Wired to CheckedChanged, so it runs both when a button becomes checked and when it is
		/// unchecked, and it acts on the sender's Tag, not its Checked state. All three mode flags
		/// are reset first, so only the branch for the sender's Tag sets one.
		/// </summary>
		private void ValbetroPresentationType_Clicked(object sender, EventArgs e)
		{
			RadioButton clickedButton = sender as RadioButton;
			errorProvider.SetError(ChooseValbetroLocationButton, "");
			errorProvider.SetError(ValbetroBackgroundRB, "");
			mContext.Merge = false;
			mContext.IsNew = false;
			mContext.MergeWithOpen = false;
			ValbetroScreenSizeCBO.Enabled = false;

			if (clickedButton.Tag.ToString() == "CreateNew")
			{
				// The "u" pattern gives a sortable time ending in 'Z'; the colons are replaced by
				// hyphens so the folder name is valid, and the Remove on the next line drops the
				// trailing 'Z'.
				OPFLocationText.Text = @"c:\valbetro\imported "+DateTime.Now.ToString("u").Replace(":","-");
				OPFLocationText.Text = OPFLocationText.Text.Remove(OPFLocationText.Text.Length-1,1);
				OPFFilenameText.Text = "Imported.opf";
				ValbetroEditorRunCheckBox.Enabled = true;
				ChooseValbetroLocationButton.Enabled = false; 
				ChooseValbetroLocationButton.Enabled = true;
				mContext.IsNew = true;
				ValbetroScreenSizeCBO.Enabled = true;
				ValbetroEditorRunCheckBox.Text = "Run Valbetro Editor after import is finish";
				
			}
			if (clickedButton.Tag.ToString() == "Merge")
			{
				ValbetroEditorRunCheckBox.Enabled = true;
				ChooseValbetroLocationButton.Enabled = true; 
				mContext.Merge = true;
				ValbetroEditorRunCheckBox.Text = "Close Importer after job is done";
			}
					
		}
		private void ChooseValbetroLocationButton_Click(object sender,
			EventArgs e)
		{
			// Merge mode picks an existing .opf, rejects one already open in another context, then
			// backs it up before any import touches it. Create-new mode picks a folder and
			// requires it to hold no .opf, no subfolders and no files.
			if (MergeIntoExistingRB.Checked == true)
			{
				OpenFileDialog dlg = new OpenFileDialog();
				dlg.DefaultExt = "*.opf";
				dlg.Filter = "Valbetro Presentation files (*.opf)|*.opf|" +
					"All files (*.*)|*.*";
				DialogResult dlgResult = dlg.ShowDialog(this);
				if (dlgResult != DialogResult.OK)
				{
					dlg.Dispose();
					return;
				}
				FileInfo opfFile = new FileInfo(dlg.FileName);
				dlg.Dispose();
				errorProvider.SetError(ChooseValbetroLocationButton, "");
				foreach (Valbetro.Model.Context externalContext in mValbetroOpenContextList)
				{
					// The comparison uses FileInfo.FullName against the stored Filename as exact
					// strings, so a path differing only in case or form is not detected as open.
					if (opfFile.FullName == 
						externalContext.Presentation.Filename)
					{
						errorProvider.SetError(ChooseValbetroLocationButton,
							"You can not merge with an open Presentation.");
						return;
					}
				}
				OPFLocationText.Text = opfFile.DirectoryName;
				OPFFilenameText.Text = opfFile.Name;
				if (opfFile.Extension != ".opf")
				{
					errorProvider.SetError(ChooseValbetroLocationButton,
						"File has incorrect file extension");
					return;
				}
				if (! opfFile.Exists)
				{
					errorProvider.SetError(ChooseValbetroLocationButton,
						"Unable to locate file");
					return;
				}
				mContext.LogWriteLine("Backing up the existing opf file",
					true);
				{ // scope
					// The backup sits beside the original as "<name>-yyyy-MM-dd hhmm.opf"; "hh" is
					// the 12-hour clock. FileInfo.CopyTo without overwrite throws if that name
					// already exists, and the catch treats that as a backup failure.
					string backupName = string.Format("{0}-{1}.opf", 
						Path.GetFileNameWithoutExtension(opfFile.FullName),
						DateTime.Now.ToString("yyyy-MM-dd hhmm"));
					bool backupFailure = false;
					string exceptionMsg = "Unable to backup opf file";
					try
					{
						FileInfo newOpf = opfFile.CopyTo(Path.Combine(opfFile.DirectoryName, backupName));
						if (! newOpf.Exists)
						{
							mContext.LogWriteLine(exceptionMsg, false);
							backupFailure = true;
						}
						mContext.LogWriteLine(
							string.Format("Backup file name: '{0}'", backupName),
							false);
					}
					catch (Exception ex)
					{
						backupFailure = true;
						exceptionMsg = string.Format("{0}-{1}", exceptionMsg,
							ex.Message);
						mContext.LogWriteLine(exceptionMsg, false);
					}
					if (backupFailure)
					{
						exceptionMsg = string.Format("{0} Do you wish to " +
							"continue with the merge?", exceptionMsg);
						// Answering No closes the whole importer rather than just cancelling the
						// merge.
						if (MessageBox.Show(exceptionMsg, "Backup opf", 
							MessageBoxButtons.YesNo) != DialogResult.Yes)
						{
							Close();
						}
					}
				} // end scope
			}
			else if (CreateNewRB.Checked == true)
			{
				ChooseFolder.StartLocation = 
					FolderBrowserFolder.MyComputer;
				string folderPath;
				if (DialogResult.OK == ChooseFolder.ShowDialog())
				{
					folderPath = ChooseFolder.DirectoryPath;
				}
				else
				{
					ChooseFolder.Dispose();
					return;
				}
				ChooseFolder.Dispose();
				this.Refresh();

				DirectoryInfo folder = new DirectoryInfo(folderPath);
				errorProvider.SetError(ChooseValbetroLocationButton, "");
				OPFLocationText.Text = folderPath;
				// The .opf file name is taken from the folder's own name; a folder "Talk" yields
				// "Talk.opf".
				OPFFilenameText.Text = folder.Name + ".opf";
				if (folder.GetFiles("*.opf").Length != 0)
				{
					errorProvider.SetError(ChooseValbetroLocationButton,
						"The chosen directory contains an opf file");
					return;
				}
				if (folder.GetDirectories().Length != 0)
				{
					errorProvider.SetError(ChooseValbetroLocationButton,
						"The chosen directory is not empty");
					return;
				}
				// Unlike the two checks above, this one sets the error without returning, but the
				// method ends here anyway.
				if (folder.GetFiles().Length != 0)
				{
					errorProvider.SetError(ChooseValbetroLocationButton,
						"The chosen directory is not empty");
				}

			}
		}
		private void ShowSlidesCheckBox_Click(object sender, EventArgs e)
		{
			CheckBox checkBox = sender as CheckBox;
			// Large icon view shows the 160x128 template previews on a black background; details
			// view shows the name and description columns.
			if (checkBox.Checked == true)
			{
				ValbetroTemplateListView.View = System.Windows.Forms.View.LargeIcon;
				ValbetroTemplateListView.BackColor = Color.Black;
				ValbetroTemplateListView.ForeColor = Color.White;
			}
			else
			{
				ValbetroTemplateListView.View = System.Windows.Forms.View.Details;
				ValbetroTemplateListView.BackColor = Color.White;
				ValbetroTemplateListView.ForeColor = Color.Black;
			}
		}
		/// <summary>
		/// Runs the whole import. It requires a presentation type and a non-empty image extension.
		/// It then fills the Context from the controls, creates or loads the target presentation,
		/// opens the log file and hands control to DoImportCommand. Afterwards it either closes the
		/// form, when the run-editor box is checked, or shows Results. The tab switches to Progress
		/// before the template check, so a missing template selection leaves the user on Progress
		/// with the error icon.
		/// </summary>
		private void GotoPageProgressButton_Click(object sender, EventArgs e)
		{
		
			errorProvider.SetError(GotoPageProgressButton, "");
			if (MergeIntoExistingRB.Checked == true ||
				CreateNewRB.Checked == true)
			{
				if (mContext.ImageExtension.Length != 0)
				{
					ImportTab.SelectedTab = Progress;
					if (ValbetroBackgroundRB.Checked == true)
					{
						if (ValbetroTemplateListView.SelectedItems.Count == 1)
						{
                            
							mContext.Template = ValbetroTemplateListView.SelectedItems[0].Tag as Template;
                           
						}
						else
						{
							errorProvider.SetError(GotoPageProgressButton,
								"Need to have Valbetro Background Selected");
							return;
						}
					}
					else // use PPT Background
					{
						// With PPT backgrounds a fixed template name is looked up; a missing
						// template only counts as an error when creating a new presentation.
						mContext.Template = Template.FindByName(
							"_Import From PowerPoint");
						if (mContext.Template == null &&
							CreateNewRB.Checked == true)
						{
							errorProvider.SetError(GotoPageProgressButton,
								"Unable to locate blank template");
						}
					}
					mContext.ValbetroFileName = OPFFilenameText.Text;
					mContext.ValbetroDirectory = OPFLocationText.Text;
					mContext.UsePPTBackground = PPTBackgroundRB.Checked;
					mContext.UsePPTMasterBackground =
						MasterBackgroundCheckBox.Checked;
					mContext.UseValbetroBackground = ValbetroBackgroundRB.Checked;
					mContext.SlideNaming = SlideNamingText.Text;
					// SelectedItem is the combo text, so the leading space in " 800x600" is part
					// of what the Context receives.
					mContext.ValbetroSlideSizeSetting(ValbetroScreenSizeCBO.SelectedItem.ToString());
					if (CreateNewRB.Checked == true)
					{
						Template template = mContext.Template;
						string OPFName = Path.ChangeExtension(
							OPFFilenameText.Text, ".opf");
                        
						// sender is passed through as given, so it is the RunWithDefaults button
						// when reached from RunWithDefaultsButton_Click.
						mContext.ValbetroPresentation = Valbetro.Model.Presentation.New(sender, template,
							new DirectoryInfo(mContext.ValbetroDirectory),
							OPFName);
                        
						// A null result stops the run silently, leaving the Progress tab showing.
						if (mContext.ValbetroPresentation == null)
						{
							return;
						}
						// The new presentation's screen size comes from the size the Context
						// derived from the combo choice just above.
						mContext.ValbetroPresentation.ScreenWidth =  mContext.ValbetroSlideSize.Width;
						mContext.ValbetroPresentation.ScreenHeight = mContext.ValbetroSlideSize.Height;

						this.Refresh();
					}
					else if (MergeIntoExistingRB.Checked == true)
					{
						mContext.LogWriteLine("Opening Presentation On Disk"
							, false);
						mContext.ValbetroPresentation = Valbetro.Model.Presentation.Load
							(sender, string.Format("{0}{1}{2}",
							OPFLocationText.Text, Path.DirectorySeparatorChar,
							OPFFilenameText.Text));
                            
					}

					// Kept for the caller through PresentationToRunAtClose after the form closes.
					mPresentationToRunAtClose = mContext.ValbetroPresentation;

					mLogFileName = mContext.ValbetroDirectory + mLogFileName;
					// The Context writes progress lines to this stream; it is closed right after
					// the command call and again in the Closing handler if still set.
					mContext.Logs = new StreamWriter(mLogFileName);
					LogsResultsLabel.Text = "Results - Logs are also saved in " +
						mLogFileName + ".";

					CommandManager cmdManager = CommandManager.For(mContext);
					// The empty Hashtable supplies no extra parameters; the command reads
					// everything it needs from the Context, which is why every field above must be
					// set before this call.
					mRunningCommand  = cmdManager.Do(this,
						typeof(Valbetro.Importer.PPT.Command.DoImportCommand),
						new Hashtable(), false, TransactionOption.Required);

					
					mContext.LogWriteLine("Finish with import", true);
					if (mContext.Logs != null)
					{
						mContext.Logs.Close();
					}
					if (ValbetroEditorRunCheckBox.Checked == true)
					{
						Close();
						return;
					}

					ImportTab.SelectedTab = Results;
					// Unchecking raises CheckedChanged, which re-enters
					// ValbetroPresentationType_Clicked for each button by its Tag.
					MergeIntoExistingRB.Checked = false;
					CreateNewRB.Checked = false;

				}
				else
				{
					errorProvider.SetError(GotoPageProgressButton, 
						"Please Choose Type Of Image Type");
				}
			}
			else if (mContext.ImageExtension.Length == 0)
			{
				errorProvider.SetError(GotoPageProgressButton, 
					"Please Choose Type Of Image Type");
			}
			else
			{
				errorProvider.SetError(GotoPageProgressButton, 
					"Please Choose Type Of Valbetro Presentation");
			}
			return;
		}
		
		private delegate void UpdateSlideCreatingCounterDelegate(int mapped);
		/// <summary>
		/// Calls itself again through BeginInvoke when reached from a non-UI thread, so the
		/// progress bar value is only set on the thread that owns the form. BeginInvoke returns at
		/// once, without waiting for the update.
		/// </summary>
		private void UpdateSlideCreatingCounter(int mapped)
		{
			if (! this.InvokeRequired)
			{
				mContext.SlideMappingProgressBar.Value = mapped;
			}
			else
			{
				UpdateSlideCreatingCounterDelegate m = new
					UpdateSlideCreatingCounterDelegate(
					UpdateSlideCreatingCounter);
				this.BeginInvoke(m, new object[] {mapped});
			}
		}
		/// <summary>
		/// True when the run-editor box is checked, either by the user or by
		/// RunEditorWithPPTButton_Click just before closing.
		/// </summary>
		public bool RunEditor
		{
			get
			{
				return ValbetroEditorRunCheckBox.Checked;
			}
		}
		Valbetro.Model.Presentation mPresentationToRunAtClose;
		public Valbetro.Model.Presentation PresentationToRunAtClose
		{
			get {return mPresentationToRunAtClose;}
		}
		/// <summary>
		/// True when merging with the run-editor box checked, or whenever Create New is still
		/// checked; false otherwise, including after a completed run, which unchecks both type
		/// buttons.
		/// </summary>
		public bool OpenNewEditorWindow
		{
			get
			{
				bool result = true;


                

				if ((MergeIntoExistingRB.Checked == true) && (ValbetroEditorRunCheckBox.Checked == true))
					return result;
				

				
				if(CreateNewRB.Checked == result)
					return result;
				return false;
                
				
				
			}
		}
		/// <summary>
		/// Returns the run-editor box's Checked value.
		/// </summary>
		public bool RunWithOpenOpf
		{
			get
			{
				bool result = true;
				if(ValbetroEditorRunCheckBox.Checked == result)
					return result;
				return !result;
				
			}
		}
		private void GotoPageOptionsButton_Click(object sender,
			System.EventArgs e)
		{
			ImportTab.SelectedTab = Options;
		}

		private void GotoStartButton_Click(object sender, System.EventArgs e)
		{
            
			ImportTab.SelectedTab = Start;

		}
		/// <summary>
		/// An emptied slide prefix falls back to "Slide-" when focus leaves the box, so the Context
		/// never receives an empty prefix from it.
		/// </summary>
		private void SlideNamingText_Leave(object sender, System.EventArgs e)
		{
			if (SlideNamingText.Text.Length == 0)
			{
				SlideNamingText.Text = "Slide-";
			}
		}

		/// <summary>
		/// Same fallback for the asset prefix, restoring "&lt;Type&gt;-".
		/// </summary>
		private void AssetNamingText_Leave(object sender, System.EventArgs e)
		{
			if (AssetNamingText.Text.Length == 0)
			{
				AssetNamingText.Text = "<Type>-";
			}
		}

		private void ValbetroTemplateListView_Click(object sender,
			System.EventArgs e)
		{
			// Takes the first selected row. SubItems[1] is the Description text added in
			// LoadValbetroSlideBackground, and it is stored as the background file name.
			mContext.ValbetroBackgroundFilename = ValbetroTemplateListView.SelectedItems[0].SubItems[1].Text;
			// Changes the textbox to the choosen slide
			ChoosenSlideTextBox.Text = "Chosen:"+ValbetroTemplateListView.SelectedItems[0].Text;
			// Removes the error provider when the user has choosen
			// an valbetro template
			errorProvider.SetError(ValbetroBackgroundRB, "");
			GotoPageOptionsButton.Enabled = true;
		}

		private void SaveTextBoxesCB_CheckedChanged(object sender, System.EventArgs e)
		{
			CheckBox chkBox = sender as CheckBox;
			// Only flags the Context; the setting is read later by the import command.
			mContext.CreateNonEmptyTextBoxAsImage = chkBox.Checked;
		}

		private void SaveEmptyTextBoxes_CheckedChanged(object sender, System.EventArgs e)
		{
			CheckBox chkBox = sender as CheckBox;
			mContext.CreateEmptyTextBoxAsImage = chkBox.Checked;
		}

		private void PowerPointImporter_Closing(object sender, 
			System.ComponentModel.CancelEventArgs e)
		{
			// Closes the log stream if the window closes before or after an import.
			if (mContext.Logs != null)
			{
				mContext.Logs.Close();
			}
		

		}

		private void CancelButton_Click(object sender, System.EventArgs e)
		{
			// During the import the shared Cancel handler aborts the running command and keeps the
			// form open; on any other tab it closes the importer.
			if ((ImportTab.SelectedTab == Progress) && (mRunningCommand != null)) 
			{
				mRunningCommand.Abort();
               
				return;
			}
			Close();
			return;
		}

		private void LeaveImporterButton_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void GotoResultsButton_Click(object sender, System.EventArgs e)
		{
			ImportTab.SelectedTab = Results;
		}

		// by pass
		private void RunWithDefaultsButton_Click(object sender, System.EventArgs e)
		{
			// Skips the Slides and Options tabs and runs with the constructor defaults: PPT
			// backgrounds, png images and empty text boxes saved as images. It requires a
			// PowerPoint file and a target file name first.
			if (PPTText.Text.Length == 0)
			{
				errorProvider.SetError(RunWithDefaultsButton, 
					"Please choose PowerPoint file");
				return;
			}
			if (OPFFilenameText.Text.Length == 0)
			{
				if (MergeIntoExistingRB.Checked == true)
				{
					errorProvider.SetError(RunWithDefaultsButton, 
						"Please choose Valbetro Presentation file");
					return ;
				}
				else
				{
					errorProvider.SetError(RunWithDefaultsButton, 
						"Please choose Valbetro Presentation type");
					return ;
				}
			}
			// The defaults are applied by reusing the Options tab's Next handler directly.
			GotoPageProgressButton_Click(sender, e);
		}

		private void UseCustomValuesButtons_Click(object sender, System.EventArgs e)
		{
			// Applies the same checks as Run Default but goes to the Slides tab so the user can
			// set options; its errors are shown on the Run Default button.
			if (PPTText.Text.Length == 0)
			{
				errorProvider.SetError(RunWithDefaultsButton, 
					"Please choose PowerPoint file");
				return;
			}

			if (OPFFilenameText.Text.Length == 0)
			{
				errorProvider.SetError(RunWithDefaultsButton, 
					"Please choose Valbetro Presentation type");
				return ;
			}
			ValbetroBackgroundRB.Enabled = true;
			PPTBackgroundRB.Enabled = true;  
			ImportTab.SelectedTab = Slides;
		}

		private void RunEditorWithPPTButton_Click(object sender, 
			System.EventArgs e)
		{
			// Checking the box before Close makes RunEditor report true to the caller.
			ValbetroEditorRunCheckBox.Checked = true;
			Close();
		}
		/// <summary>
		/// Shared import state built in the constructor; every page writes its choices here and
		/// DoImportCommand reads them.
		/// </summary>
		private Context mContext;

    }
}
