using System;

namespace Valbetro.Synchronization
{
	/// <summary>
	/// This information is used to specify the location and credentials for a
	/// remote repository.  The application should pass this information into
	/// client application.
	/// </summary>
	[Serializable]
	public sealed class RepositoryInfo
	{
		/// <summary>
		/// Server and local root must be non-blank; the username and password may be null.
		/// </summary>
		public RepositoryInfo(string server, string username, string password, string localroot)
		{
			if(server==null || localroot==null || server.Trim().Length<1 || localroot.Trim().Length<1) 
			{
				throw new ArgumentException("Server and LocalRoot must have values.");
			}

			Server    = server;
			Username  = username;
			Password  = password;
			LocalRoot = localroot;
			// The same application GUID is attached to every repository description.
			GUID	  = Util.Licensing.PersistentGuid.GetApplicationGuid("Valbetro Presentations");

		}

		public readonly string Username     = "Default User";
		public readonly string Password     = "Default Password";
		public readonly string Server       = string.Empty;
		public readonly string LocalRoot    = string.Empty;
		public readonly string GUID			= string.Empty;
	}
}
