using System;
using System.Windows.Forms;

namespace usb_cubby
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			cubby mainForm = new cubby();
			// No key when the password dialog was cancelled: then there is no window to run
			if ( cubby.key != null )
				Application.Run(mainForm);
		}
	}
}
