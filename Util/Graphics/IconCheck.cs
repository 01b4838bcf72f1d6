/*
 * Loads an Icon from a named manifest resource of an assembly, and returns null when the name is
 * null or empty, access is denied, or no resource has that name. The first problem is reported in
 * a message box unless NoWarning is true.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.IO;
using System.Windows.Forms;

namespace Util.Graphics {
	/// <summary>
	/// Summary description for IconCheck.
	/// </summary>
	public sealed class IconCheck {
		
		public IconCheck() {
		}
		
		/// <param name="iconName"></param>
		/// <param name="assembly"></param>
		/// <param name="NoWarning"></param>
		/// <returns></returns>
		public Icon IconName(string iconName, Assembly assembly, bool NoWarning) {
			Stream stream = null;
			bool fNoAssembly = false;

			try {
				stream = assembly.GetManifestResourceStream(iconName);
			}
			catch(ArgumentNullException) {
				if (!NoWarning) {
					NoWarning = true;
					MessageBox.Show("Icon Name is null", "IconCheck:01");
				}
				fNoAssembly = true;
			}
			catch(ArgumentException) {
				if (!NoWarning) {
					NoWarning = true;
					MessageBox.Show("Icon Name is empty", "IconCheck:02");
				}
				fNoAssembly = true;
			}
			catch(System.Security.SecurityException) {
				if (!NoWarning) {
					NoWarning = true;
					MessageBox.Show("User does not have permission to access:\n" + iconName, "IconCheck:03");
				}
				fNoAssembly = true;
			}
			
			// fNoAssembly marks a failure that a catch clause has already reported, so the "Unable
			// to create" box appears only for a name that matches no resource. NoWarning is passed
			// by value, so setting it here affects only this call; CreateIconHatch sets its own
			// flag when null comes back.
			if (stream == null || fNoAssembly) {
				if (!NoWarning) {
					if (!fNoAssembly) {
						NoWarning = true;
						MessageBox.Show("Unable to create Icon from '" + iconName + "'.\nThis will not affect the slide.", "IconCheck:04");
					}
				}
				return null;
			}

			return new Icon(stream);
		}
}
}
