/*
 * Seven menu activation conditions numbered 1 to 7; these aren't distinct bits, so combining them
 * overlaps.
 */
namespace Veldetix.Util.Windows.Forms {
	using System.Windows.Forms;

	public enum MenuActivationRequirement {None=0x1, ActiveDocument=0x2, SelectedAsset=0x3, SingleSelectedAsset=0x4, MultipleSelectedAssets=0x5, SelectedGroup=0x6, SingleSelectedTextAsset=0x7};

}
