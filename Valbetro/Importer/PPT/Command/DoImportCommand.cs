using System;
using System.IO;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Threading;

using Util.Command;
using Util.Collections;
using Util.IO;

using Valbetro.Model;

using PowerPoint;
using Office;

namespace Valbetro.Importer.PPT.Command
{
	/// <summary>
	/// Imports one slide-show presentation into the open or new target presentation: builds a slide
	/// master from the source master background, then one target slide per source slide, then
	/// resolves deferred slide links, saves, and logs the linked media files that still need
	/// copying.
	/// </summary>
	public sealed class DoImportCommand : ImporterCommand
	{
		//PowerPoint slide size
		static double AdjustmentFactorHeightPoint = 0;
		static double AdjustmentFactorWidthPoint = 0;
		static double AdjustmentFactorHeightFontSize = 0;
		static double AdjustmentFactorWidthFontSize = 0;
		static double PPTSlideHeight = 0;
		static double PPTSlideWidth = 0;
		
		//Mediapath that contain file
		private MediaPath mDefaultMediaPath = null;
		
		#region Variable
		/// <summary>
		/// Keys are source slide objects and values are target slide names; it is filled only after
		/// a slide's shapes are imported, so links to later slides cannot resolve during that slide
		/// and fall through to the deferred pass.
		/// </summary>
		private Hashtable mPPTSlidesMappingToValbetroSlides;
		private Context mContext;
		private object mSender;
		
		//PowerPoint background
		private Valbetro.Model.SlideMaster PPTBackground;
		private Valbetro.Model.SlideMaster PPTBackgroundFromFile;
		int ValbetroSlideWidth = 0;
		int ValbetroSlideHeight = 0;

		private CommandResult RunResults;
		
		
		/// <summary>
		/// Counter for exported image file names; it only grows, and CreateImageAsset skips any
		/// number whose file already exists, so earlier imports are never overwritten.
		/// </summary>
		private int _importedImageNum = 1;
		
		/// <summary>
		/// Maps a split hyperlink sub-address (slide id, slide index, direction) to the assets
		/// whose link could not be resolved when the shape was imported; these are retried after
		/// all slides exist.
		/// </summary>
		private MultMap postHyperlinkAssets = new MultMap();
		
		/// <summary>
		/// Asset name to source file path for linked video and sound; Hashtable.Add throws on a
		/// duplicate asset name, and that exception is caught and logged per shape.
		/// </summary>
		private Hashtable _missingAssetFiles = new Hashtable();

		FileCheckSum importedImageCheck = new FileCheckSum();
		#endregion
		#region Init

		#region DoCommand		
		
		/// <summary>
		/// Execute command
		/// </summary>
		/// <param name="sender">Pass the caller of this Run</param>
		/// <returns>A result of this command execution</returns>
		protected override CommandResult DoCommand( object sender, Context context )
		{
			mContext = context;
			mSender = sender;
			
			// The import runs on its own thread but the caller blocks on Join, so the command is
			// still synchronous; RunResults is read only after the thread has ended. The thread is
			// STA, as the clipboard that carries the rich text needs.
			Thread t = new System.Threading.Thread(new ThreadStart(Run));			
			t.SetApartmentState(ApartmentState.STA);
			t.Priority = ThreadPriority.Lowest;
			t.Name = "Valbetro.Importer.PPT.Command";
			t.Start();
			t.Join();
			
			// If Run throws outside its caught sections, RunResults keeps its default value rather
			// than Success or Failure.
			return RunResults;					
		}

