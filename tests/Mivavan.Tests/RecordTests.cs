/*
 * Builds device records with Device.Record, passes them to BAG.ProcessRecord and checks what lands
 * in BAG, Battery and the tabs. Beacon lays out a packet record (id 17) and Tune sends a frequency
 * record (id 4). Packet tests call Tune first, because a packet heard with no current channel is
 * dropped. The last tests make a Simulator without its constructor and call its private methods by
 * reflection.
 */
using System;
using System.Reflection;
using Xunit;

namespace Mivavan.Tests
{
	/// <summary>Records from the hardware through BAG.ProcessRecord into the program's state.</summary>
	public class RecordTests
	{
		public static byte[] Beacon(byte[] mac, string ssid, byte channel, short rssi)
		{
			// Offsets: RSSI*16 as a little-endian short at 2, flags at 5, frame control at 10,
			// 0xff at 12-17, the MAC at 18 and again at 24, capabilities at 36, then the SSID
			// element (id 0, length, text) and the DS element (id 3, length 1, channel). For "Lab"
			// that is 48 bytes, plus one checksum byte.
			byte[] d = new byte[45 + ssid.Length];
			BitConverter.GetBytes((short)(rssi * 16)).CopyTo(d, 2);
			d[5] = 1;                                   // flags
			d[10] = 0x80;                               // frame control: beacon
			for (int i = 12; i < 18; i++) d[i] = 0xff;
			mac.CopyTo(d, 18);
			mac.CopyTo(d, 24);
			d[36] = 0x01;                               // capabilities: ESS
			d[38] = 2;                                  // two elements: SSID and DS
			d[39] = 0;
			d[40] = (byte)ssid.Length;
			System.Text.Encoding.ASCII.GetBytes(ssid).CopyTo(d, 41);
			d[41 + ssid.Length] = 3;
			d[42 + ssid.Length] = 1;
			d[43 + ssid.Length] = channel;
			return Device.Record(17, d);
		}

		public static void Tune(ushort mhz)
		{
			// 2437 MHz becomes 12185 in four little-endian bytes; with the checksum the record is
			// 5 bytes long.
			byte[] step = BitConverter.GetBytes((uint)(mhz * 5));
			BAG.ProcessRecord(4, Device.Record(4, step), 5);
		}

		[Fact]
		public void PacketRecordReachesTheMacList()
		{
			Tune(2437);
			byte[] mac = { 0x00, 0x0B, 0x86, 0x01, 0x02, 0x03 };
			byte[] r = Beacon(mac, "Lab", 6, -60);
			// ProcessRecord returns 0 for a packet it took and -1 for one it dropped, as the next
			// test shows.
			Assert.Equal(0, BAG.ProcessRecord(17, r, (uint)r.Length));

			Assert.Equal(6, BAG.CurrentChannel);
			Assert.Equal("Lab", BAG.ThisMAC.strSSID);
			Assert.Equal(6, BAG.ThisMAC.channel);
			Assert.Equal(-60, BAG.ThisMAC.rssi);
			Assert.True(BAG.ThisMAC.Ap);
			Assert.StartsWith("Aruba", BAG.ThisMAC.strManufacturer);
			Assert.Contains(BAG.MacList, p => p.strAddress[1] == "00-0B-86-01-02-03" && p.strSSID == "Lab" && p.channel == 6);
		}

		[Fact]
		public void PacketWithoutFlagsOrChannelIsDropped()
		{
			Tune(2437);
			byte[] r = Beacon(new byte[] { 0x00, 0x40, 0x96, 9, 9, 9 }, "X", 6, -50);
			// Clearing the flags byte drops the packet. Restoring the flags but zeroing
			// CurrentChannel drops it too, so both are required.
			r[5] = 0;
			Assert.Equal(-1, BAG.ProcessRecord(17, r, (uint)r.Length));
			BAG.CurrentChannel = 0;
			r[5] = 1;
			Assert.Equal(-1, BAG.ProcessRecord(17, r, (uint)r.Length));
		}

		[Fact]
		public void GpsRecordGivesPositionTimeAndLock()
		{
			byte[] d = new byte[49];
			d[5] = 0x40;                                // latitude 2^30: 45 degrees
			d[9] = 0xC0;                                // longitude -2^30: 90 degrees west
			d[17] = 100;                                // altitude
			d[29] = 0x03; d[30] = 0xE8;                 // week 1000
			// 90061000 ms is 25 h 1 min 1 s into the week, so the clock reads 01:01:01 and the
			// extra day moves the date.
			d[31] = 0x05; d[32] = 0x5E; d[33] = 0x38; d[34] = 0xC8;   // 90061000 ms: 01:01:01
			d[39] = 9; d[40] = 7;                       // satellites
			d[48] = 0x80;                               // status: 3D lock
			byte[] r = Device.Record(16, d);
			BAG.ProcessRecord(16, r, (uint)r.Length);

			GPSData g = BAG.ThisGPS;
			Assert.Equal(45.0, g.LatDegrees, 6);
			Assert.Equal(-90.0, g.LonDegrees, 6);
			Assert.Equal(100u, g.Altitude);
			Assert.Equal(new DateTime(2018, 10, 22), new DateTime(g.Year, g.Month, g.Day));
			Assert.Equal(new byte[] { 1, 1, 1 }, new byte[] { g.Hour, g.Minute, g.Second });
			Assert.Equal(9, g.VisSats);
			Assert.True(g.Lock3D);
			Assert.False(g.Lock2D);
		}

