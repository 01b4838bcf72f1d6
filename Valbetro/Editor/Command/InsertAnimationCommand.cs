/*
 * Inserts an animation asset from a file the user picks, offering the .gif filter first and then
 * all files. The asset is placed at the slide's top-left corner, (0,0), on the target layer and
 * uses the default media path.
 */
using System.Windows.Forms;
using System.Drawing;
using System.IO;

using Util.Command;
using Valbetro.Model;

namespace Valbetro.Editor.Command
{
	public sealed class InsertAnimationCommand : InsertFileAssetCommandBase
	{
		//Constructors
		public InsertAnimationCommand()
		{
		}//end constructor

		//Methods
		protected override string [] AllowableFileTypes 
		{
			get {
				return new string [] {
					"Animation Bitmap Files (*.gif)|*.gif",
						"All files (*.*)|*.*"
				};
			}
		}//end property

		protected override int DefaultFileTypeIndex 
		{
			get { return 0; }
		}//end property
		
		protected override Asset CreateNewAssetFromFile(System.IO.FileInfo fileinfo)
		{
			return Valbetro.Model.Asset.CreateAnimationAsset(
															TargetSlide,
															fileinfo,
															new Point(0,0),
															DefaultMediaPath,
															new Layer[] {TargetLayer}
														  );
		}//end method
	}//end class
}//end namespace
