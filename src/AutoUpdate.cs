/*
 * Checks a remote version file against the running assembly's version and, on request, downloads
 * an updater executable and a zip library, then launches the updater. CheckUpdate saves the remote
 * text to a local file named "version" and compares it to strVersion. Update runs the two
 * downloads one after the other on delegate threads and starts the updater only if both succeeded.
 */
using System;
using System.IO;
using System.Net;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using System.Threading;
using Microsoft.Win32;

using System.Security.Principal;
namespace NoteTube
{

	class AutoUpdate
	{
		/// <summary>
		/// The calling (old) version
		/// </summary>
		public string strVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
		
		public void CheckUpdate(Player owner)
		{	
			//new version
			WebClient myWebClient = new WebClient();
			try {
				// The relative path saves the file in the current working directory, which may
				// differ from the executable's folder.
				myWebClient.DownloadFile("http://media-player.example/releases/version","version");
			}
			catch (System.Exception) {
				MessageBox.Show("Unable to connect the network!");
				return;
			}
			
			try {
				StreamReader file = new StreamReader("version");
			 
				string latestVersion = file.ReadToEnd();
				file.Close();
				
				if (strVersion != latestVersion) {
					MessageBox.Show("New version is avaible! http://media-player.example/");
				}
			}
			catch (System.Exception) {
				MessageBox.Show("Unable to connect the network!");
			}
		}

		public delegate string MyDelegate(string file);   
		private static string DownloadUpdater(string file)
		{

			string url = "http://media-player.example/releases/autoupdate/Self-Updater_exe";
			try {
		  WebClient wc = new WebClient();
		  wc.DownloadFile(url,file);
			}
			catch (Exception e) {
		  	Console.WriteLine(e.ToString());
		  	return null;
			}
			// Any non-null return means success, because Update checks only for null.
			return "\n";
		}

		private static string DownloadLibrary(string file)
		{

			string url = "http://media-player.example/releases/autoupdate/Ionic.Zip.dll";
			try {
		  WebClient wc = new WebClient();
		  wc.DownloadFile(url,file);
			}
			catch (Exception e) {
		  	Console.WriteLine(e.ToString());
		  	return null;
			}
			return "\n";
		}

		public delegate string DownloadHandler(string file);   
		  
		public void Update() {
			string updaterFile = "Self-Updater.exe";     
			DownloadHandler updaterDownload = new DownloadHandler(DownloadUpdater);   
			IAsyncResult updaterResult = updaterDownload.BeginInvoke(updaterFile,null ,null);   
			
			Console.WriteLine(updaterFile);
			  
			// The polling blocks the caller, so the library download starts only after this one
			// has finished.
			while(!updaterResult.IsCompleted)   
			{   
				Console.Write(".");   
				Thread.Sleep(50);   
			}    
			string updater = updaterDownload.EndInvoke(updaterResult);   

			string libraryFile = "Ionic.Zip.dll";     
			DownloadHandler libraryDownload = new DownloadHandler(DownloadLibrary);   
			IAsyncResult libraryResult = libraryDownload.BeginInvoke(libraryFile,null ,null);   
			
			Console.WriteLine(libraryFile);
			  
			while(!libraryResult.IsCompleted)   
			{   
				Console.Write(".");   
				Thread.Sleep(50);   
			}    
			string library = libraryDownload.EndInvoke(libraryResult);  
			// If either download failed, the updater is not started.
			if (updater == null || library == null) {
				MessageBox.Show("Unable to connect the network!");
				return;
			}
			  
			ProcessStartInfo startInfo = new ProcessStartInfo();   
			// The "runas" verb asks the shell to start the updater with administrator elevation.
			startInfo.Verb = "runas";

			startInfo.FileName = updaterFile;  
			Process.Start(startInfo);  
		
		}
	}
}
