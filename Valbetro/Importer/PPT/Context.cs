/*
 * Holds the settings and shared objects of one PowerPoint import: background and merge options,
 * output file and folder, image format, slide naming, text box handling, progress bars, log sinks,
 * target slide size with button positions, and the PowerPoint application and presentations. Other
 * import code reads and writes these through properties. Several values stay at defaults until a
 * setter runs: ImageFormat is null until PPTSaveFormat, and ButtonLocation is empty and
 * ValbetroSlideSize is 0x0 until ValbetroSlideSizeSetting. PowerPoint is started on first read of
 * Application and quit by Dispose.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections;

using Valbetro.Model;
using PowerPoint;

namespace Valbetro.Importer.PPT
{
	/// <summary>
	/// Context of the application
	/// </summary>
	public class Context : Util.Command.IContext, System.IDisposable
	{
		#region Public Internal and Protected Enum, Const, Types
		/// <summary>
		/// Keys of the button position table; ValbetroSlideSizeSetting places every member except
		/// None, so a lookup of None yields null.
		/// </summary>
		public enum ButtonName
		{
			None,
			Left,
			Right,
			Up,
			Down,
			ButtonBar
		}
		#endregion

		// Options
		private bool mUseValbetroBackground = false;
		private string mValbetroBackgroundFilename;
		private bool mUsePPTBackground;
		private bool mUsePPTMasterBackground = false;

		private bool mIsNew = false;
		private bool mMerge = false;
		private bool mMergeWithOpen = false;

		private string mValbetroFileName;
		private string mValbetroDirectory;
		private Form mForm;

		private Valbetro.Model.Template mTemplate = null;

		private ArrayList mTemplateFiles = new ArrayList();

		private System.Drawing.Imaging.ImageFormat mImageFormat = null;
		private PowerPoint.PpShapeFormat mPPTImageFormat;
		private string mImageExtension = "";

		/// <summary>
		/// Maps ButtonName to Point; filled by ValbetroSlideSizeSetting and handed out only as a
		/// copy.
		/// </summary>
		private Hashtable mButtonLocation = new Hashtable(1);

		private ProgressBar mAssetProgressBar = null;
		private ProgressBar mSlideAssetProgressBar = null;
		private ProgressBar mSlideMappingProgressBar = null;

		private string mSlideNamingFormat;

		private bool mCreateEmptyTextBoxAsImage = false;
		private bool mCreateNonEmptyTextBoxAsImage = false;

		private Size mValbetroSlideSize;
		private string mTemplateSize;

		private System.IO.StreamWriter mLogs = null;
		private ListBox mLogsHandle = null;

		private PowerPoint.Application mApplication = null;
		private Valbetro.Model.Presentation mValbetroPresentation = null;
		private PowerPoint.Presentation mPPTPresentation = null;

		public Context(Form form)
		{
			mForm = form;
		}

		public bool UseValbetroBackground
		{
			set { mUseValbetroBackground = value; }
			get { return mUseValbetroBackground; }
		}

		public string ValbetroBackgroundFilename
		{
			set { mValbetroBackgroundFilename = value; }
			get { return mValbetroBackgroundFilename; }
		}

		public bool UsePPTBackground
		{
			set { mUsePPTBackground = value; }
			get { return mUsePPTBackground; }
		}

		public bool UsePPTMasterBackground
		{
			set { mUsePPTMasterBackground = value; }
			get { return mUsePPTMasterBackground; }
		}

		public bool IsNew
		{
			set { mIsNew = value; }
			get { return mIsNew; }
		}

		public bool Merge
		{
			set { mMerge = value; }
			get { return mMerge; }
		}

		public bool MergeWithOpen
		{
			set { mMergeWithOpen = value; }
			get { return mMergeWithOpen; }
		}

		public string ValbetroFileName
		{
			set { mValbetroFileName = value; }
			get { return mValbetroFileName; }
		}
		
		public string ValbetroDirectory
		{
			set { mValbetroDirectory = value; }
			get { return mValbetroDirectory; }
		}

		public Form Form
		{
			get { return mForm; }
		}

		public Valbetro.Model.Template Template
		{
			set { mTemplate = value; }
			get { return mTemplate; }
		}

		public System.Drawing.Imaging.ImageFormat ImageFormat
		{
			get { return mImageFormat; }
		}

		public PowerPoint.PpShapeFormat PPTImageFormat
		{
			get { return mPPTImageFormat; }
		}

		public string ImageExtension
		{
			get { return mImageExtension; }
		}

		/// <summary>
		/// Sets the extension, the PowerPoint export format and the System.Drawing format together
		/// so they match. The match is exact and case-sensitive: ".png" is accepted, but ".PNG" or
		/// ".jpeg" throw.
		/// </summary>
		public void PPTSaveFormat(string extension)
		{
			mImageExtension = extension;
			if (extension == ".png")
			{
				mPPTImageFormat = PpShapeFormat.ppShapeFormatPNG;
				mImageFormat = System.Drawing.Imaging.ImageFormat.Png;
			}
			else if (extension == ".bmp")
			{
				mPPTImageFormat = PpShapeFormat.ppShapeFormatBMP;
				mImageFormat = System.Drawing.Imaging.ImageFormat.Bmp;
			}
			else if (extension == ".jpg")
			{
				mPPTImageFormat = PpShapeFormat.ppShapeFormatJPG;
				mImageFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
			}
			else if (extension == ".gif")
			{
				mPPTImageFormat = PpShapeFormat.ppShapeFormatGIF;
				mImageFormat = System.Drawing.Imaging.ImageFormat.Gif;
			}
			else
			{
				// On an unknown extension only the extension is cleared; the two formats keep what
				// an earlier call set, or null and the enum default before any call.
				mImageExtension = "";
				throw new System.ArgumentException("Unknown image file extension " +
					extension, "extension");
			}
		}

		/// <summary>
		/// Assets exported progress bar
		/// </summary>
		public ProgressBar AssetProgressBar
		{
			set { mAssetProgressBar = value; }
			get { return mAssetProgressBar; }
		}

		public ProgressBar SlideAssetProgressBar
		{
			set { mSlideAssetProgressBar = value; }
			get { return mSlideAssetProgressBar; }
		}

		public ProgressBar SlideMappingProgressBar
		{
			set { mSlideMappingProgressBar = value; }
			get { return mSlideMappingProgressBar; }
		}

		/// <summary>
		/// The naming format of the slides
		/// </summary>
		public string SlideNaming
		{
			// Whitespace-only input becomes "Slide-" and any other value gets a trailing hyphen if
			// it lacks one, so "Page" becomes "Page-" and "Page-" stays as is; null throws at
			// Trim. The getter returns null until this setter runs.
			set { 
				if (value.Trim().Length == 0)
					mSlideNamingFormat = "Slide-";
				else
				{
					if (value.EndsWith("-"))
						mSlideNamingFormat = value;
					else
						mSlideNamingFormat = value + "-";
				}
			}
			get { return mSlideNamingFormat; }
		}

		/// <summary>
		/// Retrieve the value indicating whether to create image when text box is empty
		/// </summary>
		public bool CreateEmptyTextBoxAsImage
		{
			set { mCreateEmptyTextBoxAsImage = value; }
			get { return mCreateEmptyTextBoxAsImage; }
		}

		/// <summary>
		/// Retrieve the value indicating whether to create image when text box is non-empty
		/// </summary>
		public bool CreateNonEmptyTextBoxAsImage
		{
			set { mCreateNonEmptyTextBoxAsImage = value; }
			get { return mCreateNonEmptyTextBoxAsImage; }
		}

		public System.IO.StreamWriter Logs
		{
			set { mLogs = value; }
			get { return mLogs; }
		}

		public ListBox LogsHandle
		{
			set { mLogsHandle = value; }
		}

		/// <summary>
		/// Write log message to logs handles and logs file handle if available
		/// </summary>
		/// <param name="logIn">Log message to write</param>
		/// <param name="giveTime">Prefix the logs message with date and time</param>
		public void LogWriteLine(string logIn, bool giveTime)
		{
			// With giveTime the timestamp goes out as its own line or list entry before the
			// message.
			if (giveTime)
			{
				if (mLogsHandle != null)
					mLogsHandle.Items.Add(DateTime.Now.ToString("yyyy-MM-dd hhmm"));
				if (mLogs != null)
					mLogs.WriteLine(DateTime.Now.ToString("yyyy-MM-dd hhmm"));
			}

			// Each sink is optional and checked separately, so a message reaches the list box, the
			// file, both or neither; it is indented two spaces under its timestamp.
			if (mLogsHandle != null)
			{
				mLogsHandle.Items.Add("  " + logIn);
			}
			if (mLogs != null)
			{
				mLogs.WriteLine("  " + logIn);
			}
		}

		public void SlideNamingSyntax(string syntax)
		{
		}

		public void AssetNamingSyntax(string syntax)
		{
		}

		public PowerPoint.Application Application
		{
			get
			{
				// Starts PowerPoint on first read; after the setter stores null, the next read
				// starts a new instance.
				if (mApplication == null)
				{
						mApplication = new PowerPoint.ApplicationClass();
				}
				return mApplication;
			}
			set { mApplication = value; }
		}

		public Valbetro.Model.Presentation ValbetroPresentation
		{
			set { mValbetroPresentation = value; }
			get { return mValbetroPresentation; }
		}

		public PowerPoint.Presentation PPTPresentation
		{
			set { mPPTPresentation = value; }
			get { return mPPTPresentation; }
		}

		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
		}

		protected void Dispose(bool disposing)
		{
			if(disposing == true)
			{
				try
				{
					//Clean up managed objects
					System.GC.SuppressFinalize(this);
					// Quit is called through _Application to pick the method over the interop
					// class's event of the same name; clearing the field makes a second Dispose
					// leave PowerPoint alone.
					if (mApplication != null)
					{
						((PowerPoint._Application)mApplication).Quit();
						mApplication = null;
					}
				}
				catch (Exception exDispose)
				{
					// Failures are shown to the user, not rethrown; if Quit throws, mApplication
					// keeps its reference.
					MessageBox.Show(exDispose.Message, "Disposing");
				}
			}
		}

		#endregion

		public void TemplatesOnDisk(string template)
		{
			// Only names starting with "Blank Presentation" are kept, cut to those 18 characters,
			// so "Blank Presentation.pot" is stored as "Blank Presentation"; other names are
			// ignored and repeated calls add duplicates.
			if (template.StartsWith("Blank Presentation"))
				mTemplateFiles.Add(template.Substring(0,18).Trim());
		}

		/// <summary>
		/// Takes the screen size chosen in the wizard, " 800x600" or "1024x768": the slide size,
		/// the size as a template names it ("800x600"), and where AdjustSlide puts the buttons,
		/// along the bottom edge as the import template lays them out for 1024x768: the 40 pixel
		/// high button bar from the left, the four nav buttons 50 pixels apart from 200 pixels
		/// before the right edge.
		/// </summary>
		public void ValbetroSlideSizeSetting(string size)
		{
			// The text is stored before parsing, so on bad input TemplateSize already holds it
			// while the size and buttons keep old values; text without an 'x' throws
			// IndexOutOfRangeException and non-digits throw FormatException.
			mTemplateSize = size.Trim();
			string[] sides = mTemplateSize.Split('x');
			mValbetroSlideSize = new Size(int.Parse(sides[0]), int.Parse(sides[1]));
			// For "1024x768", top is 728 and left 824: the bar sits at (0,728) and Left, Up, Down,
			// Right at x 824, 874, 924, 974; for "800x600" top is 560 and the buttons start at x
			// 600.
			int top = mValbetroSlideSize.Height - 40;
			int left = mValbetroSlideSize.Width - 200;
			mButtonLocation[ButtonName.ButtonBar] = new Point(0, top);
			mButtonLocation[ButtonName.Left] = new Point(left, top);
			mButtonLocation[ButtonName.Up] = new Point(left + 50, top);
			mButtonLocation[ButtonName.Down] = new Point(left + 100, top);
			mButtonLocation[ButtonName.Right] = new Point(left + 150, top);
		}

		public System.Collections.Hashtable ButtonLocation
		{
			get
			{
				// Callers get a copy, so adding or replacing entries in it leaves the stored
				// positions unchanged.
				return (Hashtable) mButtonLocation.Clone();
			}
		}

		public System.Drawing.Size ValbetroSlideSize
		{
			get
			{
				return mValbetroSlideSize;
			}
		}

		public string TemplateSize
		{
			get
			{
				return mTemplateSize;
			}
		}
	}
}