		/// <summary>
		/// Execute command writelogs 
		/// </summary>
		private void Run()
		{
		
			// The target file name is derived here but not used again in this method.
			string wValbetroFileName =  System.IO.Path.ChangeExtension( mContext.ValbetroFileName, ".opf" );

			mContext.LogWriteLine("Beginning import of " + mContext.PPTPresentation.Name, true);

			if( mContext.IsNew)
			{
				mContext.LogWriteLine("Opening New Presentation", false);
			}
			else if (mContext.Merge)
			{
				mContext.LogWriteLine("Attaching To Newly Open Presentation", false);
				
			}
			else if( mContext.MergeWithOpen)
			{
				// Only the merge-with-open mode checks for a missing target presentation; the
				// other modes rely on ValbetroPresentation being set.
				if( mContext.ValbetroPresentation == null)
				{
					mContext.LogWriteLine("Program Failure: Unable to locate open presentation", false );
					RunResults = CommandResult.Failure;
					return;
				}
				else
				{
					mContext.LogWriteLine("Attaching To Open Presentation", false);
				}
			}
				
			//Verify that we are set up properly
			foreach( MediaPath mp in mContext.ValbetroPresentation.MediaPaths)
			{
				// Case-insensitive match with a fixed culture, so the result does not depend on
				// the user's locale; the first matching media path wins.
				if( string.Compare(mp.Name, "hdmedia", true, Util.Command.Command.UsaCultureInfo ) == 0 )
				{						
					mDefaultMediaPath = mp;
					break;
				}
			}
			
			//make sure that media path is available otherwise Export fails
			if( mDefaultMediaPath == null )
			{
				mContext.LogWriteLine("Fatal Error: Unable to find Media directory", true );
				RunResults = CommandResult.Failure;
				return;
			}
				
			mContext.LogWriteLine("Starting 'Mapping Powerpoint slides to Valbetro Slides", true );
			// These screen sizes feed CreatePPTMasterBackground, so they must be set before it is
			// called; later they are overwritten per slide from the slide's background bounds.
			ValbetroSlideWidth = mContext.ValbetroPresentation.ScreenWidth;
			ValbetroSlideHeight = mContext.ValbetroPresentation.ScreenHeight;
				
			mPPTSlidesMappingToValbetroSlides = new Hashtable();

			//Create Valbetro Slidemaster and file for background image in Valbetro
			CreatePPTMasterBackground();
				
			Valbetro.Model.SlideMasterCollection ValbetroSlideMasters = mContext.ValbetroPresentation.SlideMasters;	
			
			//Set Valbetro Background Image slidemaster 
			if (mContext.UseValbetroBackground) {
				// GetByName may return null here; the per-slide DefaultLayer lookup below then
				// dereferences PPTBackground.
				PPTBackground = ValbetroSlideMasters.GetByName("_BlankSlide");
			}
					
			//Set Valbetro Background Image from Powerpooint 
			else {
				PPTBackground = PPTBackgroundFromFile;
			}
			
			string PPTSlidePath = System.IO.Path.Combine( mContext.ValbetroPresentation.AppPath, mDefaultMediaPath.Path );
			ArrayList IDs = new ArrayList();			
			int n=0;

			// Slide numbers start at 1 and drive both the progress bar and the three-digit suffix
			// in slide names, e.g. slide 7 with naming "Slide" gives "Slide007".
			foreach( PowerPoint.Slide ppslide in mContext.PPTPresentation.Slides) {
				
				mContext.SlideAssetProgressBar.Value = ++n;
				mContext.LogWriteLine("Starting transfer of data for Slide:"+n, true );					
				Valbetro.Model.Slide newSlide=null;

				try {
																
					//Use Power point Slidemaster background or Power point marked to use background on Slidemaster
					if(mContext.UsePPTMasterBackground || ppslide.FollowMasterBackground == MsoTriState.msoTrue) {
					
						#region "Use Power point Slidemaster background or Power point marked to use background on Slidemaster"
						newSlide = Valbetro.Model.Slide.New(mContext.ValbetroPresentation, PPTBackgroundFromFile, 
							mContext.SlideNaming + n.ToString("d3") );
							
						// With a shared master image the source size in points is the master's
						// size, so the scale factors below compare target pixels to source points.
						PPTSlideWidth = mContext.PPTPresentation.SlideMaster.Width;
						PPTSlideHeight = mContext.PPTPresentation.SlideMaster.Height;
						#endregion
					}
											
					//Use Valbetro background ( either user input image or black(default) )
					else if (mContext.UseValbetroBackground) {					   
						#region Use Valbetro background ( either user input image or black(default) )
						newSlide = Valbetro.Model.Slide.New(mContext.ValbetroPresentation, PPTBackground, 
							mContext.SlideNaming + n.ToString("d03") );
							
						PPTSlideWidth = mContext.PPTPresentation.SlideMaster.Width;
						PPTSlideHeight = mContext.PPTPresentation.SlideMaster.Height;
						#endregion
					}
						
					//Create background asset for each Valbetro slide from Power point background image 
					else {
						#region Create background asset for each Valbetro slide from Power point background image
						#region Create Valbetro slide from empty slidemaster
						newSlide = Valbetro.Model.Slide.New(mContext.ValbetroPresentation, 
							mContext.ValbetroPresentation.SlideMasters.GetByName("_BlankSlide")
							, mContext.SlideNaming + n.ToString("d3") );
						#endregion							
						
						#region Create file for background image (Power point background image)
						//save Power point background image into mediapath
						string savedFilepath = System.IO.Path.Combine( PPTSlidePath, mContext.PPTPresentation.Name + "-BK-" + n.ToString("d03")
							+ mContext.ImageExtension);									

						//exported image from Power point
							//Export Background from Power point 
						  // export (filename, fileFormat, screenwidth, screenheight, exportMode)	
						ppslide.Background.Export(savedFilepath, 
												  mContext.PPTImageFormat,
												  0,
												  0,
												  PpExportMode.ppScaleToFit);   
						

						//create object of background image file (for check the file info e.g. size )	
						System.IO.FileInfo PPTBKD = new System.IO.FileInfo(savedFilepath);
						#endregion
						
						#region Register Background Image File to Valbetro database 
						Valbetro.Model.Asset backgroundAsset = Valbetro.Model.Asset.CreateBackgroundAsset( 
									newSlide,PPTBKD, mDefaultMediaPath);
		
						//load file that export from powerpoint to check file size (just See)	
						Bitmap bmpbk = new Bitmap(PPTBKD.FullName); 
						// In this mode the source size is taken in pixels of the exported image
						// rather than in points, so the scale factors reflect that image's
						// resolution.
						PPTSlideHeight = bmpbk.Height;
						PPTSlideWidth = bmpbk.Width;
						bmpbk.Dispose();	
						#endregion
						
						#region Set background image of Valbetro slide to Valbetro background image and empty Valbetro slidemaster to empty slidemaster
						//new background image created (not null = BK.gif exist)
						if (backgroundAsset!=null) {													
							//set this asset as background to refer to savedfile
							newSlide.Background= backgroundAsset;						
							
						} 
							
						else {
							//set Valbetro background to Valbetro default background
						    newSlide.Background = ValbetroSlideMasters.GetByName("_BlankSlide").Background;
						}
						#endregion
						
						#endregion
					}
								
					//Adjust background and navigation buttons of the Valbetro slide
					AdjustSlide(newSlide);


					#region Check Create Valbetro Slide
					if ( newSlide==null )
					{
					  mContext.LogWriteLine("Fatal Error: Unable to create Valbetro Slide", false);
					  mContext.LogWriteLine("Skipping", false);
					  continue;
					}
					#endregion


					// The target size is re-read from the background bounds that AdjustSlide just
					// set, which equal the previous ValbetroSlideWidth and ValbetroSlideHeight.
					ValbetroSlideHeight = newSlide.Background.Bounds.Height;
					ValbetroSlideWidth = newSlide.Background.Bounds.Width ;
							

					#region Check background image of Valbetro slide
					if (newSlide.Background != null) {
						// Example: a 1024-pixel-wide target and a 720-point-wide source give a
						// point factor of about 1.42 and a font factor of about 0.70.
						AdjustmentFactorWidthPoint = ValbetroSlideWidth / PPTSlideWidth;
						AdjustmentFactorHeightPoint = ValbetroSlideHeight / PPTSlideHeight;
						AdjustmentFactorHeightFontSize = PPTSlideHeight / ValbetroSlideHeight;
						AdjustmentFactorWidthFontSize = PPTSlideWidth / ValbetroSlideWidth;
					}
						
					//Unable to create background image of Valbetro , use Power point background 
					else {
						mContext.LogWriteLine("Unable to create background asset", false);
						AdjustmentFactorWidthPoint = 1;
						AdjustmentFactorHeightPoint = 1;
						AdjustmentFactorHeightFontSize = 1;
						AdjustmentFactorWidthFontSize = 1;
					}
					#endregion
				
				}

				#region Check Error when passing Power point object to Valbetro objects
				catch (Exception e)
				{					
					mContext.LogWriteLine("Fatal Error: " + e.Message, false);
					mContext.LogWriteLine("Skipping", false);
					continue;
				}
				#endregion
				
				
				#region Checking the slide name duplication on the new slide that is about to create
				// Slide names are compared upper-cased, so names differing only in case are
				// treated as duplicates.
				int counter = 2;
				string previousName = newSlide.Name;
				
				// Tries "name(2)", "name(3)", ... until a name is free.
				while(IDs.Contains(newSlide.Name.ToUpper())) {
					newSlide.Name = String.Format("{0}({1})", previousName, counter++);						  					
				}

				IDs.Add((newSlide.Name.ToUpper()));				
				#endregion

				int i = 0;
				double percentagecompletion = 0.0;
				int totalShapeInSlide = ppslide.Shapes.Count;
				
				#region Check each shape in power point slide and import to Valbetro	
				
					// A failing shape is logged and skipped; the rest of the slide still imports.
					foreach( PowerPoint.Shape shape in ppslide.Shapes ) {
						
						// Example: the third of four shapes gives 3/4*100 = 75 for the progress
						// bar.
						percentagecompletion = (double)(i=i+1)/(totalShapeInSlide)*100;
						mContext.AssetProgressBar.Value = Convert.ToInt32(Math.Floor(percentagecompletion));												
						
						try
						{
							if (shape.Visible == MsoTriState.msoTrue) { 
								ImportShape(shape, newSlide, false, string.Empty);															
							}
						}
						catch(Exception e)
						{
							mContext.LogWriteLine( e.Message, false);
							
						}						
						// Pauses 100 ms after every shape, so a slide with 50 shapes takes at
						// least five seconds.
						System.Threading.Thread.Sleep(100);
					}

				#endregion
				
				
				#region Update Valbetro aseets properties(requirement in Valbetro)
				//set the default layer for the slide (if unable, use the All layer)
				newSlide.DefaultLayer = newSlide.Layers.FindByName( PPTBackground.DefaultLayerName );
			
				if ( newSlide.DefaultLayer == null  )
				{			
					newSlide.DefaultLayer = newSlide.Layers.FindByName( Valbetro.Model.Layer.ALL_NAME );
				}				

				// Keep list valid slidename
				mPPTSlidesMappingToValbetroSlides.Add(ppslide, newSlide.Name);
				#endregion
											
				#region Moving Power point notes to Valbetro asset
				// Only body placeholders count as notes; if several have text, the last one wins.
				// Reading PlaceholderFormat on a shape that is not a placeholder throws, so such
				// shapes are skipped before it is read.
				foreach(PowerPoint.Shape shape in ppslide.NotesPage.Shapes)
				{
					if( shape.Type == MsoShapeType.msoPlaceholder && shape.PlaceholderFormat.Type == PpPlaceholderType.ppPlaceholderBody )
					{
						if (shape.HasTextFrame == MsoTriState.msoTrue) {
							if (shape.TextFrame.HasText == MsoTriState.msoTrue) {		
								newSlide.SpeakerNotes = shape.TextFrame.TextRange.Text;			
							}
						}
					}
				}
				#endregion
				
				#region Add Valbetro slide to Valbetro presentation file
				
				//add newslide and key use for assing link in Valbetro asset
				mContext.ValbetroPresentation.AddSlide(mSender, newSlide);
				
				#endregion

			}		//Check each slide in power point file

			// Must run after every slide has been mapped, because deferred links may point forward
			// to slides imported later.
			TranslatePostHyperlinkInformation();
			
			#region Save Valbetro file
			// Saving happens before the missing-media list is logged, so the log reflects a
			// presentation already on disk.
			mContext.ValbetroPresentation.Save();
			#endregion
			
			#region Check Have link in Valbetro asset but Linking file is not in the same directoty
			if(_missingAssetFiles.Count > 0)
			{
				mContext.LogWriteLine("Powerpoint asset that did not map to Valbetro asset", true);
				foreach(string key in _missingAssetFiles.Keys)
				{
					mContext.LogWriteLine(String.Format("Asset:{0} FileName:{1}",key
						,_missingAssetFiles[key]), false);
				}
			}
			#endregion
			
			//Conpleted importing
			RunResults = CommandResult.Success;
		}
		#endregion

