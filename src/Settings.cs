/*
 * Plain settings fields that PasswordForm decrypts and copies into cubby.
 */
using System;

namespace usb_cubby
{
	[Serializable]
	public class Settings
	{
		public bool Monitoring;
		public int NumberWrongOfAttempts;
		public int TimeOut;
		public int Port;
		public string Protocol;
		public string Server;
	}
}
