/*
 * Builds table-of-contents entries for each tree child of the current slide from a dialog's
 * settings and returns them for insertion. Each entry is a text asset naming the child, with a
 * left-click action that goes to that slide. When a bullet image is chosen, the text is grouped
 * with it. Entries stack downward from the origin, each one pixel below the last.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Valbetro.Model;
using Util.Command;
using Util.Windows.Forms;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// A command inserts table of content entries for every
	/// child slide of the current slide.
	/// </summary>
	public sealed class TocWizardCommand : InsertAssetCommandBase
	{
		protected override InsertAssetResult GetAssetsToInsert()
		{
			TocWizardDialog dlg = new TocWizardDialog();
			DialogResult dr = dlg.ShowDialog( TargetContext.Form );
			if( dr != DialogResult.OK )
			{
				return new InsertAssetResult( CommandResult.Cancelled );
			}

			MediaPath mediaPath = DefaultMediaPath;
			Point assetLocation = new Point(0,0);
			AssetCollection newAssets = new AssetCollection();

			foreach( Model.Slide s in TargetSlide.TreeChildren )
			{
				Asset bullet = null;
				if( dlg.SelectedBulletImage != null )
				{
					bullet = Asset.CreateImageNormalAsset( TargetSlide, dlg.SelectedBulletImage, new Point(0,0), mediaPath, new Layer[] { TargetLayer } );
				}
				// A new Graphics from the form measures the text and is disposed even if creating
				// the asset fails.
				Graphics g = ContextHandler.Instance.ActiveContext.Form.CreateGraphics();
				Asset s_name;
				try
				{
					s_name = Asset.CreateTextAsset( TargetSlide, s.Name, new Layer[] { TargetLayer }, g );
				}
				finally
				{
					if( g != null )
						g.Dispose();
				}
				s_name.Font = (Font)dlg.SelectedFont.Clone();
				// Transparent is replaced by fuchsia, for back and fore colors alike.
				if( dlg.TocBackColor == Color.Transparent )
				{
					s_name.BackColor = Color.Fuchsia;
				}
				else
				{
					s_name.BackColor = dlg.TocBackColor;
				}
				if( dlg.TocFontColor == Color.Transparent )
				{
					s_name.ForeColor = Color.Fuchsia;
				}
				else
				{
					s_name.ForeColor = dlg.TocFontColor;
				}
				s_name.OnLeftClick = "GotoPage(" + s.Name + ")";

				if( bullet != null )
				{
					bullet.OnLeftClick = "GotoPage(" + s.Name + ")";
					if( dlg.BulletHighlightFile != null )
						bullet.HighlightFileName = dlg.BulletHighlightFile.Name;
					bullet.HighlightForeColor = dlg.BulletHighlightColor;
					// This centres the bullet against the font height; e.g. a font 20 high and a
					// bullet 8 high give an offset of 10 - 4 = 6.
					bullet.Move(new Point(assetLocation.X, Convert.ToInt32(assetLocation.Y + (dlg.SelectedFont.Height/2 - bullet.Bounds.Height/2)) ) );
					// The text starts half a bullet width past the bullet; e.g. a bullet spanning
					// 0 to 16 puts the text at x 24.
					s_name.Move(new Point(bullet.Bounds.Right + bullet.Bounds.Width/2, assetLocation.Y ) );

					AssetCollection groupItems = new AssetCollection();
					groupItems.Add( bullet );
					groupItems.Add( s_name );
					Asset group = Asset.CreateGroupAsset( TargetSlide, groupItems );

					newAssets.Add( group );

					assetLocation = new Point(group.Bounds.Location.X, (assetLocation.Y + group.Bounds.Height + 1) );
				}
				else
				{
					newAssets.Add( s_name );
					s_name.Move(new Point(assetLocation.X, assetLocation.Y ) );

					assetLocation = new Point(s_name.Bounds.Location.X, (assetLocation.Y + s_name.Bounds.Height + 1) );
				}

			}

			dlg.Dispose();

			return new InsertAssetResult( newAssets );
		}
	}
}