		#region Adjust Valbetro slide 		
		/// <summary>
		/// Resizes the background to the target screen and moves the four navigation arrows and the
		/// button bar to the configured points, keeping each one's size. Every one of these assets
		/// must exist on the slide, otherwise a null dereference or index error is thrown.
		/// </summary>
		private void AdjustSlide(Valbetro.Model.Slide valbetroSlide) {
			
            #region Location of buttom in each slide
            Hashtable ButtonLocation = mContext.ButtonLocation;
			valbetroSlide.Background.Bounds = new Rectangle(0, 0, ValbetroSlideWidth, ValbetroSlideHeight);
			#endregion
			
			//Last viewed Slide (stand still)
			Valbetro.Model.Asset DOWNNAVARROW = valbetroSlide.Assets.FindByName("DOWNNAVARROW");
			DOWNNAVARROW.Bounds = new Rectangle((Point)ButtonLocation[Context.ButtonName.Down],
				new Size(DOWNNAVARROW.Bounds.Width, DOWNNAVARROW.Bounds.Height));
				
			//First viewed slide (stand still)
			Valbetro.Model.Asset LEFTNAVARROW = valbetroSlide.Assets.FindByName("LEFTNAVARROW");
			LEFTNAVARROW.Bounds = new Rectangle((Point)ButtonLocation[Context.ButtonName.Left], 
				new Size(LEFTNAVARROW.Bounds.Width, LEFTNAVARROW.Bounds.Height));
				
			//Next Viewed Slide (from location relate to Back button )
			Valbetro.Model.Asset RIGHTNAVARROW = valbetroSlide.Assets.FindByName("RIGHTNAVARROW");
			RIGHTNAVARROW.Bounds = new Rectangle((Point)ButtonLocation[Context.ButtonName.Right], 
				new Size(RIGHTNAVARROW.Bounds.Width, RIGHTNAVARROW.Bounds.Height ));
				
			//Home page or File list
			Valbetro.Model.Asset UPNAVARROW = valbetroSlide.Assets.FindByName("UPNAVARROW");
			UPNAVARROW.Bounds = new Rectangle((Point)ButtonLocation[Context.ButtonName.Up], 
				new Size(UPNAVARROW.Bounds.Width, UPNAVARROW.Bounds.Height ));

			//Button bar
			Valbetro.Model.Asset ButtonBar = valbetroSlide.Assets.FindByType( "BB" )[ 0 ] as Valbetro.Model.Asset;
			ButtonBar.Bounds = new Rectangle((Point)ButtonLocation[Context.ButtonName.ButtonBar], 
				new Size(ButtonBar.Bounds.Width, ButtonBar.Bounds.Height ));
			
			}
		#endregion
		
