/*
 *	SSTP.cs
 *	Stand-in for SSTPLib's SSTPMessage and DSSTPSender, and for WM_COPYDATA to another
 *	program's window, which Mono lacks: SendWMCopyData appends the request to the file
 *	<HWnd>.txt (the target's handle) in the FINE folder (see Fine.cs).
 *	A line break (CR LF, CR or LF) inside a header's value is written as the two characters
 *	\n, the line break of SakuraScript, so that it does not end the header.
 */

using System;
using System.IO;
using System.Text;

namespace SSTPLib
{
	public enum SSTPMethod { SEND }
	public enum SSTPNotifyOption { None }
	public enum SSTPCharset { DEFAULT }

	public class SSTPMessage
	{
		public SSTPMethod Method;
		public int HWnd;
		public SSTPNotifyOption NotifyOption;
		public string[] References;
		public string Sender;
		public string Event;
		public SSTPCharset CharSet;

		/// <summary>
		/// The request line, then Sender, Event, Reference0…, HWnd and Charset, and an empty line.
		/// NotifyOption None adds no header; DEFAULT is Shift_JIS.
		/// </summary>
		public string GetRequest()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(Method + " SSTP/1.4\r\n");
			AppendHeader(sb, "Sender", Sender);
			AppendHeader(sb, "Event", Event);
			if( References != null)
				for( int i = 0; i < References.Length; i++)
					AppendHeader(sb, "Reference" + i, References[i]);
			AppendHeader(sb, "HWnd", HWnd.ToString());
			AppendHeader(sb, "Charset", "Shift_JIS");
			sb.Append("\r\n");
			return sb.ToString();
		}

		static void AppendHeader(StringBuilder sb, string name, string value)
		{
			if( value == null)
				value = "";
			value = value.Replace("\r\n", "\\n").Replace("\r", "\\n").Replace("\n", "\\n");
			sb.Append(name + ": " + value + "\r\n");
		}
	}

	public class DSSTPSender
	{
		/// <summary>
		/// Appends the request, encoded in the charset that it names, to <hwnd>.txt in the FINE folder.
		/// </summary>
		public static void SendWMCopyData(IntPtr hwnd, IntPtr sender, string request, int timeout)
		{
			string charset = "Shift_JIS";
			foreach( string line in request.Split(new string[]{"\r\n"}, StringSplitOptions.None))
				if( line.StartsWith("Charset: "))
					charset = line.Substring("Charset: ".Length);
			Directory.CreateDirectory(FineFMO.Folder);
			byte[] data = Encoding.GetEncoding(charset).GetBytes(request);
			using( FileStream fs = new FileStream(Path.Combine(FineFMO.Folder, hwnd.ToInt64() + ".txt"), FileMode.Append))
				fs.Write(data, 0, data.Length);
		}
	}
}
