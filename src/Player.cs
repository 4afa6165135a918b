/*
 * Builds the main window: a form titled NoteTube whose menu strip has two items, each creating a
 * new AutoUpdate when clicked.
 */
using System.Windows.Forms;

namespace NoteTube
{
	/// <summary>
	/// The main window
	/// </summary>
	class Player : Form
	{
		public Player()
		{
			Text = "NoteTube";
			MainMenuStrip = new MenuStrip();
			MainMenuStrip.Items.Add("Check for updates", null, delegate { new AutoUpdate().CheckUpdate(this); });
			MainMenuStrip.Items.Add("Update", null, delegate { new AutoUpdate().Update(); });
			Controls.Add(MainMenuStrip);
		}
	}
}