		#region Create Power point background in Valbetro		
		/// <summary>
		/// Creates a slidemaster from the slide when export background in Power point
		/// </summary>
		private void CreatePPTMasterBackground()
		{
			
			mContext.LogWriteLine("Saving slidemaster from PowerPoint", true );
			// Shows the wait cursor during the export and restores the previous cursor at the end;
			// an exception on the way skips the restore.
			Cursor cursor = Cursor.Current;
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

		
			#region Create Valbetro slidemaster that use to assign as background image 
			
			//Use blank slidemaster(there is stuff inside) and its properties for new slide
			Valbetro.Model.SlideMaster templSlideMaster = mContext.ValbetroPresentation.SlideMasters.GetByName("_BlankSlide");
			
			// The blank slide master is the template for every imported slide, so the import
			// cannot continue without it.
			if(templSlideMaster == null)
			{
				throw new ArgumentException("Missing _BlankSlide in table asset", "template slide name");
			}
			
			//Create name for background image
			string tName = mContext.PPTPresentation.Name + "-BK" ;
			Valbetro.Model.Slide workingSlide = null;

			//Create slide from this slidemaster
			workingSlide = Valbetro.Model.Slide.New( mContext.ValbetroPresentation, templSlideMaster, tName + "-SLIDE" );
				
			workingSlide.DefaultLayer = workingSlide.Layers.FindByName( templSlideMaster.DefaultLayerName );
				
			if(workingSlide.DefaultLayer == null )
			{
				workingSlide.DefaultLayer = workingSlide.Layers.FindByName( Valbetro.Model.Layer.ALL_NAME );
			}
			
			if(workingSlide.DefaultLayer == null)
			{
				throw new ArgumentException("Missing Default Layer Name","DefaultLayerName");
			}

			//save Power point into file 
			string savedFilepath;
			
			savedFilepath = Path.Combine(Path.Combine(mContext.ValbetroDirectory,
				mDefaultMediaPath.Path), tName + mContext.ImageExtension);
			#endregion
			
			#region Export backgound image from Powerpoint slidemaster
			
				PPTSlideWidth = mContext.PPTPresentation.SlideMaster.Width;
				PPTSlideHeight = mContext.PPTPresentation.SlideMaster.Height;
				//Export Background from Power point 
				// export (filename, fileFormat, screenwidth, screenheight, exportMode)	
				mContext.PPTPresentation.SlideMaster.Background.Export(savedFilepath, 
											  mContext.PPTImageFormat,
											  ValbetroSlideWidth,
											  ValbetroSlideHeight,
											  PpExportMode.ppScaleToFit);		
							
				// equilibration with valbetro 
				AdjustmentFactorWidthPoint = ValbetroSlideWidth / PPTSlideWidth;
				AdjustmentFactorHeightPoint = ValbetroSlideHeight / PPTSlideHeight;
				AdjustmentFactorHeightFontSize = PPTSlideHeight / ValbetroSlideHeight;
				AdjustmentFactorWidthFontSize = PPTSlideWidth / ValbetroSlideWidth;
			
			//Register background image to Valbetro asset 
			workingSlide.Background = Valbetro.Model.Asset.CreateBackgroundAsset(workingSlide, 
				new System.IO.FileInfo( savedFilepath ), mDefaultMediaPath );		
			workingSlide.Background.Bounds = new Rectangle(0, 0, ValbetroSlideWidth , ValbetroSlideHeight);			
			#endregion

			//Import the shapes of the Power point slidemaster
			foreach(PowerPoint.Shape shape in mContext.PPTPresentation.SlideMaster.Shapes)
			{
				try
				{
					if (shape.Visible == MsoTriState.msoTrue)
					{					
						// DoNotSaveText is true, so master text placeholders and text boxes are
						// left out; only graphics go into the master image.
						ImportShape(shape, workingSlide, true, "From ImporterPPT");
					}
					
				}
				catch(Exception e)
				{
					mContext.LogWriteLine( e.Message, false);
				}
							
				//Give some thime to making performance
				System.Threading.Thread.Sleep(100);
			}
			
			
			#region "Update slide and slidemaster in Valbetro and Save"
			
			// The working slide is added and saved before a master is created from it, and
			// CreateSlideMasterFromSlide looks the slide up by name.
			mContext.ValbetroPresentation.AddSlide(mSender, workingSlide);
			mContext.ValbetroPresentation.Save();
			mContext.ValbetroPresentation.CreateSlideMasterFromSlide( workingSlide.Name, tName );
			#endregion
			
			#region Set background image for Valbetro slidemaster 
			SlideMasterCollection masters = mContext.ValbetroPresentation.SlideMasters;	
			PPTBackgroundFromFile  = masters.GetByName( tName );

			// When lookup fails this is only logged; PPTBackgroundFromFile stays null and later
			// slides that use the master background get a null master.
			if ( PPTBackgroundFromFile == null )
			{
				mContext.LogWriteLine("new slidemaster is not going into SlideMasterCollection", true);
			}
			#endregion
			
			mContext.LogWriteLine("Finish with creating slidemaster from PowerPoint", true);
			mContext.LogWriteLine("", false);
			
			System.Windows.Forms.Cursor.Current = cursor;
			cursor.Dispose();
			
		}
		
		#endregion

