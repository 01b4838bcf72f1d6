/*
 * Read-only carrier for a repository login name and password, plus the current Windows user name.
 */
using System;

namespace Valbetro.Synchronization
{
	public sealed class Credentials
	{
		public Credentials(string accessusername, string password)
		{
			this.accessusername = accessusername;
			this.password = password;
		}
		public string AccessUsername 
		{ 
			get { return accessusername; } 
		}
		public string Password 
		{ 
			get { return password; } 
		}
		public string WindowsUsername 
		{ 
			get { return windowsusername; } 
		}

		string accessusername;
		string password;
		/// <summary>
		/// Initializers run before the constructor body, so this captures Environment.UserName when
		/// the object is constructed.
		/// </summary>
		string windowsusername = System.Environment.UserName;
	}
}