		[Fact]
		public void CopiedGpsFixKeepsPositionTimeAndLock()
		{
			byte[] d = new byte[49];
			d[5] = 0x40;                                // latitude 45 degrees
			d[29] = 0x03; d[30] = 0xE8;                 // week 1000
			d[48] = 0x80;                               // 3D lock
			byte[] r = Device.Record(16, d);
			BAG.ProcessRecord(16, r, (uint)r.Length);

			// The copy must keep the derived degrees, the date and the lock, not only the raw
			// fields.
			GPSData c = new GPSData(BAG.ThisGPS);
			Assert.Equal(45.0, c.LatDegrees, 6);
			Assert.Equal(2018, c.Year);
			Assert.True(c.Lock3D);
		}

		[Fact]
		public void ShortBandRecordKeepsTheBandsItHolds()
		{
			byte[] d = new byte[10];                    // three bands declared, one sent: 2400-2500 MHz
			BitConverter.GetBytes((ushort)3).CopyTo(d, 0);
			BitConverter.GetBytes(12000u).CopyTo(d, 2);
			BitConverter.GetBytes(12500u).CopyTo(d, 6);
			// Going through Parser makes RecordLength come from real framing: 10 data bytes plus
			// the checksum.
			Assert.True(ParserTests.Feed(Device.Frame(7, d)));
			BAG.ProcessRecord(Parser.RecordID, Parser.RecordData, Parser.RecordLength);

			// Three bands are declared but only one pair is present, and only that pair is kept:
			// 12000/5 to 12500/5 gives 2400-2500 MHz.
			Assert.Equal(1, BAG.Rf.Bands);
			Assert.True(BAG.Rf.InBand(2450.0));
		}

		[Fact]
		public void BatteryRecordOnExternalPower()
		{
			byte[] d = new byte[7];
			d[0] = 0x05;                                // Coulomb counter, external power
			d[1] = 80;
			BitConverter.GetBytes((ushort)4000).CopyTo(d, 3);
			BitConverter.GetBytes((ushort)512).CopyTo(d, 5);
			byte[] r = Device.Record(10, d);
			BAG.ProcessRecord(10, r, (uint)r.Length);

			Assert.Equal(80, Battery.Percent);
			Assert.True(Battery.ExtPower);
			Assert.Equal(4000, Battery.BatteryVoltage);
			Assert.Equal(7750, Battery.SupplyVoltage);
			Assert.False(Battery.Low);
		}

		[Fact]
		public void LowBatteryIndicatorBlinks()
		{
			Battery.Flags = 0x01;                       // Coulomb counter, on battery
			Battery.Percent = 5;
			using (PowerCtrl pc = new PowerCtrl())
			using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(32, 32))
			using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
			{
				var paint = typeof(PowerCtrl).GetMethod("PowerCtrl_Paint", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
				object[] args = { pc, new System.Windows.Forms.PaintEventArgs(g, new System.Drawing.Rectangle(0, 0, 32, 32)) };
				// Each paint toggles the blink, so the first call draws nothing at low battery and
				// the second draws the red level line at (8, 26).
				paint.Invoke(pc, args);                 // off
				paint.Invoke(pc, args);                 // on: the level line at the bottom
				Assert.Equal(System.Drawing.Color.Red.ToArgb(), bmp.GetPixel(8, 26).ToArgb());
				paint.Invoke(pc, args);                 // off again: the line is gone
				Assert.NotEqual(System.Drawing.Color.Red.ToArgb(), bmp.GetPixel(8, 26).ToArgb());
			}
		}

		[Fact]
		public void PowerTabTimerStopsWhenTheTabCloses()
		{
			using (System.Windows.Forms.Control parent = new System.Windows.Forms.Control())
			{
				Power pwr = new Power(parent);
				var timer1 = typeof(Power).GetField("timer1", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
				System.Windows.Forms.Timer t = (System.Windows.Forms.Timer)timer1.GetValue(pwr);
				// Disposing the tab must stop its timer, or it would keep firing after the tab has
				// closed.
				pwr.Dispose();                          // leaving the tab
				Assert.False(t.Enabled);
			}
		}

		/// <summary>A Simulator built without its constructor, whose generator thread never ends.</summary>
		static Simulator Sim()
		{
			// All fields stay at their defaults, so NewRecord has no handler until a test adds
			// one.
			return (Simulator)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(Simulator));
		}

		static object Call(Simulator s, string method, params object[] args)
		{
			return typeof(Simulator).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(s, args);
		}

		[Fact]
		public void SimulatorRecordBeforeAnyHandlerIsDropped()
		{
			Simulator s = Sim();
			byte[] f = Device.Frame(0x12, 1, 2);
			// With no subscriber the record is dropped without an exception; after subscribing,
			// the same frame delivers id 0x12.
			Call(s, "TriggerEvent", f, f.Length);
			int id = 0;
			s.NewRecord += (o, e) => id = e.ID;
			Call(s, "TriggerEvent", f, f.Length);
			Assert.Equal(0x12, id);
		}

		[Fact]
		public void SimulatedMultipathIsNotAllZero()
		{
			Simulator s = Sim();
			// Only checks that at least one entry is nonzero after generating with 80.
			Call(s, "GenerateMultipath", (short)80);
			short[] l = (short[])typeof(Simulator).GetField("multipath", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(s);
			Assert.Contains(l, v => v != 0);
		}
	}
}
