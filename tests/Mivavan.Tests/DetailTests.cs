/*
 * Tests the single-MAC detail screens (SEC, CFR, DelaySpread), HT element parsing, the RSSI trend
 * chart, the MAC screen's buttons, the paged list and LogPanel's log file. Most tests build a raw
 * record from RecordTests.Beacon and Device.Record and feed it through BAG.ProcessRecord. That
 * means they share BAG's static state (SingleMAC, ThisMAC, RSN, HT_Cap), and each assertion reads
 * whatever the last processed record left there. Private fields and handlers are reached through
 * reflection. The log tests write real files in the temp folder and delete them at the end.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Mivavan.Tests
{
	/// <summary>The single-MAC detail screens, the list page and the log file.</summary>
	public class DetailTests
	{
		static readonly byte[] Corp = { 0x00, 0x0B, 0x86, 0x4A, 0x21, 0xC0 };
		static readonly byte[] Open = { 0x00, 0x40, 0x96, 0xA1, 0x3C, 0x7E };

		/// <summary>A single-MAC record: a beacon laid out as in a packet record, elements, 252 taps.</summary>
		static void SingleMac(byte[] mac, string ssid, byte demod, byte[] elements, int peak)
		{
			int n = 44 + ssid.Length;                   // the beacon's fields and its SSID and DS elements
			// The buffer holds the beacon part, any extra elements, then 252 taps of 4 bytes each.
			// For example, "CorpNet" with no elements gives 51 + 1008 = 1059 bytes.
			byte[] d = new byte[n + elements.Length + 252 * 4];
			Array.Copy(RecordTests.Beacon(mac, ssid, 6, -60), d, n);
			// Byte 4 takes the demodulation type, which the tests read back as SingleMAC.type.
			d[4] = demod;
			// Byte 38 goes up by one only when elements are appended. With none, the copied beacon
			// bytes are left as they were.
			d[38] += (byte)(elements.Length > 0 ? 1 : 0);
			elements.CopyTo(d, n);
			// Writes 1000 as a 16-bit value at the start of tap peak. For example, peak 200 lands
			// at offset n + elements.Length + 800, which is why PeakPos reads back as 200.
			BitConverter.GetBytes((short)1000).CopyTo(d, n + elements.Length + peak * 4);
			byte[] r = Device.Record(18, d);
			// Record type 18 carries the single-MAC payload. Asserting a 0 return stops the test
			// at the record that failed to parse.
			Assert.Equal(0, BAG.ProcessRecord(18, r, (uint)r.Length));
		}

		static readonly byte[] Rsn = { 48, 20, 1, 0, 0x00, 0x0F, 0xAC, 4, 1, 0, 0x00, 0x0F, 0xAC, 4,
			1, 0, 0x00, 0x0F, 0xAC, 2, 0x0C, 0 };

		[Fact]
		public void OfdmSingleMacKeepsItsTypeAndSsid()
		{
			// ThisMAC's SSID is set beforehand and checked at the end, which shows that a
			// single-MAC record leaves the list entry alone.
			BAG.ThisMAC.strSSID = "List";
			SingleMac(Corp, "CorpNet", SingleMacData.DEMOD_TYPE_OFDM, new byte[0], 200);

			Assert.Equal(SingleMacData.DEMOD_TYPE_OFDM, BAG.SingleMAC.type);
			Assert.Equal("AP", BAG.SingleMAC.typestr);
			Assert.Equal(200, BAG.SingleMAC.PeakPos);
			Assert.Equal("CorpNet", BAG.SingleMAC.strSSID);
			Assert.Equal(6, BAG.SingleMAC.channel);
			Assert.Equal("List", BAG.ThisMAC.strSSID);
		}

		[Fact]
		public void HtCapabilitiesGiveAMsduLengthAndPcoTime()
		{
			byte[] cap = new byte[26];
			cap[1] = 0x08;                              // bit 11: 7935 octets
			cap[19] = 0x05;                             // PCO, transition time 2
			HTData.LoadCapBlock(cap, 0, 26);

			Assert.Equal("7935", HT_Cap.Max_A_MSDU_Len.ToString());
			Assert.Equal("1.5 ms", HTData.GetPCOTransitionTimeText());
			// With bit 11 cleared, the maximum A-MSDU length falls back to 3839.
			cap[1] = 0;
			HTData.LoadCapBlock(cap, 0, 26);
			Assert.Equal(3839, HT_Cap.Max_A_MSDU_Len);
		}

		[Fact]
		public void HtOperationGivesServiceIntervalGranularity()
		{
			byte[] info = new byte[22];
			info[1] = 0x20;                             // bits 5-7: code 1, 10 ms
			HTData.LoadInfoBlock(info, 0, 22);
			Assert.Equal("10 ms", HTData.ServiceIntervalGranularityText());
		}

		[Fact]
		public void SecShowsRsnOnlyForTheAccessPointThatSentIt()
		{
			SEC sec = new SEC(Corp, 1, "CorpNet");
			ListBox lb = sec.Controls.OfType<ListBox>().Single();
			// The shown check refreshes SEC from BAG.SingleMAC. It reports whether any list line
			// starts with "Version", which is how the RSN details appear.
			Func<bool> shown = () => { sec.NewData(BAG.SingleMAC); return lb.Items.Cast<string>().Any(s => s.StartsWith("Version")); };

			SingleMac(Corp, "CorpNet", 1, Rsn, 0);
			Assert.True(shown());
			// After SetParms switches to Open, a record from Open with no elements must show no
			// RSN lines.
			sec.SetParms(Open, 6, "Warehouse");
			SingleMac(Open, "Warehouse", 0, new byte[0], 0);
			Assert.False(shown());
			sec.SetParms(Corp, 1, "CorpNet");
			SingleMac(Corp, "CorpNet", 1, Rsn, 0);
			Assert.True(shown());

			// A new SEC for Open followed by a record without elements must leave RSN.Valid false,
			// even though Corp's records set it earlier.
			new SEC(Open, 6, "Warehouse");
			SingleMac(Open, "Warehouse", 0, new byte[0], 0);
			Assert.False(RSN.Valid);
		}

		/// <summary>A single-MAC sample whose taps all have magnitude 1000 and turn by step radians each.</summary>
		static SingleMacData Ramp(double first, double step)
		{
			SingleMacData s = new SingleMacData();
			// Only the first 80 taps are set; every later tap keeps its default of zero.
			for (int j = 0; j < 80; j++)
				s.Mp[j] = new Complex(1000 * Math.Cos(first + step * j), 1000 * Math.Sin(first + step * j));
			return s;
		}

		[Fact]
		public void CfrRemovesThePhaseRampWhicheverWayItWraps()
		{
			CFR cfr = new CFR(Corp, 1, "CorpNet");
			// The phase turns 0.5 rad across the 80 taps and crosses +-pi on the way, so the
			// response is flat: all of it in bin 0, plotted 11 points right of the start.
			foreach (double first in new[] { -3.0, 2.9 })
			{
				// From -3.0 the phase falls to -3.5, and from 2.9 it rises to 3.4, so both
				// directions of wrap past ±pi are checked.
				cfr.NewData(Ramp(first, (first < 0 ? -0.5 : 0.5) / 79));
				Grid g = (Grid)typeof(CFR).GetField("g", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cfr);
				int[] y = ((System.Drawing.Point[][])typeof(Grid).GetField("pts", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(g))[0].Select(p => p.Y).ToArray();
				// Screen Y grows downward, so the smallest Y is the highest point of the trace.
				Assert.Equal(11, Array.IndexOf(y, y.Min()));
			}
		}

		[Fact]
		public void CfrShowsAFrameWithNoEnergyAtTheFloor()
		{
			CFR cfr = new CFR(Corp, 1, "CorpNet");
			// With every tap at zero, every point of trace 0 has to sit at GridBottom.
			cfr.NewData(new SingleMacData());
			Grid g = (Grid)typeof(CFR).GetField("g", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cfr);
			Assert.All(((System.Drawing.Point[][])typeof(Grid).GetField("pts", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(g))[0], p => Assert.Equal(g.GridBottom, p.Y));
		}

		[Fact]
		public void DelaySpreadIsTheRmsOfTheTapDelays()
		{
			DelaySpread ds = new DelaySpread(Corp, 1, "CorpNet");
			Label l = ds.Controls.OfType<Label>().Single(c => c.Name == "lRSSI");
			SingleMacData s = new SingleMacData();

			ds.NewData(s);
			// With all taps at zero, the label reads "-120/0".
			Assert.Equal("-120/0", l.Text);
			// Taps 0 and 8 at 10 and 5: mean delay 2.67, spread sqrt(21.33 - 7.11) = 3.77.
			s.Mp[0] = new Complex(10, 0);
			s.Mp[8] = new Complex(0, 5);
			ds.NewData(s);
			// The 3.77 spread appears as 3, so the label shows only the whole-number part.
			Assert.Equal("-120/3", l.Text);
		}

		[Fact]
		public void SecDropsRsnWhenTheNextElementLacksCapabilities()
		{
			SEC sec = new SEC(Corp, 1, "CorpNet");
			ListBox lb = sec.Controls.OfType<ListBox>().Single();
			SingleMac(Corp, "CorpNet", 1, Rsn, 0);
			byte[] cut = Rsn.Take(Rsn.Length - 2).ToArray();
			cut[1] -= 2;                                // no RSN capabilities
			// This record replaces BAG.SingleMAC before NewData runs, so SEC sees only the
			// shortened element.
			SingleMac(Corp, "CorpNet", 1, cut, 0);
			sec.NewData(BAG.SingleMAC);
			Assert.DoesNotContain(lb.Items.Cast<string>(), s => s.StartsWith("Version"));
		}

		[Fact]
		public void RssiChartTakesItsNewestPointAtTheEndOfAnyRange()
		{
			TemporalGrid t = new TemporalGrid(new Panel());
			Func<Point[]> trace = () => ((Point[][])typeof(TemporalGrid).GetField("pts", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(t))[0];
			foreach (short range in new short[] { 100, 200 })
			{
				// The newest point must land at index range − 1 for both 100 and 200, so changing
				// the range moves the end of the trace.
				t.SetDataRangeX(0, range);
				t.SetPoint(0, -30);                     // the top of the default -30..-110
				// The top of the range, -30, is drawn at Y 0.
				Assert.Equal(0, trace()[range - 1].Y);
			}
		}

		[Fact]
		public void ReturnHidesTheDetailButtons()
		{
			using (Form f = new Form())
			{
				MAC m = new MAC(f, 52, 0);
				f.Show();
				// This helper invokes a private handler with a null sender and the given event
				// arguments.
				Action<string, object> call = (n, a) => typeof(MAC).GetMethod(n, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(m, new[] { null, a });
				// Simulates choosing Corp from the list: the detail buttons appear and Sort is
				// hidden.
				call("l_Return", new UIList.ReturnEventArgs(Corp, 6, "CorpNet"));
				Func<string, ColorButton> button = n => (ColorButton)typeof(MAC).GetField(n, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m);
				Assert.True(button("MultipathBtn").Visible);
				Assert.False(button("SortBtn").Visible);

				// Return brings back Sort, and every detail button ends up both hidden and
				// disabled.
				call("ReturnBtn_Click", EventArgs.Empty);
				Assert.True(button("SortBtn").Visible);
				foreach (string n in new[] { "ReturnBtn", "MultipathBtn", "HTBtn", "CFRBtn", "SECBtn", "RSSIBtn", "AABtn" })
					Assert.False(button(n).Visible || button(n).Enabled, n);
			}
		}

		[Fact]
		public void ClearingTheListGoesBackToPageOne()
		{
			UIList l = new UIList(new Panel());
			RecordTests.Tune(2437);
			// Adds 11 beacons that differ only in the last MAC byte, each passed on to the list
			// page.
			for (byte i = 0; i < 11; i++)
			{
				byte[] r = RecordTests.Beacon(new byte[] { 0x00, 0x40, 0x96, 7, 7, i }, "N", 6, -60);
				BAG.ProcessRecord(17, r, (uint)r.Length);
				l.NewData(BAG.ThisMAC);
			}
			l.CurrentPage = l.Pages;
			// Eleven entries making three pages puts the page size at four or five.
			Assert.Equal(3, l.CurrentPage);

			l.Clear();
			// Clear resets both the current page and the page count to 1.
			Assert.Equal(1, l.CurrentPage);
			Assert.Equal(1, l.Pages);
		}

		[Fact]
		public void RecordPauseRecordStopLeavesOneFileWithTwoHeaders()
		{
			string path = Path.Combine(Path.GetTempPath(), "detail-" + Guid.NewGuid().ToString("N") + ".bag");
			LogPanel lp = new LogPanel(new Form(), 0, 230);
			lp.Controls.OfType<TextBox>().Single().Text = path;
			// This helper invokes LogPanel's parameterless private methods by name.
			Action<string> press = m => typeof(LogPanel).GetMethod(m, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(lp, null);
			byte[] rec = { 1, 2, 3 };

			press("Record");
			lp.Log(17, rec, 3);
			press("Pause");
			press("Record");
			lp.Log(17, rec, 3);
			press("Stop");

			byte[] f = File.ReadAllBytes(path);
			// Mapping each byte to a char lets Split count byte patterns in the file.
			string text = new string(f.Select(b => (char)b).ToArray());
			Assert.Equal(2, text.Split(new[] { "BVSBAG" }, StringSplitOptions.None).Length - 1);
			// Record 17 with three data bytes is written as 0x11, then the length as two bytes
			// with the low byte first, then the data. Both writes must appear in the file.
			Assert.Equal(2, text.Split(new[] { "\x11\x03\x00\x01\x02\x03" }, StringSplitOptions.None).Length - 1);
			File.Delete(path);
		}

		[Fact]
		public void RecordWhileRecordingKeepsToItsFile()
		{
			string first = Path.Combine(Path.GetTempPath(), "detail-" + Guid.NewGuid().ToString("N") + ".bag");
			string second = Path.ChangeExtension(first, ".2.bag");
			LogPanel lp = new LogPanel(new Form(), 0, 230);
			TextBox name = lp.Controls.OfType<TextBox>().Single();
			// Here the Click handlers themselves are called, with a null sender and empty
			// arguments.
			Action<string> press = m => typeof(LogPanel).GetMethod(m, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(lp, new object[] { null, EventArgs.Empty });
			byte[] rec = { 1, 2, 3 };

			name.Text = first;
			press("pbRecord_Click");
			lp.Log(17, rec, 3);
			name.Text = second;                         // another file chosen while recording
			press("pbRecord_Click");
			lp.Log(17, rec, 3);
			press("pbStop_Click");

			// A second Record click while recording keeps writing to the first file, so the second
			// file is never created.
			Assert.False(File.Exists(second));
			string text = new string(File.ReadAllBytes(first).Select(b => (char)b).ToArray());
			Assert.Equal(2, text.Split(new[] { "\x11\x03\x00\x01\x02\x03" }, StringSplitOptions.None).Length - 1);
			File.Delete(first);
		}

		[Fact]
		public void ClosingTheWindowWhileRecordingClosesTheLog()
		{
			string path = Path.Combine(Path.GetTempPath(), "detail-" + Guid.NewGuid().ToString("N") + ".bag");
			Form f = new Form();
			LogPanel lp = new LogPanel(f, 0, 230);
			lp.Controls.OfType<TextBox>().Single().Text = path;
			typeof(LogPanel).GetMethod("Record", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(lp, null);
			lp.Log(17, new byte[] { 1, 2, 3 }, 3);
			// Disposing the form must close the log that is still recording.
			f.Dispose();

			// Opening with FileShare.None succeeds only once no other handle is open. A length
			// above six bytes means the record reached the file.
			using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
				Assert.True(fs.Length > 6);
			File.Delete(path);
		}
	}
}
