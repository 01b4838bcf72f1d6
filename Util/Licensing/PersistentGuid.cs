using System;
using Microsoft.Win32;

namespace Util.Licensing
{
	/// <summary>
	/// A GUID that names this installation of an application: made the first time it is asked for
	/// and kept in the user's registry, so later runs get the same one.
	/// </summary>
	public sealed class PersistentGuid
	{
		private PersistentGuid()
		{
		}

		/// <summary>
		/// The GUID of appName for this user, without braces.
		/// </summary>
		public static string GetApplicationGuid(string appName)
		{
			lock (typeof(PersistentGuid))
			{
				using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\" + appName))
				{
					string guid = key.GetValue("GUID") as string;
					if (guid == null)
					{
						guid = Guid.NewGuid().ToString();
						key.SetValue("GUID", guid);
					}
					return guid;
				}
			}
		}
	}
}
