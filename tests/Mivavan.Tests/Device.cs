using System.Collections.Generic;

namespace Mivavan.Tests
{
	/// <summary>
	/// Builds records as the hardware frames them (escaped, with the XOR checksum as the last data
	/// byte) and reads back what the program sent.
	/// </summary>
	static class Device
	{
		public static byte[] Frame(byte id, params byte[] data)
		{
			List<byte> f = new List<byte> { 0x11, 0x12, id };
			byte cs = id;
			foreach (byte b in data)
			{
				cs ^= b;
				Escape(f, b);
			}
			Escape(f, cs);
			f.Add(0x11);
			f.Add(0x13);
			return f.ToArray();
		}

		static void Escape(List<byte> f, byte b)
		{
			f.Add(b);
			if (b == 0x11) f.Add(0x14);
		}

		/// <summary>Data of a record as BAG gets it: the data bytes and the checksum.</summary>
		public static byte[] Record(byte id, params byte[] data)
		{
			byte[] r = new byte[data.Length + 1];
			byte cs = id;
			for (int i = 0; i < data.Length; i++)
			{
				r[i] = data[i];
				cs ^= data[i];
			}
			r[data.Length] = cs;
			return r;
		}

		public static byte[] Out()
		{
			byte[] o = new byte[Parser.RecordOutLength];
			System.Array.Copy(Parser.RecordOut, o, o.Length);
			return o;
		}
	}
}
