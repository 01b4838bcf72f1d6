/*
 * Starts a private apache2 WebDAV server for a test and shuts it down on Dispose. The constructor
 * makes a fresh temporary folder and picks a port. It writes a password file and an httpd.conf
 * that points every path into that folder, starts apache2 with that configuration and polls the
 * port until it answers. Dispose stops apache2 through the same configuration, waits for its pid
 * file to go and deletes the whole folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace Valbetro.Tests
{
	/// <summary>
	/// A WebDAV server for the tests: Debian's apache2 with mod_dav_fs on 127.0.0.1 and a free port,
	/// with basic authentication for User and Password, running from a temporary folder that holds
	/// its configuration, logs, lock database and DocumentRoot (Root, served at Url).
	/// </summary>
	public sealed class DavServer : IDisposable
	{
		public const string User = "valbetro";
		public const string Password = "secret";
		private const string Apache = "/usr/sbin/apache2";
		private const string Modules = "/usr/lib/apache2/modules/";

		public readonly string Root;
		public readonly string Url;
		private readonly string _dir;
		private readonly string _conf;

		public DavServer()
		{
			_dir = Path.Combine(Path.GetTempPath(), "valbetro-dav-" + Guid.NewGuid().ToString("N"));
			Root = Path.Combine(_dir, "root");
			Directory.CreateDirectory(Root);
			// Binding port 0 lets the system pick a free port; the listener is stopped at once so
			// that apache2 can bind the same number.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Url = "http://127.0.0.1:" + port + "/";

			string hash = Convert.ToBase64String(SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(Password)));
			// Apache's password file accepts {SHA} followed by the base64 SHA-1 of the password,
			// so the file can be written directly.
			File.WriteAllText(Path.Combine(_dir, "users"), User + ":{SHA}" + hash + "\n");
			// Apache refuses to serve as root: then its workers run as www-data, who must own the folder.
			bool root = Environment.UserName == "root";
			_conf = Path.Combine(_dir, "httpd.conf");
			File.WriteAllText(_conf, string.Join("\n",
				"ServerRoot " + _dir,
				"ServerName 127.0.0.1",
				"Listen 127.0.0.1:" + port,
				"PidFile " + _dir + "/httpd.pid",
				"DefaultRuntimeDir " + _dir,
				"ErrorLog " + _dir + "/error.log",
				root ? "User www-data\nGroup www-data" : "",
				_module("mpm_prefork"), _module("authn_core"), _module("authn_file"), _module("authz_core"),
				_module("authz_user"), _module("auth_basic"), _module("dav"), _module("dav_fs"),
				"DocumentRoot " + Root,
				"DavLockDB " + _dir + "/davlock",
				"<Directory " + Root + ">",
				"Dav On",
				"AuthType Basic",
				"AuthName Valbetro",
				"AuthUserFile " + _dir + "/users",
				"Require valid-user",
				"</Directory>",
				""));
			if (root)
				_run("chown", "-R www-data:www-data " + _dir);
			_run(Apache, "-f " + _conf + " -k start");
			// Polls every 100 ms; after 100 failed tries, about ten seconds, it gives up and puts
			// apache2's error log in the exception.
			for (int i = 0; !_answers(port); i++)
			{
				if (i == 100)
					throw new InvalidOperationException("apache2 did not start: " + File.ReadAllText(Path.Combine(_dir, "error.log")));
				Thread.Sleep(100);
			}
		}

		public void Dispose()
		{
			_run(Apache, "-f " + _conf + " -k stop");
			// Stop can return before apache2 has exited; waiting up to ten seconds for its pid
			// file to go keeps the folder from being deleted while apache2 still uses it.
			for (int i = 0; i < 100 && File.Exists(Path.Combine(_dir, "httpd.pid")); i++)
				Thread.Sleep(100);
			Directory.Delete(_dir, true);
		}

		private static string _module(string name)
		{
			return "LoadModule " + name + "_module " + Modules + "mod_" + name + ".so";
		}

		private static bool _answers(int port)
		{
			try
			{
				// A connection that opens means apache2 is listening; a refused one throws
				// SocketException.
				new TcpClient("127.0.0.1", port).Close();
				return true;
			}
			catch (SocketException)
			{
				return false;
			}
		}

		private static void _run(string program, string arguments)
		{
			ProcessStartInfo start = new ProcessStartInfo(program, arguments);
			// Without the shell the program is started directly, and its exit code can be read
			// after WaitForExit.
			start.UseShellExecute = false;
			using (Process process = Process.Start(start))
			{
				process.WaitForExit();
				if (process.ExitCode != 0)
					throw new InvalidOperationException(program + " " + arguments + " exited with " + process.ExitCode);
			}
		}
	}
}
