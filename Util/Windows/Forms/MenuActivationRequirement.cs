/*
 * Values start at 1, so the default value 0 matches no member.
 */
namespace Util.Windows.Forms
{
	public enum MenuActivationRequirement
	{		
		None = 1,
		ActiveDocument,		
		SelectedAsset,
		SingleSelectedAsset,
		MultipleSelectedAssets, 
		SelectedGroup,
		SingleSelectedTextAsset,
	}
}
