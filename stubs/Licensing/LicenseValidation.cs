// Stand-in for the licence service that Valbetro.Licensing.LicenseValidation asks. The service is
// not here: the stand-in finds no licence and refuses activation, always.
using System.Windows.Forms;

namespace Valbetro.Licensing
{
	public sealed class LicenseValidation
	{
		private LicenseValidation()
		{
		}

		/// <summary>
		/// Whether this installation holds a valid licence: never, here.
		/// </summary>
		public static bool DoValidation()
		{
			return false;
		}

		/// <summary>
		/// Asks the licence service to activate this installation: it refuses.
		/// </summary>
		public static bool PromptForActivation()
		{
			MessageBox.Show("The licence service cannot be reached, so this installation cannot be activated.",
				"Activation", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return false;
		}
	}
}
