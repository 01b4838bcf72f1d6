using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;

using Valbetro.Model;

using imgUtil = Util.Graphics.CreateImageHatch;

namespace Valbetro.Controls {
	/// <summary>
	/// Displays a placeholder image for a presentation asset.
	/// </summary>
	public sealed class PowerPointAssetDisplayAdapter : AssetDisplayAdapter {
		#region members

		/// <summary>
		/// Static, so one flag is shared by every instance of this adapter. It is passed by
		/// reference, so CreateImageHatch.DoPaint can change it between paints.
		/// </summary>
		static bool NoWarning = false;
		#endregion members

		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="asset"></param>
		internal PowerPointAssetDisplayAdapter(Asset asset) : base(asset) {

		}

		/// <summary>
		/// Override of the paint method in the base class
		/// This is the method the controls screen container calls to get the asset to paint itself
		/// </summary>
		/// <param name="g"></param>
		internal sealed override void DoPaint(Graphics g) {
			// The placeholder is looked up by this exact manifest resource name in the executing
			// assembly, so renaming the resource or namespace breaks it.
			imgUtil.DoPaint(g,Asset.Bounds,@"Valbetro.Controls.Graphics.ppt.jpg",Assembly.GetExecutingAssembly(), ref NoWarning, false, false);
		}
		
	}
}
