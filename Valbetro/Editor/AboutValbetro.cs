using System.Windows.Forms;

namespace Valbetro.Editor
{
	/// <summary>
	/// The Help > About box: the program's name and version.
	/// </summary>
	public sealed class AboutValbetro : System.Windows.Forms.Form
	{
		public AboutValbetro()
		{
			DialogLayout.Apply(this, "About Valbetro Editor", 320, 110, false);
			DialogLayout.AddLabel(this, "Valbetro Editor\nVersion " + Application.ProductVersion, 12, 12, 296, 56);
		}
	}
}
