namespace Valbetro.Editor
{
	using System;
	using System.ComponentModel;
	using System.IO;
	using Valbetro.Model;
	using System.Drawing.Design;
	using System.Windows.Forms;

	public class SlideEditorAdapter : BasePropertyAdapter
	{
		#region Members

		Slide _slide;

		#endregion

		#region Constructors

		public SlideEditorAdapter(Slide slide)
		{
			_slide = slide;
		}

		#endregion

		#region Slide Attribute Grid Accessors

		/// <summary>
		/// Determines if a given property should be read-only
		/// </summary>
		/// <param name="property">The property to test.</param>
		/// <returns>True if the property should be read-only.  False otherwise.</returns>
		protected override bool IsReadOnly(PropertyDescriptor property)
		{
			// The sidebar image has nothing to point at without a sidebar, so the grid must not
			// allow editing then.
			if (property.Name == "SideBarImage")
			{
				if (_slide.Sidebar == null)
					return true;
			}
			return false;
		}
		#region SideBarImage
		[Editor(typeof(ImageFileEditor), typeof(UITypeEditor))]
		public string SideBarImage
		{
			get
			{
				if (_slide.Sidebar == null)
					return "";

				return System.IO.Path.GetFileName(_slide.Sidebar.FileName);
			}

			set
			{
				if (_slide.Sidebar == null)
					return;

				// Typed names that do not exist on disk are refused; only full paths, as the file
				// picker yields, pass.
				if (System.IO.File.Exists(value))
					OnPropertyValueSet(new PropertyValueSetEventArgs(_slide.Sidebar, "FileName", value));
				else
					MessageBox.Show("Unable to locate file, Please use file selector", "Slide Bar Image");
			}
		}
		#endregion
		#region Event Accessors
		/// <summary>
		/// OnLoad Event for Slide is overridden to provide the PresenterEventEditor instead of the default text editor.
		/// </summary>
		[Editor(typeof(AssetEditorAdapter.PresenterEventEditor), typeof(UITypeEditor))]
		[Category("Events")]
		public virtual string OnLoad
		{
			get
			{
				//overridden for the PresenterEventEditor 
				return _slide.OnLoad;

			}
			set 
			{ 
				//overridden for the PresenterEventEditor
				OnPropertyValueSet(new PropertyValueSetEventArgs(_slide, "OnLoad", value));
			}
		}

		/// <summary>
		/// OnShow Event for Slide is overridden to provide the PresenterEventEditor instead of the default text editor.
		/// </summary>
		[Editor(typeof(AssetEditorAdapter.PresenterEventEditor), typeof(UITypeEditor))]
		[Category("Events")]
		public virtual string OnShow
		{
			get
			{
				//overridden for the PresenterEventEditor 
				return _slide.OnShow;

			}
			set 
			{ 
				//overridden for the PresenterEventEditor
				OnPropertyValueSet(new PropertyValueSetEventArgs(_slide, "OnShow", value));
			}
		}
		#endregion
		#region Accessors
		public string Name
		{
			get{ return _slide.Name; }
			set
			{
				// Keeping the current name is allowed even though this slide would match itself in
				// the loop below.
				if(value.Equals(_slide.Name))
					return;

				// Removed slides still in the collection are skipped, so their names may be
				// reused.
				foreach(Slide slide in _slide.Presentation.Slides)
				{
					if(slide.IsRemoved)
						continue;

					if(slide.Name.Equals(value))
						throw new Exception("A slide with that name already exists");
				}

				// Unlike the other setters, the name is written directly and raises no
				// PropertyValueSet notification.
				_slide.Name = value;
			}
		}

		public bool IsPrintable
		{
			get { return _slide.IsPrintable; }
			set
			{
				OnPropertyValueSet(new PropertyValueSetEventArgs(_slide, "IsPrintable", value));
			}
		}

		public bool IsShownInHistory
		{
			get { return _slide.IsShownInHistory; }
			set
			{
				OnPropertyValueSet(new PropertyValueSetEventArgs(_slide, "IsShownInHistory", value));
			}
		}

		public bool IsUsed
		{
			get { return _slide.IsUsed; }
			set
			{
				OnPropertyValueSet(new PropertyValueSetEventArgs(_slide, "IsUsed", value));
			}
		}

		[Editor(typeof(BackgroundEditor), typeof(UITypeEditor))]
		public Asset Background
		{
			get { return _slide.Background; }
			set
			{
				OnPropertyValueSet(new PropertyValueSetEventArgs(_slide, "Background", value));	
			}
		}

