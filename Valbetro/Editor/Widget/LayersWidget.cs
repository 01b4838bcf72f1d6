namespace Valbetro.Editor.Widget
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;

	using System.Text;
	using System.IO;
	using System.Diagnostics;
	using System.Diagnostics.CodeAnalysis;
	using System.Drawing.Imaging;

	using Util;
	using Util.IO;
	using Veldetix.Util.Windows.Forms;
	using Util.Windows.Forms;

	using Valbetro.Model;
	using Valbetro.Controls;
	using Valbetro.Editor.Command;

	/// <summary>
	/// Side panel listing the selected slide's layers with thumbnails; supports renaming,
	/// selecting, and dropping media files onto the selected layer.
	/// </summary>
	public sealed class LayersWidget : BaseWidget
	{

		#region CTOR - DTOR
		public LayersWidget()
		{
			InitializeComponent();
			AllowDrop = true;

		}
	
		/// <summary> Clean up any resources being used. </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The thumbnail updater is disposed before the designer components.
				if(_thumbnailUpdater != null) {_thumbnailUpdater.Dispose();_thumbnailUpdater = null;}
				if(components != null) {components.Dispose();}
			}
			base.Dispose( disposing );
		}//end Dispose
		#endregion CTOR - DTOR

		#region MISC
		private void InitializeComponent()
		{
			this._listView = new System.Windows.Forms.ListView();
			this.NameColumn = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// _listView
			// 
			this._listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {this.NameColumn});
			this._listView.Dock = System.Windows.Forms.DockStyle.Fill;
			this._listView.FullRowSelect = true;
			this._listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this._listView.HideSelection = false;
			this._listView.LabelEdit = true;
			this._listView.Location = new System.Drawing.Point(0, 0);
			this._listView.MultiSelect = false;
			this._listView.Name = "_listView";
			this._listView.Size = new System.Drawing.Size(150, 150);
			this._listView.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this._listView.TabIndex = 0;
			this._listView.SizeChanged += new System.EventHandler(this._listView_SizeChanged);
			this._listView.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this._listView_AfterLabelEdit);
			this._listView.SelectedIndexChanged += new System.EventHandler(this._listView_SelectedIndexChanged);
			// NameColumn
			// 
			this.NameColumn.Text = "Name";
			this.NameColumn.Width = 100;
			this.AllowDrop = true;
			// LayersWidget
			// 
			this.Controls.Add(this._listView);
			this.Name = "LayersWidget";
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.LayersWidget_DragEnter);
			this.DragLeave += new System.EventHandler(this.LayersWidget_DragLeave);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.LayersWidget_DragDrop);
			this.DragOver += new System.Windows.Forms.DragEventHandler(this.LayersWidget_DragOver);

			this.ResumeLayout(false);
		}//end InitializeComponent

		/// <summary>
		/// Refreshes the list of layers for the new selected slide.
		/// </summary>
		private void _refreshLayers()
		{
			// _isSelecting stops the selection changes made while rebuilding the list from being
			// sent back to the active context as user picks.
			_isSelecting = true;
		
			_clear();
			if( ActiveContext.Selection.Slide != null )
			{
				Presentation presentation = ActiveContext.Presentation;

				// Thumbnails are one sixth of the screen size, e.g. 1024x768 gives 170x128 with
				// integer division.
				Size thumbnailSize = new Size(presentation.ScreenWidth / 6, presentation.ScreenHeight / 6);
				// A fresh updater is created for each refresh; _clear disposes the previous one.
				_thumbnailUpdater = new ListViewThumbnailUpdater(_listView, thumbnailSize, new ListViewThumbnailUpdater.GenerateThumbnailDelegate(_generateThumbnail));

				Layer layer;
				LayerCollection.LayerEnumerator e = ActiveContext.Selection.Slide.Layers.GetEnumerator();
				while( e.MoveNext() )
				{
					layer = e.Current;
					_addLayer(layer);
				}
			}
			
			if( _thumbnailUpdater != null )
			{
				// Updating starts only after every layer is registered.
				_thumbnailUpdater.StartUpdating();
			}
			
			_isSelecting = false;
		}//end _refreshLayers

		/// <summary>
		/// Clears all the layers in the layer list.
		/// </summary>
		private void _clear()
		{
			if( _thumbnailUpdater != null )
			{
				_thumbnailUpdater.Dispose();
				_thumbnailUpdater = null;
			}
			_listView.Items.Clear();
		}//end _clear

		/// <summary>
		/// Adds the specified layer to the list of layers.
		/// </summary>
		/// <param name="l"></param>
		private void _addLayer(Layer l)
		{
			ListViewItem li = new ListViewItem(l.Name);
			lock(li)
			{
				li.UseItemStyleForSubItems = false;
				li.Tag = l;

				_listView.Items.Add(li);
				// Requires _thumbnailUpdater to be set; this runs only after _refreshLayers has
				// created it.
				_thumbnailUpdater.AddThumbnailSource(l, li);
				
				// Marks the active layer as selected so the list opens matching the selection.
				if(l == ActiveContext.Selection.Layer)
				{
					li.Selected = true;
				}
			}
		}//end _addLayer

		/// <summary>
		/// Remove the specified layer from the list of layers.
		/// </summary>
		/// <param name="l"></param>
		private void _removeLayer(Layer l)
		{
			_thumbnailUpdater.RemoveThumbnailSource(l);

			foreach (ListViewItem li in _listView.Items)
			{
				lock (li)
				{
					// Every item tagged with this layer is removed, not just the first.
					if (li.Tag == l)
					{
						li.Remove();
					}
				}
			}
		}//end _removeLayer

		/// <summary>
		/// Updates the thumbnail of the specified layer.
		/// </summary>
		/// <param name="l"></param>
		private void _updateLayer(Layer l)
		{
			_thumbnailUpdater.UpdateThumbnail(l);
		}//end _updateLayer

		/// <summary>
		/// Generates a thumbnail - small image - from the specified layer l.
		/// </summary>
		private Image _generateThumbnail(object thumbnailSource_, Size thumbnailSize_)
		{
			Layer l = (Layer) thumbnailSource_;
			// Rendered at full screen size and scaled down at the end, so assets paint at their
			// real slide coordinates.
			using (Bitmap thumbnail = new Bitmap(ActiveContext.Presentation.ScreenWidth, ActiveContext.Presentation.ScreenHeight))
			{
			
			using (Graphics g = Graphics.FromImage(thumbnail))
			{
				Rectangle r = new Rectangle(0, 0, ActiveContext.Presentation.ScreenWidth, ActiveContext.Presentation.ScreenHeight);
				SolidBrush b = new SolidBrush(Color.Black);
				// A black fill goes under slides that have no background image.
				g.FillRectangle(b, r);
				b.Dispose();


				if(ActiveContext.Selection.Slide.Background != null && ActiveContext.Selection.Slide.Background.FileName != null && ActiveContext.Selection.Slide.Background.File != null)
				{
					using (Image background = Image.FromFile( ActiveContext.Selection.Slide.Background.File.FullName ))
					{
						g.DrawImage(background, r );
					}
				}

				// Sorting sets the paint order of the layer's assets; later ones draw on top.
				ArrayList assets = ActiveContext.Selection.Slide.Assets.FindByLayer(l);
				assets.Sort();
				
				foreach (Asset a in assets)
				{
					//this is a render call, don't change the display position
					AssetDisplayAdapter.For(a).Paint(g, false);
				}
				
				
				try
				{
					using (Pen p = new Pen(ForeColor))
					{
						g.DrawRectangle(p, r);
					}
				}
				catch (Exception exc)
				{
					Console.Error.WriteLine("\n-----private Image _generateThumbnail(object thumbnailSource_, Size thumbnailSize_)---------------{0}", exc.TargetSite);
					Console.Error.WriteLine("StackTrace\n{0}\n", exc.StackTrace);
					// If the border cannot be drawn, null is returned in place of a thumbnail.
					return null;
				}
				
			}
			
			// The full-size bitmap is disposed once the scaled copy is made.
			return new Bitmap(thumbnail, thumbnailSize_);
			}
		}//end _generateThumbnail

		#endregion MISC

		#region BaseWidget
		protected override void OnContextSelected()
		{
			_refreshLayers();
		}//end OnContextSelected

		protected override void OnContextDeselected()
		{
			_clear();
		}//end OnContextDeselected

		protected override void OnSlideChanged(Slide slide_, AssetCollection assets_, LayerCollection layers_, SlideChangeType type_, Rectangle invalidArea_)
		{
			System.Collections.ArrayList modifiedLayers = new System.Collections.ArrayList();
			LayerCollection.LayerEnumerator le;

			switch (type_)
			{
				case SlideChangeType.LayerListChanged:
					// Remove or add the layers that were added or removed from the slide
					le = layers_.GetEnumerator();
					while (le.MoveNext())
					{
						Layer layer = le.Current;

						if (!ActiveContext.Selection.Slide.Layers.Contains(layer))
						{
							_removeLayer(layer);
						}
						else
						{
							_addLayer(layer);
						}
					}
					break;

				case SlideChangeType.MultipleAsset:
					// Update the thumbnails of all the layers of the slide
					le = slide_.Layers.GetEnumerator();
					while (le.MoveNext())
					{
						Layer l = le.Current;
						if (!modifiedLayers.Contains(l))
						{
							modifiedLayers.Add(l);
						}
					}
					break;
			}

			// Update the thumbnails for any layers that contain any of the modified assets
			AssetCollection.AssetEnumerator ae = assets_.GetEnumerator();
			while (ae.MoveNext())
			{
				Asset a = ae.Current;

				// Check all the layers that this asset belongs to and construct a list of layers
				// to update
				le = a.Layers.GetEnumerator();
				while (le.MoveNext())
				{
					Layer l = le.Current;

					if (!modifiedLayers.Contains(l))
					{
						modifiedLayers.Add(l);
					}
				}
			}

			// Update the thumbnails of all the layers that need updating
			foreach (Layer l in modifiedLayers)
			{
				_updateLayer(l);
			}
		}//end OnSlideChanged

		protected override void OnSelectionChanged(SelectionChangeTypes type_)
		{
			// A slide change rebuilds the whole list; a layer change alone only moves the
			// selection.
			if( (type_ & SelectionChangeTypes.SlideChanged) == SelectionChangeTypes.SlideChanged )
			{
				_refreshLayers();
			}
			else if( (type_ & SelectionChangeTypes.LayerChanged) == SelectionChangeTypes.LayerChanged )
			{
				_isSelecting = true;
                foreach (ListViewItem li in _listView.Items)
                {
                    lock (li)
                    {
                        if (li.Tag == ActiveContext.Selection.Layer)
                        {
                            li.Selected = true;
                            break;
                        }
                    }
                }
				_isSelecting = false;
			}
		}//end OnSelectionChanged

		#endregion BaseWidget

		#region Event Handlers
		/// <summary>
		/// Selects the layer picked in the list, unless the list itself is being updated.
		/// </summary>
		private void _listView_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Ignores changes the widget makes itself and the moment when nothing is selected.
			if(_isSelecting || _listView.SelectedItems.Count < 1)
			{
				return;
			}
			Layer l = (Layer) _listView.SelectedItems[0].Tag;
			if( l != ActiveContext.Selection.Layer)
			{
				ActiveContext.Selection.Select(sender, l);
			}
		}//end _listView_SelectedIndexChanged

		/// <summary> Renames the layer</summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _listView_AfterLabelEdit(object sender, LabelEditEventArgs e)
		{
			Hashtable args = new Hashtable();
			args["New Name"] = e.Label;

			// The rename goes through the command manager; cancelling the edit leaves the text
			// unchanged until the list is refreshed from the model.
			ActiveContext.CommandManager.Do( sender, typeof(RenameLayerCommand), args );

			e.CancelEdit = true;
		}//end _listView_AfterLabelEdit

		/// <summary> Resize the list to only have one column</summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _listView_SizeChanged(object sender, EventArgs e)
		{
			// The single column always spans the client width, since the header is hidden.
			_listView.Columns[0].Width = _listView.ClientSize.Width;
		}//end _listView_SizeChanged
		#endregion Event Handlers

		#region Drag Drop Stuff		
		private void LayersWidget_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{			
		
			Presentation presentation = ContextHandler.Instance.ActiveContext.Presentation;
			Slide currentSlide = ContextHandler.Instance.ActiveContext.Selection.Slide;
			Layer selectedLayer = ContextHandler.Instance.ActiveContext.Selection.Layer;

			//Load up our media paths
			this.SetMediaPath();
			Asset newAsset = null;
			StringBuilder nameErrors = new StringBuilder();
			int errorCount = 0;
			
			// Get the list of filenames
			string[] sFiles = (string[])e.Data.GetData(DataFormats.FileDrop);
			if(sFiles == null)
			{
				return;
			}
			foreach (string sFilePath in sFiles)
			{
				FileInfo fi = new FileInfo(sFilePath);
				if(fi.Exists)
				{
					// Dropped files are copied into the media folder by file name alone, so files
					// from different folders with the same name collide.
					string fName = Path.Combine(mMediaPathFolder.ToString(), fi.Name);
					FileInfo fileNew = new FileInfo(fName);

					//check if the file already exists
					if(fileNew.Exists)
					{
						Util.IO.Find.SAME result = Util.IO.Find.CheckFiles( fi, fileNew );
						// A file of the same name is reused only when byte-for-byte equal;
						// otherwise it is skipped and reported.
						if ( result != Util.IO.Find.SAME.BYTEFORBYTE )
						{
							//The file already exists with the same name
							nameErrors.AppendFormat("\t{0}", fi.Name );
							errorCount++;
							continue;
						}
					}
					else
					{
						//We need to copy the file.
						File.Copy(sFilePath, fName, false);
					}

					newAsset = null;
			
					// The extension checks are case-sensitive.
					if(fi.Extension == ".gif")
					{
						Image tempImg = Image.FromFile(fi.FullName);
						try
						{
							if(ImageAnimator.CanAnimate(tempImg))
							{
								newAsset = Asset.CreateAnimationAsset(currentSlide, fi, new Point(0, 0), mDefaultMediaPath, new Layer[] { selectedLayer });
								if(newAsset != null)
								{
									// The AssetAddCommand sets up the z order, so we don't need to worry about it anymore.
									currentSlide.Add(newAsset);
								}
								// Animated GIFs become animation assets at (0,0) and skip the
								// collision offset; still GIFs fall through to the image check.
								continue;
							}			
						}
						finally
						{
							if(tempImg != null) tempImg.Dispose();
						}
					}
				
					if(Asset.ImageFileExtensionsNames.Contains(fi.Extension))
					{	
						newAsset = Asset.CreateImageNormalAsset(currentSlide, fi, presentation, mDefaultMediaPath, new Layer[] { selectedLayer });
					}
					else if(Asset.SoundFileExtensionsNames.Contains(fi.Extension))
					{
						newAsset = Asset.CreateSoundAsset(currentSlide, fi, mDefaultMediaPath, new Layer[] { selectedLayer });
					}
					else if(Asset.QTVideoExtensionsNames.Contains(fi.Extension))
					{
						newAsset = Asset.CreateQTVideoAsset(currentSlide, fi, mDefaultMediaPath, new Layer[] { selectedLayer });	
					}
					else if(Asset.WmpVideoExtensionsNames.Contains(fi.Extension))
					{
						newAsset = Asset.CreateWmpVideoAsset(currentSlide, fi, mDefaultMediaPath, new Layer[] { selectedLayer });	
					}
					else if(fi.Extension == ".swf")
					{
						newAsset = Asset.CreateFlashAsset(currentSlide, fi, mDefaultMediaPath, new Layer[] { selectedLayer });
					}

					//assume that we have an object.
					if(newAsset != null)
					{
						//Allow for nonColliding..
						Rectangle bounds = newAsset.Bounds;
						// Shifts the new asset by the offset from GetNonCollidingPoint so it does
						// not land on an existing asset.
						bounds.Offset(currentSlide.GetNonCollidingPoint(newAsset));
						newAsset.Bounds = bounds;


						//The AssetAddCommand sets up the z order, so we don't need to worry about it anymore.
						currentSlide.Add(newAsset);
					}
				}//end if the file exists
			}//end foreach of File Types 
			
			//If we have errors, lets show them
			if(nameErrors.Length > 0)
			{
				// The message header matches the count: singular for one clash, plural for more.
				if(errorCount > 1)
					nameErrors.Insert(0,"These file names already exists in Media Path\n");
				else
					nameErrors.Insert(0,"This file name already exists in Media Path\n");

				MessageBox.Show(nameErrors.ToString(), "Drag & Drop Onto Layer");
			}
		}//end LayersWidget_DragDrop

		private void LayersWidget_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			e.Effect = DragDropEffects.Copy;
		}//end LayersWidget_DragEnter

		private void LayersWidget_DragLeave(object sender, System.EventArgs e)
		{
		}//end LayersWidget_DragLeave

		private void LayersWidget_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			e.Effect = DragDropEffects.Copy | DragDropEffects.All;
		}//end LayersWidget_DragOver
		
		private void SetMediaPath()
		{
			if(mDefaultMediaPath != null)
				return;

			Presentation currentPresentation = ContextHandler.Instance.ActiveContext.Presentation;

			foreach(MediaPath m in ContextHandler.Instance.ActiveContext.Presentation.MediaPaths)
			{
				if(m.Name.Equals("HDMedia"))
				{
					//We got our defaults..
					mDefaultMediaPath = m;
					mMediaPathFolder = Path.Combine(currentPresentation.AppPath,mDefaultMediaPath.Path);
					break;
				}
			}

			//Just in-case some one is using the wrong database
			if(mMediaPathFolder == null || mMediaPathFolder.Length.Equals(0))
				throw new ApplicationException("Unable to locate \'HDMedia\' in table App_MediaPaths. You may have a corrupted database.");
			
			if(!Directory.Exists(mMediaPathFolder))
				throw new ApplicationException("Unable to locate \n\'" + mMediaPathFolder + "\'.\n You may have a corrupted database.");
		}//end SetMediaPath
		#endregion Drag Drop Stuff

		#region Private Members
		private ListView _listView;
		
		private ColumnHeader NameColumn; 		
		private ListViewThumbnailUpdater _thumbnailUpdater; 	// Manages thumbnails for the layers
		
		private bool _isSelecting = false;
		
		private MediaPath mDefaultMediaPath = null;
		private string mMediaPathFolder = null;

		/// <summary> Required designer variable.</summary>
		private System.ComponentModel.IContainer components = null;

		#endregion Private Members
	}//end LayersWidget
}//end Valbetro.Editor.Widget