		#region importShape
		/// <summary>
		/// Detect each shape type and import Power point shape object to Valbetro asset object
		/// </summary>
		/// <param name="shape">Power point shape</param>
		/// <param name="dest">Valbetro slide to collect Valbetro asset</param>
		/// <param name="DoNotSaveText">Do not import text shapes</param>
		/// <param name="comment">this is for saying "From ImporterPPT"</param>
		private void ImportShape(PowerPoint.Shape shape, Valbetro.Model.Slide dest, bool DoNotSaveText, string comment)
		{
			#region Shape in Group check 
			//Check if Shape is Group shape :: import shape in Group recursively 
			if ( shape.Type == MsoShapeType.msoGroup )
			{
				// Groups are flattened: each child is imported on its own with the same options,
				// so the group itself gets no asset.
				PowerPoint.GroupShapes shapes = shape.GroupItems;
		
				foreach( PowerPoint.Shape gs in shapes )
				{
					ImportShape( gs, dest, DoNotSaveText, comment );
				}
				return;			
			}
			#endregion
			
			#region non group shape check
			Valbetro.Model.LayerCollection layers = dest.Layers;
			Valbetro.Model.Asset valbetroAsset = null;
			
			int left, top, width, height;
			
			// Left and top are rounded down and width and height rounded up so the integer
			// rectangle fully covers the shape; e.g. 10.4 x 20.2 becomes 10 x 21.
			left		= Convert.ToInt32(Math.Floor(shape.Left));
			top			= Convert.ToInt32(Math.Floor(shape.Top));
			width		= Convert.ToInt32(Math.Ceiling(shape.Width));
			height		= Convert.ToInt32(Math.Ceiling(shape.Height));
			
			Rectangle bounds = new Rectangle( left , top , width, height );
			
			//Detect object type for importing 
			
				switch (shape.Type) {
					// PlaceHolder 
					case MsoShapeType.msoPlaceholder :
					
					// Detect what kind of PlaceHolder Object	
						switch( shape.PlaceholderFormat.Type )

						{
							case PpPlaceholderType.ppPlaceholderTitle:
							case PpPlaceholderType.ppPlaceholderBody:
							case PpPlaceholderType.ppPlaceholderCenterTitle:
							case PpPlaceholderType.ppPlaceholderSubtitle:
							case PpPlaceholderType.ppPlaceholderVerticalTitle:
							case PpPlaceholderType.ppPlaceholderVerticalBody:
							case PpPlaceholderType.ppPlaceholderSlideNumber:
							case PpPlaceholderType.ppPlaceholderHeader:
							case PpPlaceholderType.ppPlaceholderFooter:
							case PpPlaceholderType.ppPlaceholderDate:
						
						//Importing these object as RichTextBox
							if(DoNotSaveText) {return;}
							valbetroAsset = ImportAsRichTextBox(shape, dest, layers, bounds);
							TranslateHyperlinkInformation(valbetroAsset, shape, dest);
							SaveAsset(valbetroAsset, dest, comment);								
							break;
							
							case PpPlaceholderType.ppPlaceholderMixed:
							case PpPlaceholderType.ppPlaceholderObject:
							case PpPlaceholderType.ppPlaceholderChart:
							case PpPlaceholderType.ppPlaceholderBitmap:
							case PpPlaceholderType.ppPlaceholderMediaClip:
							case PpPlaceholderType.ppPlaceholderOrgChart:
							case PpPlaceholderType.ppPlaceholderTable:
								
								//Importing these object as image 
									valbetroAsset = CreateImageAsset(shape, bounds, dest, layers );
									TranslateHyperlinkInformation( valbetroAsset, shape, dest);
									SaveAsset(valbetroAsset, dest, comment);								
									break;
								}								
								// Placeholder types not listed above produce no asset.
								break;
					
				// Text box
					case MsoShapeType.msoTextBox :
					
					if(DoNotSaveText) {return;}
					valbetroAsset = ImportAsRichTextBox(shape, dest, layers, bounds);
					TranslateHyperlinkInformation(valbetroAsset, shape, dest);
					SaveAsset(valbetroAsset, dest, comment);								
					break;
					
				//Other Auto Shape 
					case MsoShapeType.msoAutoShape:
					valbetroAsset = CreateImageAsset(shape, bounds, dest, layers );
					TranslateHyperlinkInformation(valbetroAsset, shape, dest);
					SaveAsset(valbetroAsset, dest, comment);								
					break;		
					
					
				//Picture as image in Valbetro 	
					case MsoShapeType.msoPicture: 
					case MsoShapeType.msoCallout:
					case MsoShapeType.msoEmbeddedOLEObject:
					case MsoShapeType.msoTable:
						valbetroAsset = CreateImageAsset(shape, bounds, dest, layers );
						TranslateHyperlinkInformation( valbetroAsset, shape, dest);
						SaveAsset(valbetroAsset, dest, comment);								
						break;	
						
				//Freeform and line as image in Valbetro
					case MsoShapeType.msoFreeform:
					case MsoShapeType.msoLine:
						valbetroAsset = CreateImageAsset(shape, bounds, dest, layers );
						TranslateHyperlinkInformation( valbetroAsset, shape, dest);
						SaveAsset(valbetroAsset, dest, comment);								
						break;	
						
				//Media as video or sound asset (linked file has to be copied by hand)
					case MsoShapeType.msoMedia:						
						if (shape.MediaType == PpMediaType.ppMediaTypeMovie) {
							// Only the linked path is recorded; the asset is created without a
							// file, and the file is listed at the end so it can be copied by hand.
							string filePath = shape.LinkFormat.SourceFullName;
							valbetroAsset = Valbetro.Model.Asset.CreateVideoAssetPPT(dest, null, mDefaultMediaPath, layers.ToArray() );
							TranslateHyperlinkInformation(valbetroAsset, shape, dest);
							SaveAsset(valbetroAsset, dest, comment);
							_missingAssetFiles.Add( valbetroAsset.Name, filePath);						
						}
						if (shape.MediaType == PpMediaType.ppMediaTypeSound) {
							string SoundfilePath = shape.LinkFormat.SourceFullName;
							valbetroAsset = Valbetro.Model.Asset.CreateSoundAssetPPT(dest, null, mDefaultMediaPath, layers.ToArray());
							TranslateHyperlinkInformation(valbetroAsset, shape, dest);
							SaveAsset(valbetroAsset, dest, comment);
							_missingAssetFiles.Add( valbetroAsset.Name, SoundfilePath);						
						}			  					
					break;
					
				//Other Things that unable to import until appear in Valbetro object
					case MsoShapeType.msoShapeTypeMixed :
					case MsoShapeType.msoChart :
					case MsoShapeType.msoComment :
					case MsoShapeType.msoFormControl :
					case MsoShapeType.msoLinkedOLEObject :
					case MsoShapeType.msoTextEffect :
					case MsoShapeType.msoScriptAnchor :
							valbetroAsset = CreateImageAsset(shape, bounds, dest, layers );
							TranslateHyperlinkInformation(valbetroAsset, shape, dest);
							SaveAsset(valbetroAsset, dest, comment);								
							mContext.LogWriteLine("Saving Shape as Image: " + shape.Type + " '" + shape.Name + "'", false);
							break;

					// Any shape type not named above is still exported as an image and logged.
					default:
						valbetroAsset = CreateImageAsset(shape, bounds, dest, layers );
						TranslateHyperlinkInformation(valbetroAsset, shape, dest);
						SaveAsset(valbetroAsset, dest, comment);								
						mContext.LogWriteLine("Saving Unknown Shape as Image: " + shape.Type + " '" + shape.Name + "'", false);
						break;
			}
		#endregion
	}
		#endregion

		#region "Assigning link with Valbetro"
		
