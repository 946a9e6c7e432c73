/*
 * Maps the first three bytes of a record to a text entry by binary search over an embedded
 * resource of fixed 52-byte lines. Each line starts with a six-character hex key, and its text
 * begins at offset 6. The search needs the lines sorted by key; when nothing matches, Lookup
 * returns the target number in decimal.
 */
namespace Mivavan
{
	using System;
    using System.IO;
	using System.Reflection;
	using System.Windows.Forms;

	internal class ManID
	{
		private ManID()
		{
		}

		public static string Lookup(byte[] rec)
		{
			string ret_str = "";

			byte[] data = new byte[50];

			uint targ = GetTarget(rec);
			uint key;

			Stream myS= Assembly.GetExecutingAssembly().GetManifestResourceStream("Mivavan.oui.manid");

			bool found = false;
			long lo = 1;
			// lo and hi count lines from 1, so line mid starts at byte (mid - 1) * 52.
			long hi = myS.Length / 52; //50 plus 2 for CRLF 

			do
			{
				long mid = (lo + hi) / 2;

				myS.Seek((mid-1)*52, System.IO.SeekOrigin.Begin);
				myS.Read(data, 0, 50);

				key = GetKey(data);

				if(targ < key)
				{
					hi = mid - 1;
				}
				else if(targ > key)
				{
					lo = mid + 1;
				}
				else
				{
					found = true;
					ret_str = GetData(data);
				}
			}
			while(!found && hi >= lo);
			myS.Close();

			if(!found)
			{
				ret_str = targ.ToString();
			}

			return ret_str;
		}

		private static string GetData(byte[] b)
		{
			System.Text.ASCIIEncoding ae = new System.Text.ASCIIEncoding();
			return ae.GetString(b, 6, 42);
		}
		private static uint GetTarget(byte[] b)
		{
			byte[] rev = new byte[4];
			// On a little-endian machine the bytes 00 1A 2B give 0x001A2B, the value each key is
			// compared with.
			rev[0] = b[2];
			rev[1] = b[1];
			rev[2] = b[0];
			rev[3] = 0;
			return BitConverter.ToUInt32(rev, 0);
		}
		private static uint GetKey(byte[] b)
		{
			System.Text.ASCIIEncoding ae = new System.Text.ASCIIEncoding();
			string str = ae.GetString(b, 0, 6);
			uint key = 0;
			try
			{
				key = uint.Parse(str, System.Globalization.NumberStyles.HexNumber);
			}
			catch(FormatException fe)
			{
				// A bad key leaves key at 0, and the search carries on with that value.
				MessageBox.Show(fe.ToString());
			}
			return key;
		}
	}


}
