using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Veldetix.Util.Windows.Forms
{
	/// <summary>
	/// Updates arbitrary list view thumbnails on a background thread, using a caller-supplied generator for the images.
	/// </summary>
	public class ListViewThumbnailUpdater:IDisposable
	{
		/// <summary>
		/// Create new instance of class for updating list view thumbnails.
		/// </summary>
		public ListViewThumbnailUpdater(ListView listView_, Size thumbnailSize_, GenerateThumbnailDelegate thumbnailGenerator_, Image thumbnailPlaceholder_)
		{
			_listView = listView_;
			_thumbnailSize = thumbnailSize_;
			_thumbnailGenerator = thumbnailGenerator_;

			_dirtyThumbnailSources = new Queue();
			_thumbnailSourcesToListViewItems = new Hashtable();

			// The thread is created here but runs only after StartUpdating. Being a background
			// thread, it does not keep the process alive on exit.
			_updateThumbnailsThread = new System.Threading.Thread(new System.Threading.ThreadStart(_backgroundThumbnailUpdater));
			_updateThumbnailsThread.IsBackground = true;
			_updateThumbnailsThread.Priority = System.Threading.ThreadPriority.Lowest;

			if (_listView.LargeImageList == null)
			{
				_listView.LargeImageList = new ImageList();
			}
			// The image size is set on the image list every time, even one supplied by the caller,
			// so all thumbnails are drawn at this size.
			_listView.LargeImageList.ImageSize = _thumbnailSize;

			#region Handle thumbnail placeholder
			if (thumbnailPlaceholder_ == null)
			{
				thumbnailPlaceholder_ = new Bitmap(thumbnailSize_.Width, _thumbnailSize.Height);
				Graphics.FromImage(thumbnailPlaceholder_)
					.FillRectangle(new SolidBrush(Color.Gray), 0, 0, thumbnailPlaceholder_.Width, thumbnailPlaceholder_.Height);
				(Graphics.FromImage(thumbnailPlaceholder_))
					.DrawString("\n\n  Loading\n Thumbnail", new Font(FontFamily.GenericSansSerif, 80), new SolidBrush(Color.Black), 0, 0);
			}
			// The placeholder's index is the dividing line that _update uses to tell placeholder
			// slots from generated thumbnails.
			_thumbnailPlaceholderImageIndex = _listView.LargeImageList.Images.Add(thumbnailPlaceholder_, Color.Transparent);
			#endregion
		}

		/// <summary>
		/// Create new instance of class for updating list view thumbnails.
		/// </summary>
		public ListViewThumbnailUpdater(ListView listView_, Size thumbnailSize_, GenerateThumbnailDelegate thumbnailGenerator_) : this(listView_, thumbnailSize_, thumbnailGenerator_, null)
		{
		}

		#region Dispose Pattern / Shutdown
		
		public void Dispose()
		{
			if (_updateThumbnailsThread != null)
			{
				try
				{
					// Abort raises ThreadAbortException inside the worker loop. Any exception
					// thrown while aborting is swallowed so that Dispose still returns.
					_updateThumbnailsThread.Abort();
				}
				catch (Exception)
				{
				}
			}
		}

		#endregion

		public void StartUpdating()
		{
			// Once the thread runs, starting again asks for every thumbnail afresh (those made
			// while no thumbnail was wanted were skipped).
			if ((_updateThumbnailsThread.ThreadState & System.Threading.ThreadState.Unstarted) == 0)
			{
				lock (_thumbnailSourcesToListViewItems.SyncRoot)
				{
					foreach (object thumbnailSource in _thumbnailSourcesToListViewItems.Keys)
						UpdateThumbnail(thumbnailSource);
				}
				return;
			}
			_updateThumbnailsThread.Start();
		}

		public void AddThumbnailSource(object thumbnailSource_, ListViewItem lvi_)
		{
			// The item shows the placeholder until the background thread replaces its image index.
			lvi_.ImageIndex = _thumbnailPlaceholderImageIndex;

			lock (_thumbnailSourcesToListViewItems)
			{
				_thumbnailSourcesToListViewItems[thumbnailSource_] = lvi_;
			}

			// update thumbnail in the background
			UpdateThumbnail(thumbnailSource_);
		}

		public void RemoveThumbnailSource(object thumbnailSource_)
		{
			lock (_thumbnailSourcesToListViewItems.SyncRoot)
			{
				_thumbnailSourcesToListViewItems.Remove(thumbnailSource_);
			}
		}
		
		public void UpdateThumbnail(object thumbnailSource_)
		{
			lock (_dirtyThumbnailSources.SyncRoot)
			{
				// A source already waiting in the queue is not added twice, so repeated updates
				// before it is processed cost one generation.
				if (!_dirtyThumbnailSources.Contains(thumbnailSource_))
				{
					_dirtyThumbnailSources.Enqueue(thumbnailSource_);
				}
			}
		}
		
		//  When the component's backround thread starts execution,
		//  it starts here.
		private void _backgroundThumbnailUpdater()
		{
			object thumbnailSource = null;
			while (true)
			{
				lock(_dirtyThumbnailSources.SyncRoot)
				{
					if (_dirtyThumbnailSources.Count > 0)
					{
						thumbnailSource = _dirtyThumbnailSources.Dequeue();
					}
					else
					{
						thumbnailSource = null;
					}
				}
				if (thumbnailSource != null)
				{
					ListViewItem lvi = null;
					
					lock(_thumbnailSourcesToListViewItems.SyncRoot)
					{
						// A source removed after it was queued finds no item here and is skipped.
						lvi = (ListViewItem)_thumbnailSourcesToListViewItems[thumbnailSource];
					}
					
					if (lvi!=null)
					{
						try
						{
							// Made and put in the list on the list view's own thread: under Mono,
							// drawing and the windowing system take one thread at a time.
							_listView.Invoke(new _updateDelegate(_update), new object[] { lvi, thumbnailSource, _thumbnailSize });
						}
						catch (ArgumentOutOfRangeException)
						{
							// The item, or the image list it pointed into, was cleared while its
							// thumbnail was made: there is nothing left to show it in.
						}
					}
				}
				else
				{
					// With an empty queue the thread polls every half second, so a newly queued
					// source can wait up to 500 ms before work starts.
					System.Threading.Thread.Sleep(500);
				}
			}
		}

		private void _update(ListViewItem listViewItem_, object thumbnailSource_, Size thumbnailSize_)
		{
			Image thumb = _thumbnailGenerator(thumbnailSource_, thumbnailSize_);
			// A generator that makes no thumbnail (the slide library's names view) leaves the item
			// as it is.
			if (thumb == null)
				return;
			
			lock (_listView.LargeImageList)
			{
				lock (listViewItem_)
				{
					// Images added by this class land after the placeholder, so an index above it
					// marks a generated thumbnail that can be replaced in place. An index at or
					// below it, such as the placeholder or an image the caller set, makes the
					// thumbnail be appended instead.
					if (listViewItem_.ImageIndex > this._thumbnailPlaceholderImageIndex)
					{
						// update thumbnail at image index
						_listView.LargeImageList.Images[(listViewItem_).ImageIndex] = thumb;
					}
					else
					{
						// add thumbnail to image list
						listViewItem_.ImageIndex = _listView.LargeImageList.Images.Add(thumb, Color.Transparent);
					}
					
				}
			}
			
			// get a graphics object for the list view control, to modify it
			Graphics g = _listView.CreateGraphics();
			
			try
			{
				Rectangle rect;
				
				// Calculate the rectangle to be updated.
				lock (listViewItem_)
				{
					rect = _listView.GetItemRect(listViewItem_.Index, ItemBoundsPortion.Icon);
				}
				
				// Initiate a paint operation on the updated portion of the control through the UI(!) thread.
				_listView.Invoke(new _invalidateRectangleDelegate(_invalidateRectangle), new object[] {rect});
			}
			finally
			{
				if (g!=null)
				{
					g.Dispose();
				}
			}
		}

		private void _invalidateRectangle(Rectangle rect)
		{
			_listView.Invalidate(rect);
		}

		private ListView		_listView;
		private Size			_thumbnailSize;
		private GenerateThumbnailDelegate	_thumbnailGenerator;
		private int			_thumbnailPlaceholderImageIndex;

		private Queue			_dirtyThumbnailSources;
		private Hashtable		_thumbnailSourcesToListViewItems;
		//  This is the thread the component uses to generate
		//  thumbnails in the background.  It starts in response
		//  to a call to StartUpdating().
		private System.Threading.Thread _updateThumbnailsThread; 
		
		/// <summary>
		/// Receives the source object given to AddThumbnailSource together with the requested size,
		/// and returns the image to show for it.
		/// </summary>
		public delegate Image GenerateThumbnailDelegate(object thumbnailSource_, Size thumbnailSize_);

		private delegate void _invalidateRectangleDelegate(Rectangle rect);
		private delegate void _updateDelegate(ListViewItem listViewItem_, object thumbnailSource_, Size thumbnailSize_);
	}
}
