/*
 * Inserts a check box asset from a file the user picks, with the .gif filter offered first and an
 * all-files filter second. The asset goes onto the target layer and uses the default media path.
 */
using System.Windows.Forms;
using System.IO;

using Util.Command;
using Valbetro.Model;

namespace Valbetro.Editor.Command
{
	public sealed class InsertCheckBoxCommand : InsertFileAssetCommandBase
	{
		//Constructors
		public InsertCheckBoxCommand()
		{
		}//end constructor

		//Methods
		protected override string [] AllowableFileTypes 
		{
			get {
				return new string [] {
					"Bitmap Files (*.gif)|*.gif",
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
			return Asset.CreateCheckBoxAsset(
												this.TargetSlide, 
												fileinfo, 
												this.DefaultMediaPath,
												new Layer[] {this.TargetLayer}
										    );
		}//end method
	}//end class
}//end namespace