		[Editor(typeof(LayerEditor), typeof(UITypeEditor))]
		public Layer DefaultLayer
		{
			get { return _slide.DefaultLayer; }
			set
			{
				OnPropertyValueSet(new PropertyValueSetEventArgs(_slide, "DefaultLayer", value));
			}
		}

		public SlideMaster SlideMaster
		{
			get{ return _slide.SlideMaster; }
		}

		public string SpeakerNotes
		{
			get { return _slide.SpeakerNotes; }
			set { OnPropertyValueSet(new PropertyValueSetEventArgs(_slide, "SpeakerNotes", value)); }
		}

		#endregion

		#region Property Notification Handling

		public event PropertyValueSetEventHandler PropertyValueSet;

		protected virtual void OnPropertyValueSet(PropertyValueSetEventArgs e)
		{
			if(PropertyValueSet != null)
				PropertyValueSet(this, e);
		}
		#endregion
	}
	#endregion

	#region LayerEditor
	/// <summary>
	/// Supports selecting a target Layer for a Slide or Object.
	/// </summary>
	public sealed class LayerEditor : UITypeEditor
	{
		/// <summary>
		/// A modal editor is offered only when the grid has an object to edit; otherwise the base
		/// style applies.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
				return UITypeEditorEditStyle.Modal;

			return base.GetEditStyle(context);	
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			LayerPickerDialog dialog = new LayerPickerDialog();
			// Throws when the value is not a Layer; null passes the cast.
			dialog.SelectedLayer = (Layer)value;
			// Cancelling returns the original value, so the grid sees no change.
			if (dialog.ShowDialog(ContextHandler.Instance.ActiveContext.Form) == DialogResult.OK)
			{
				Layer lyr = dialog.SelectedLayer;
				dialog.Dispose();
				return lyr;
			}
			dialog.Dispose();
			return value;
		}
	}
	#endregion

	#region BackgroundEditor
	/// <summary>
	/// Summary description for BackgroundEditor.
	/// </summary>
	public sealed class BackgroundEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
				return UITypeEditorEditStyle.Modal;

			return base.GetEditStyle(context);	
		}

		public override object EditValue(ITypeDescriptorContext context,
			IServiceProvider provider, object value)
		{
			MediaPath mediaPath = null;
			string mediaFolder = string.Empty;

			Presentation p = ContextHandler.Instance.ActiveContext.Presentation;

			// Only the first media path named "HDMedia" is used; if none exists, mediaFolder stays
			// empty and mediaPath stays null.
			foreach (MediaPath m in p.MediaPaths)
			{
				if (m.Name.Equals("HDMedia"))
				{
					mediaPath = m;
					mediaFolder = System.IO.Path.Combine(p.AppPath, m.Path);
					// Ensures a trailing separator so it can be compared with the chosen folder,
					// which also gets one.
					if (mediaFolder.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
						break;
					mediaFolder += System.IO.Path.DirectorySeparatorChar;
					break;
				}
			}

			OpenFileDialog dialog = new OpenFileDialog();
			if (dialog.ShowDialog(ContextHandler.Instance.ActiveContext.Form) == DialogResult.OK)
			{
				//This folder is the staging area for all content
				string folder = System.IO.Path.GetDirectoryName(dialog.FileName);
				if (!folder.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
					folder += System.IO.Path.DirectorySeparatorChar;

				string fileName = System.IO.Path.GetFileName(dialog.FileName);
				//This path is the folder where all ValbetroProject background images reside
				string path = System.IO.Path.Combine(mediaFolder, fileName);

				FileInfo fi = null;
				//Compare if the path and folder are the same 
				if (string.Compare(folder, mediaFolder, true, new System.Globalization.CultureInfo("en-US", false)) != 0)
				{
					//Copy file to folder and overwrite if the file exists.
					System.IO.File.Copy(dialog.FileName, path, true);

					fi = new FileInfo(path);
				}
				else
					fi = new FileInfo(dialog.FileName);
				
				dialog.Dispose();

				// The new background is built for the currently selected slide, not taken from the
				// grid context.
				Slide s = ContextHandler.Instance.ActiveContext.Selection.Slide;
				return Asset.CreateBackgroundAsset(s, fi, mediaPath);
			}
			dialog.Dispose();
			return value;
		}
	}
	#endregion
}
