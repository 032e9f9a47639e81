/*
 * Patcher entry point: passes the command-line arguments, joined by single spaces, to the splash
 * form and runs its message loop only if constructing that form did not already dispose it.
 */
namespace patcher
{
	using System;
	using System.Windows.Forms;

	internal static class Program
	{
		[STAThread]
		private static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			wSplashScreen form = new wSplashScreen(string.Join(" ", args));
			if (!form.IsDisposed)
			{
				Application.Run(form);
			}
		}
	}
}
