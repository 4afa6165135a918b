/*
 * Runs a Player window's message loop on an STA thread until it closes.
 */
using System;
using System.Windows.Forms;

namespace NoteTube
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.Run(new Player());
		}
	}
}