		/// <summary>
		/// Adding asset into Valbetro
		/// </summary>
		/// <param name="asset">Valbetro asset</param>
		/// <param name="dest">Valbetro slide</param>
		/// <param name="comment">Valbetro comment in asset assigning "From ImporterPPT"</param>
		private void SaveAsset(Valbetro.Model.Asset asset, Valbetro.Model.Slide dest, string comment) {
			if ( asset != null ) {
				// Fuchsia is set on every saved asset, overriding the fill colour that
				// ImportAsRichTextBox assigned.
				asset.BackColor = Color.Fuchsia;
				asset.Comment = comment;
				dest.Add(asset);

			}
		}

		/// <summary>
		/// Translate(change) link from Power powerpoint to aligned link in Valbetro
		/// at id
		/// </summary>
		/// <param name="slideId">Power point slide id</param>
		/// <returns>Valbetro slide name (must be unique)</returns>
		private string TranslateHyperlinkInformationSlideID(string slideId)
		{
			// Returns an empty string both for no match and for bad input; callers treat empty as
			// "try the next method".
			if(slideId.Length == 0)
			{
				return "";
			}
			try
			{
				int index = Convert.ToInt32(slideId);
				// Negative ids are left untranslated.
				if(index>=0)
				{
					PowerPoint.Slide itm = mContext.PPTPresentation.Slides.FindBySlideID(index);
					if(itm != null) 
					{
						// Null when the target slide has not been mapped yet, i.e. it comes later
						// in the presentation or was skipped.
						return (string)mPPTSlidesMappingToValbetroSlides[itm];
					}					
				}
				else
				{
					//Value was -1 ppt object so we don't translate these
					return "";
				}
			}
			catch
			{
				//Error converting number don't translate 
				return "";
			}
			return "";

		}

		/// <summary>
		/// Translate(change) link from Power powerpoint to aligned link in Valbetro
		/// by index
		/// </summary>
		/// <param name="index">Power point slide index</param>
		/// <returns>Valbetro slide name (must be unique)</returns>
		private string TranslateHyperlinkInformationSlideIndex(string index)
		{
			if(index.Length == 0)
			{
				return "";
			}
			try
			{
				int pind = Convert.ToInt32(index);
				if(pind>=0)
				{
					// The index is 1-based; an index of 0 or out of range throws inside Item and
					// yields an empty string.
					PowerPoint.Slide itm = mContext.PPTPresentation.Slides.Item(pind);
					if(itm != null) 
					{
						return (string)mPPTSlidesMappingToValbetroSlides[itm];
					}					
				}
				else
				{
					return "";
				}
			}
			catch
			{
				return "";
			}
			return "";

		}
		
		/// <summary>
		/// Assigning linking information to Valbetro slide
		/// the information which unable to assign in first time
		/// </summary>
		private void TranslatePostHyperlinkInformation()
		{
			mContext.LogWriteLine("Translating Hyperlinks that was skipped the first time", true );
			string[] arrKey;
			string slideID , slideIndex;
			// foreach all key 
			foreach(string[] keys in this.postHyperlinkAssets.Keys)
			{
				//each asset in each key (slide)
				foreach(Valbetro.Model.Asset nasset in this.postHyperlinkAssets[keys])
				{
					arrKey = keys;

					#region Linking input parameter check
					
					string newName = null;
					slideID = arrKey[0];
					newName = null;
					newName = this.TranslateHyperlinkInformationSlideID(slideID);
				
					//Use slideID
					//Function assign view slide for Valbetro
					if(newName != null && newName.Length > 0)
					{							
						nasset.OnLeftClick = String.Format("GotoPage({0})",newName);
					}
	                
					else {					
						slideIndex = arrKey[1];
						newName = this.TranslateHyperlinkInformationSlideIndex(slideIndex);
						
						//Function assign view slide for Valbetro 
						if(newName != null && newName.Length > 0)						
						{							
							nasset.OnLeftClick = String.Format("GotoPage({0})",newName);						
						}
						else						
						{
							// Logs the direction part together with the id and index so the failed
							// link can be found.
							mContext.LogWriteLine( String.Format("{0}:{1}:{2} - Translating of hyperlink failed for '{3}'",arrKey[2],
								slideID,slideIndex, nasset.Name), false);
						}
					}
					#endregion	
				}
			}

			mContext.LogWriteLine("Translating Hyperlinks Done", false);

		}

		/// <summary>
		/// Assigning linking information to Valbetro slide
		/// </summary>
		/// <param name="asset">Valbetro asset of the shape</param>
		/// <param name="shape">Power point's attached shape</param>
		/// <param name="slide">Valbetro slide of the asset</param>
		/// <returns>Valbetro asset</returns>
		private Valbetro.Model.Asset TranslateHyperlinkInformation(Valbetro.Model.Asset asset, PowerPoint.Shape shape, Valbetro.Model.Slide slide)
		{					
			//Check Valbetro asset
			if(asset == null) { 
				return asset;
			}
	
			try {
				
				#region "Linking input parameter check"
				// Each level of the click action can be missing, and any error reading it counts
				// as "no link"; the asset is returned unchanged.
				if ((shape.ActionSettings)==null) {
					return asset;
				}
				if( shape.ActionSettings.Item(PpMouseActivation.ppMouseClick) == null) {
					return asset;
				}
				if ((shape.ActionSettings.Item(PpMouseActivation.ppMouseClick).Hyperlink)==null) {
					return asset;
				}
				if ((shape.ActionSettings.Item(PpMouseActivation.ppMouseClick).Hyperlink.SubAddress)==null) {
					return asset;
				}
				if (shape.ActionSettings.Item(PpMouseActivation.ppMouseClick).Hyperlink.SubAddress.Length==0) {
					return asset;
				}			
				#endregion
			}
			catch(Exception e) { 
				mContext.LogWriteLine( "Translating of hyperlink failed by 'PpMouseActivation.ppMouseClick'"   
					+ e.Message, false); 
				return asset; 
			}


			// Assumes a sub-address of the form "id,index,direction" with at least three parts;
			// fewer parts throw, and the exception is caught and logged by the shape import.
			string[] subAddress = shape.ActionSettings.Item(PpMouseActivation.ppMouseClick).Hyperlink.SubAddress.Split(',');
			string slideID = subAddress[0];
			string slideIndex = subAddress[1];
			string direction = subAddress[2];
			
			//Derive Valbetro link from powerpoint link
			string newName = null;

			newName = this.TranslateHyperlinkInformationSlideID(slideID);

			//Function assign view slide for Valbetro
			if(newName != null && newName.Length>0)
			{				
				asset.OnLeftClick = String.Format("GotoPage({0})",newName);
				return asset;
			}

			newName = this.TranslateHyperlinkInformationSlideIndex(slideIndex);
			
			//Function assign view slide for Valbetro 
			if(newName != null && newName.Length > 0)				
			{				
				asset.OnLeftClick = String.Format("GotoPage({0})",newName);
				return asset;
			}
	        
			//Check Direction of slide 
			if( (newName == null || newName.Length == 0) && direction.Length>0)
			{			
				switch(direction)
				{					
					case "FIRST" :
						newName = "{MainMenuPageName}";
						break;

					case "LAST":
						newName = "{ExitPagePageName}";
						break;

					case "NEXT":
						newName = "right";
						break;

					case "PREV":						
						newName = "left";
						break;

					default:
						//We will try this again later else then this should be a external hyperlink
						this.postHyperlinkAssets.Add( subAddress, asset, false );
						return asset; 
				}				
			}
			//Check Valbetro object after add linking to  Valbetro asset
			if ( newName != null && newName.Length > 0 )
			{
			  asset.OnLeftClick = "GotoPage("+newName+")";
			}
			
			return asset;
		}
		#endregion


