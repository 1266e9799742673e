/*
 * Starts the Windows Forms message loop on MainForm, with visual styles enabled first.
 */
namespace IP9258
{
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// アプリケーションの開始点です。
	/// </summary>
	public class Program
	{
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run( new MainForm() );
		}
	}
}
