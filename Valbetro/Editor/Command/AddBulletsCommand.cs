/*
 * Builds a bulleted list as assets for insertion. A wizard dialog supplies text lines, a bullet
 * image and a font, and each line becomes a group of one image bullet and one text asset. Rows are
 * stacked downward from the slide origin. The groups are handed back to InsertAssetCommandBase,
 * which adds them to the slide. A dialog closed without OK yields Cancelled, and nothing is built.
 */
using System;
using System.Drawing;
using Util.Command;
using Valbetro.Model;

namespace Valbetro.Editor.Command
{
	/// <summary>
	/// Summary description for AddBulletsCommand.
	/// </summary>
    /// 
    public sealed class AddBulletsCommand : InsertAssetCommandBase
    {
        #region " InsertBulletsCommand Overides "
        protected override InsertAssetResult GetAssetsToInsert()
        {
            BulletWizardDialog bWizDlg = new  BulletWizardDialog();     
            if (bWizDlg.ShowDialog(this.TargetContext.Form) != System.Windows.Forms.DialogResult.OK)
            {
                bWizDlg.Dispose();
                return new InsertAssetResult(CommandResult.Cancelled);
            }

            Point nextAssetLocation = new Point(0, 0);
            AssetCollection retVal = new AssetCollection();
            Asset txtAsset, bulletAsset;

            foreach(string bulletTxt in bWizDlg.TextLines)
            {
                // create bullet and align it with test item we're going to create
                bulletAsset = Asset.CreateImageNormalAsset(
                    this.TargetSlide, 
                    bWizDlg.SelectedBulletImage, 
                    new Point(0, 0), this.DefaultMediaPath, 
                    new Layer[] { this.TargetLayer });
                // The Graphics is needed only while CreateTextAsset runs, and it is disposed right
                // after.
                using (Graphics gfx = ContextHandler.Instance.ActiveContext.Form.CreateGraphics())
                {
                    txtAsset = Asset.CreateTextAsset(
                        this.TargetSlide, bulletTxt, 
                        new Layer[] { this.TargetLayer }, gfx);
                }
                
                // A clone, so each text asset holds its own Font rather than the dialog's
                // instance.
                txtAsset.Font = (Font)bWizDlg.SelectedFont.Clone();
                    
                // Centres the bullet on the text row using integer division. A font height of 20
                // and a bullet height of 10 give a Y of row + 10 - 5 = row + 5.
                bulletAsset.Move(
                    new Point(
                    nextAssetLocation.X, 
                    Convert.ToInt32(nextAssetLocation.Y + ((bWizDlg.SelectedFont.Height / 2) - (bulletAsset.Bounds.Height / 2)))));

                // The gap equals half the bullet width: a bullet at X 0 that is 16 wide puts the
                // text at 16 + 8 = 24.
                txtAsset.Move(new Point(bulletAsset.Bounds.Right + bulletAsset.Bounds.Width / 2, nextAssetLocation.Y));

                AssetCollection aColl = new AssetCollection();
                aColl.Add(bulletAsset);
                aColl.Add(txtAsset);
                Asset grpAsset = Asset.CreateGroupAsset(this.TargetSlide, aColl);
                retVal.Add(grpAsset);
                // The next row starts one pixel below this group: a group 22 high at Y 0 puts the
                // next row at Y 23.
                nextAssetLocation = new Point(grpAsset.Bounds.Location.X, nextAssetLocation.Y + grpAsset.Bounds.Height + 1);
            }
            
            bWizDlg.Dispose();
            return new InsertAssetResult(retVal);
        }
        #endregion
    }
}
