using System;
using System.Text.RegularExpressions;

namespace usb_cubby
{
	public class Utils
	{
		// Every line break (CR LF, a lone CR or a lone LF) comes out as CR LF
		public static string ReplaceSingleCRorLF(string text)
		{
			return Regex.Replace(text, "\r\n|\r|\n", "\r\n");
		}
	}
}
