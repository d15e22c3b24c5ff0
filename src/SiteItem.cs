/*
 * One website's fields, loaded and saved by AddEditWebSite.
 */
using System;

namespace usb_cubby
{
	[Serializable]
	public class SiteItem
	{
		public string Site;
		public string UserName;
		public string Password;
	}
}
