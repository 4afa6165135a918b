// Stand-in for the self-updater (Self-Updater.exe), which can't be had here: the real one
// unzips the new release with Ionic.Zip.dll; this one only says that it started, on the
// console and in one line of Self-Updater.log in its working folder.
using System;
using System.IO;

class SelfUpdater
{
	static void Main()
	{
		Console.WriteLine("Self-Updater started");
		File.AppendAllText("Self-Updater.log", "Self-Updater started\n");
	}
}