		#region "Procedure to resize TextBox"
		/// <summary>
		/// Scales a rectangle from source units to target pixels, rounding up. A negative position
		/// is moved to 1 rather than scaled, and width and height are at least 1. Example: x 100 at
		/// a factor of 1.42 gives 142.
		/// </summary>
		private Rectangle AdjustAssetBounds(Rectangle bounds)
		{
			if (bounds.X < 0) {
				bounds.X = 1;
			}
			else
			{
				bounds.X = Convert.ToInt32(Math.Ceiling(bounds.X * AdjustmentFactorWidthPoint));
			}
			if ( bounds.Y < 0 )
			{				
				bounds.Y = 1;
			}
			else
			{
				bounds.Y = Convert.ToInt32(Math.Ceiling(bounds.Y * AdjustmentFactorHeightPoint));
			}

			return new Rectangle( new Point( bounds.X,bounds.Y),
				new Size( Convert.ToInt32 ( Math.Max(1,Math.Ceiling(bounds.Width * AdjustmentFactorWidthPoint)) ),
						  Convert.ToInt32 ( Math.Max(1,Math.Ceiling(bounds.Height * AdjustmentFactorHeightPoint)) ) ) );			
		}
		#endregion
		
		#region "Importer of each ppt object (Image, Asset) to Valbetro asset
		/// <summary>
		/// Importer Power point's shape to Valbetro asset and clip it as image
		/// </summary>
		/// <param name="shape">Power point's shape</param>
		/// <param name="bounds">Valbetro asset size(x,y and w,h)</param>
		/// <param name="dest">Valbetro slide</param>
		/// <param name="layers">Valbetro Layer collection</param>
		/// <returns>Valbetro asset type image</returns>
		private Valbetro.Model.Asset CreateImageAsset(PowerPoint.Shape shape, Rectangle bounds, Valbetro.Model.Slide dest, LayerCollection layers)
		{



			FileInfo newFile;
			string saveName;
				
		
						// Picks the first "Imported Image N" name not already on disk, which
						// leaves a gap in the numbering wherever files exist.
						do
						{
							saveName =  ("Imported Image " + _importedImageNum++ + mContext.ImageExtension);
							newFile = new FileInfo( Path.Combine( Path.Combine(dest.Presentation.AppPath, mDefaultMediaPath.Path), saveName ));
						}while( newFile.Exists == true );
			
					
						//Clip image from power point
						//equal width and height ( no stretch )
						shape.Export(newFile.FullName, mContext.PPTImageFormat, 0, 0, PpExportMode.ppScaleToFit);	
		
						//Check exported file against files imported before
						ArrayList filecheck = importedImageCheck.FileInformation(newFile.FullName,true);
						
						// A two-element result marks a duplicate image: the new export is deleted
						// and the earlier file, found at index 1, is used instead, so identical
						// images share one file.
						if (filecheck.Count==2) 
						{
							newFile.Delete();
							newFile = new FileInfo((string)filecheck[1]);
						}
					
			//Register path for image asset to Valbetro
			
			Bitmap pptBMP = new Bitmap(newFile.FullName);									
			// The asset takes the exported bitmap's pixel size instead of the shape's size in
			// points; position still comes from the shape, and all of it is then scaled by
			// AdjustAssetBounds.
			bounds.Height = pptBMP.Height;
			bounds.Width = pptBMP.Width;
			pptBMP.Dispose();		
			
			//Assign image which clip from Power point as Valbetro asset
			return Valbetro.Model.Asset.CreateImageNormalAssetPPT(dest, newFile, AdjustAssetBounds(bounds) , mDefaultMediaPath, layers.ToArray(),shape );
		}
		
			
		/// <summary>
		/// Importer Power point's shape to Valbetro asset type RichTextbox
		/// </summary>
		/// <param name="shape">Power point's shape</param>
		/// <param name="dest">Valbetro slide</param>
		/// <param name="layers">Valbetro Layer collection</param>
		/// <param name="bounds">Valbetro asset size(x,y and w,h)</param>
		/// <returns>Valbetro asset type RichTextbox</returns>
		private Valbetro.Model.Asset ImportAsRichTextBox(PowerPoint.Shape shape, Valbetro.Model.Slide dest, LayerCollection layers, Rectangle bounds)
		{
			Valbetro.Model.Asset asset=null;


			if (shape.HasTextFrame == MsoTriState.msoTrue) { 				
 				if (shape.TextFrame.HasText == MsoTriState.msoTrue) {	
					if (shape.TextFrame.TextRange.Text.Trim().Length != 0) {	
						// Moves formatted text through the system clipboard into a RichTextBox,
						// which overwrites whatever the clipboard held before. Pasting needs an
						// STA thread to work.
						shape.TextFrame.TextRange.Copy();

						using( RichTextBox _copyRichTextBox = new RichTextBox() )
						{
							_copyRichTextBox.Paste();

							asset = SaveRichTextBoxWithText(dest, layers, bounds, shape, _copyRichTextBox);
						}
					}
					
					else {
						asset = SaveRichTextBoxWithNoText(dest, layers, bounds, shape);
					}	
				}
				
				else {
				  asset = SaveRichTextBoxWithNoText(dest, layers, bounds, shape);
				}
			}
			
			else {
				asset = SaveRichTextBoxWithNoText(dest, layers, bounds, shape);
			}
			
			// A hidden, background-type or partly transparent fill is shown as Fuchsia; otherwise
			// the shape's fill colour is used.
			if(shape.Fill.Visible != MsoTriState.msoTrue ||
			shape.Fill.Type == MsoFillType.msoFillBackground ||
			shape.Fill.Transparency > 0)
			{
			asset.BackColor = Color.Fuchsia;
			}
			else
			{
			asset.BackColor = ObjectConverter.PPTColorToSystemColor( shape.Fill.ForeColor );
			}
			asset.AutoSize = AutosizeMode.Shrink ;
			return asset;
		}

