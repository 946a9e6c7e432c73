// Stand-in for the Compact Framework's Microsoft.WindowsCE.Forms assembly, which exists only on
// Windows CE: just the members this program calls, LogFont with the fields of a Win32 LOGFONT.
// ScreenOrientation is the desktop's own enum.

namespace Microsoft.WindowsCE.Forms
{
	public enum LogFontCharSet : byte { Default = 1 }

	public enum LogFontPrecision : byte { Default = 0 }

	public enum LogFontClipPrecision : byte { Default = 0 }

	public enum LogFontQuality : byte { Default = 0, ClearType = 5 }

	public class LogFont
	{
		public int Height;
		public int Width;
		public int Escapement;
		public int Orientation;
		public int Weight;
		public byte Italic;
		public byte Underline;
		public byte StrikeOut;
		public LogFontCharSet CharSet;
		public LogFontPrecision OutPrecision;
		public LogFontClipPrecision ClipPrecision;
		public LogFontQuality Quality;
		public byte PitchAndFamily;
		public string FaceName;
	}

	public static class SystemSettings
	{
		public static System.Windows.Forms.ScreenOrientation ScreenOrientation
		{
			get { return System.Windows.Forms.SystemInformation.ScreenOrientation; }
		}
	}
}
