/*
 * Drives the Player's menu items against UpdateSite, reached as the default HTTP proxy, and checks
 * the message box texts and the downloaded files. Serve fills the served folder first; Click then
 * starts the server on a free port, switches to a fresh working folder and clicks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using NoteTube;
using Xunit;

// Clicks the Player's menu items, with the update site's stand-in as the proxy, in a fresh working folder.
public class PlayerTest
{
	/// <summary>
	/// Indexes into the menu strip, in the order Player adds its items.
	/// </summary>
	const int CheckForUpdates = 0, Update = 1;
	/// <summary>
	/// Folder that UpdateSite serves; xUnit makes a new instance per test, so each test gets its
	/// own.
	/// </summary>
	string site = Fresh();

	static string Fresh()
	{
		string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		Directory.CreateDirectory(folder);
		return folder;
	}

	void Serve(string file, byte[] data)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(site, file)));
		File.WriteAllBytes(Path.Combine(site, file), data);
	}

	// Clicks a menu item and returns the texts of the message boxes that it showed, closing each.
	List<string> Click(int item, bool siteUp)
	{
		// Port 0 makes the system pick a free port; the listener is stopped so UpdateSite can bind
		// it, or, with the site down, so nothing answers there.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		string port = ((IPEndPoint)free.LocalEndpoint).Port.ToString();
		free.Stop();
		if (siteUp) {
			Thread server = new Thread(() => UpdateSite.Main(new[] { port, site }));
			server.IsBackground = true;
			server.Start();
			// Gives the server thread time to start listening before the first request.
			Thread.Sleep(300);
		}
		WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
		Environment.CurrentDirectory = Fresh();
		List<string> texts = new List<string>();
		System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
		timer.Interval = 100;
		timer.Tick += delegate {
			// Copied first because closing a form changes OpenForms during the loop; forms with a
			// msgbox_text field are taken as message boxes.
			foreach (Form form in new ArrayList(Application.OpenForms)) {
				FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
				if (text != null) {
					texts.Add((string)text.GetValue(form));
					form.Close();
				}
			}
		};
		timer.Start();
		using (Player player = new Player())
			player.MainMenuStrip.Items[item].PerformClick();
		timer.Stop();
		return texts;
	}

	[Fact]
	public void CheckForUpdatesTellsWhatItFound()
	{
		Serve("releases/version", Encoding.ASCII.GetBytes("99.0.0.0"));
		Assert.Equal(new[] { "New version is avaible! http://media-player.example/" }, Click(CheckForUpdates, true));

		Serve("releases/version", Encoding.ASCII.GetBytes(typeof(Player).Assembly.GetName().Version.ToString()));
		Assert.Empty(Click(CheckForUpdates, true));

		List<string> texts = Click(CheckForUpdates, false);
		Assert.NotEmpty(texts);
		Assert.All(texts, text => Assert.Equal("Unable to connect the network!", text));
	}

	[Fact]
	public void UpdateDownloadsAndStartsTheSelfUpdater()
	{
		byte[] updater = File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Self-Updater_exe"));
		byte[] zip = Encoding.ASCII.GetBytes("zip library");
		Serve("releases/autoupdate/Self-Updater_exe", updater);
		Serve("releases/autoupdate/Ionic.Zip.dll", zip);
		Assert.Empty(Click(Update, true));
		Assert.Equal(updater, File.ReadAllBytes("Self-Updater.exe"));
		Assert.Equal(zip, File.ReadAllBytes("Ionic.Zip.dll"));
		// Polls up to 100 times at 100 ms, about 10 seconds, for the log that the started updater
		// writes.
		for (int i = 0; i < 100 && !File.Exists("Self-Updater.log"); i++)
			Thread.Sleep(100);
		Assert.Equal("Self-Updater started\n", File.ReadAllText("Self-Updater.log"));

		// the site can't be reached: nothing to start, and the user is told
		Assert.Equal(new[] { "Unable to connect the network!" }, Click(Update, false));
	}
}
