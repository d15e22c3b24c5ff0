/*
 * Plain public fields of one contact, read and written by AddEditAddress.
 */
using System;

namespace usb_cubby
{
	[Serializable]
	public class PhoneEmailAddress
	{
		public string Name;
		public string Phone;
		public string Cell;
		public string Email;
		public string Address;
		public string Comment;
	}
}