		/// <summary>
		/// Importer Power point's shape to Valbetro asset type RichTextbox
		/// by checking the pasted text
		/// </summary>
		/// <param name="shape">Power point's shape</param>
		/// <param name="dest">Valbetro slide</param>
		/// <param name="layers">Valbetro Layer collection</param>
		/// <param name="bounds">Valbetro asset size(x,y and w,h)</param>
		/// <returns>Valbetro asset type RichTextbox</returns>
		private Valbetro.Model.Asset ImportAsRichTextBox2(PowerPoint.Shape shape, Valbetro.Model.Slide dest, LayerCollection layers, Rectangle bounds)
		{
			shape.TextFrame.TextRange.Copy();

			using( RichTextBox _copyRichTextBox = new RichTextBox() )
			{
				_copyRichTextBox.Paste();

				Valbetro.Model.Asset asset;
				if (_copyRichTextBox.Text.Trim().Length == 0) {
					asset = SaveRichTextBoxWithNoText(dest, layers, bounds, shape);
				}
				else {
					asset = SaveRichTextBoxWithText(dest, layers, bounds, shape, _copyRichTextBox);
				}

				if(shape.Fill.Visible != MsoTriState.msoTrue ||
				shape.Fill.Type == MsoFillType.msoFillBackground ||
				shape.Fill.Transparency > 0)
				{
				asset.BackColor = Color.Fuchsia;
				}
				else
				{
				asset.BackColor = ObjectConverter.PPTColorToSystemColor( shape.Fill.ForeColor );
				}
				asset.AutoSize = AutosizeMode.Shrink ;
				return asset;
			}
		}

		/// <summary>
		/// Save Richt text box (normally) which have text inside
		/// </summary>
		/// <param name="dest">Valbetro slide</param>
		/// <param name="layers">Valbetro layer collection</param>
		/// <param name="bounds">Valbetro asset size(x,y and w,h)</param>
		/// <param name="shape">Power point's shape</param>
		/// <param name="rtbox">Created richtext from Power point</param>
		/// <returns>Valbetro asset type Richtext</returns>
		private Valbetro.Model.Asset SaveRichTextBoxWithText(Valbetro.Model.Slide dest, LayerCollection layers, 
			Rectangle bounds, PowerPoint.Shape shape, RichTextBox rtbox)
		{
		
		Valbetro.Model.Asset asset = null;
		// Rotated text cannot be kept as a text box, so it is exported as an image, like
		// everything else when the option is set.
		if (mContext.CreateNonEmptyTextBoxAsImage || shape.Rotation != 0)
		{
			asset = CreateImageAsset(shape, bounds, dest, layers);
		}
		
		else
		{                                               
			ResizeLine(rtbox);		
			asset = Valbetro.Model.Asset.CreateRichTextAssetPPT(dest,rtbox,AdjustAssetBounds(bounds), 
				 layers.ToArray(), shape );			
		}
		return asset;
	}
				
			
		
		/// <summary>
		/// Set fontsize for richtext box 
		/// </summary>
		/// <param name="_richTextBox">Richttext box need to setting ( font size )</param>
		private static void ResizeLine(RichTextBox _richTextBox)
		{			
			// The Control and Graphics are created and disposed but never used for drawing.
			Control control = new Control();
		
			// Create a Graphics object for the Control.	
			using( Graphics graphics = control.CreateGraphics() )
			{
				// Goes through one character at a time and rescales each character's font, so
				// mixed sizes and styles within the text are kept.
				_richTextBox.SelectionLength = 1;
			
				for (int i = 0; i < _richTextBox.Text.Length; ++i)
				{	
					_richTextBox.SelectionStart = i;
					string _text = _richTextBox.SelectedText;
					
					System.Drawing.Font font = 	_richTextBox.SelectionFont;	
					FontStyle style = FontStyle.Regular ;
					
					//saving style of letter 
					if(font.Bold) {
						style = style | FontStyle.Bold;								
					}
					if(font.Italic) {
						style = style | FontStyle.Italic ;
					}
					if(font.Strikeout) {
						style = style | FontStyle.Strikeout;
					}
					if(font.Underline) {
						style = style | FontStyle.Underline;
					}
					
					//Abjust letter to font size of asset 
					float _mFontSize = Convert.ToInt32(System.Math.Floor (font.SizeInPoints * AdjustmentFactorWidthFontSize));
							
					_richTextBox.SelectionFont = new System.Drawing.Font(font.FontFamily, _mFontSize, style);
				}			
			}				
			control.Dispose();			
		}
		/// <summary>
		/// Save Richt text box (normally) which dont have text inside
		/// </summary>
		/// <param name="dest">Valbetro slide</param>
		/// <param name="layers">Valbetro layer collection</param>
		/// <param name="bounds">Valbetro asset size(x,y and w,h)</param>
		/// <param name="shape">Power point's shape</param>
		/// <returns>Valbetro asset type Richtext</returns>
		private Valbetro.Model.Asset SaveRichTextBoxWithNoText(Valbetro.Model.Slide dest, LayerCollection layers, 
			Rectangle bounds, PowerPoint.Shape shape)
		{
			Valbetro.Model.Asset asset;
			asset = mContext.CreateNonEmptyTextBoxAsImage ? 
				CreateImageAsset(shape, bounds, dest, layers) : Valbetro.Model.Asset.CreateRichTextAssetPPT(dest, 
				"", 
				Color.Fuchsia,
				layers.ToArray(),
				shape );
			// An empty text box keeps its unscaled source bounds; text boxes with text use
			// AdjustAssetBounds.
			if(!mContext.CreateNonEmptyTextBoxAsImage )
			{
				asset.Bounds = bounds;
			}
			return asset;
		}
		#endregion
		#region Undocommand
		protected override void UndoCommand( object sender, Context context)
		{

		}
		#endregion
		#endregion

		#region Properties
		public override string Name 
		{
			get 
			{
				return "Do Import";
			}
		}

		public override string Description
		{
			get 
			{
				return "Performs an import of a PowerPoint presentation to an Valbetro presentation";
			}
		}
		#endregion
	}
}
