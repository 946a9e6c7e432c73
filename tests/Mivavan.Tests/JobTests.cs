/*
 * Drives the program's dialogs and tabs through their private handlers and fields, found by name
 * with reflection, and checks the static BAG state they write. Field reads a non-public instance
 * field. Call runs a non-public handler the way WinForms would, with a null sender and empty
 * EventArgs. Several tests feed records through RecordTests helpers to fill BAG first. Because BAG
 * is shared across tests, some tests put back the values that later tests depend on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Mivavan.Tests
{
	/// <summary>The tabs and dialogs, built as the program builds them.</summary>
	public class JobTests
	{
		/// <summary>
		/// If the name matches no non-public instance field, GetField returns null and the GetValue
		/// call throws, so a renamed field fails the test.
		/// </summary>
		static T Field<T>(object o, string name)
		{
			return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		/// <summary>
		/// Only handlers shaped (object, EventArgs) fit; a method with other parameters makes
		/// Invoke throw.
		/// </summary>
		static void Call(object o, string method)
		{
			o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { null, EventArgs.Empty });
		}

		/// <summary>
		/// Only the direct children's Text is returned; text on controls nested deeper is not seen.
		/// </summary>
		static IEnumerable<string> Texts(Control c)
		{
			return c.Controls.Cast<Control>().Select(x => x.Text);
		}

		[Fact]
		public void ChosenChannelsAreSavedAndSwept()
		{
			BAG.SetSavedFrequencyList();                // as the MAC tab does before CHAN can be pressed
			ChannelSelection d = new ChannelSelection();
			Call(d, "ChannelSelection_Load");
			Call(d, "ClearBG_Click");
			Call(d, "ClearAH_Click");
			Field<CheckBox[]>(d, "bg_channels")[1].Checked = true;
			Field<CheckBox[]>(d, "bg_channels")[6].Checked = true;
			Field<CheckBox[]>(d, "ah_channels")[1].Checked = true;
			Call(d, "Ok_Click");
			// Frequencies are held as MHz*5, the same unit Tune sends, and come back in the order
			// the boxes are checked in the lists.
			Assert.Equal(new uint[] { 2412 * 5, 2437 * 5, 5180 * 5 }, BAG.FrequencyList.Take(BAG.FrequencyListLength));

			// Clearing the length and reloading checks that Ok_Click saved the choice and did not
			// only change the live list.
			BAG.FrequencyListLength = 0;
			BAG.SetSavedFrequencyList();
			Assert.Equal(new uint[] { 2412 * 5, 2437 * 5, 5180 * 5 }, BAG.FrequencyList.Take(BAG.FrequencyListLength));

			// Back to the saved defaults: every 2.4 GHz channel, no 5 GHz one.
			BAG.SetFrequencyList(Enumerable.Repeat(true, 15).ToArray(), new bool[25]);
		}

		[Fact]
		public void SortDialogOrdersTheList()
		{
			using (Form f = new Form())
			{
				UIList l = new UIList(f);
				RecordTests.Tune(2437);
				foreach (short rssi in new short[] { -80, -40, -60 })
				{
					PacketData p = new PacketData();
					// Each address ends in the RSSI magnitude, so for example -80 gives "...-80"
					// and the three packets stay separate entries.
					p.strAddress[1] = "00-40-96-00-00-" + (-rssi).ToString();
					p.rssi = rssi;
					l.NewData(p);
				}
				// The dialog is only built, has its RSSI button checked and is then disposed;
				// BAG.SortType must already hold that choice when applied below, strongest first.
				using (Sort d = new Sort(BAG.SortType))
					Field<RadioButton>(d, "rbRSSI").Checked = true;
				l.Sort = BAG.SortType;
				Assert.Equal(new short[] { -40, -60, -80 }, Field<List<PacketData>>(l, "MacList").Select(p => p.rssi));
			}
		}

		[Fact]
		public void FilterSecurityBoxEnablesTheListOptions()
		{
			using (Filter d = new Filter())
			{
				// Checking the security box enables both list options, and unchecking it disables
				// them again.
				Field<CheckBox>(d, "cbSecurity").Checked = true;
				Assert.True(Field<RadioButton>(d, "rbInList").Enabled);
				Assert.True(Field<RadioButton>(d, "rbNotInList").Enabled);
				Field<CheckBox>(d, "cbSecurity").Checked = false;
				Assert.False(Field<RadioButton>(d, "rbInList").Enabled);
			}
		}

		[Fact]
		public void SecurityTabAuthorisesAndTheCheckMarksTheOthers()
		{
			byte[] good = { 0x00, 0x0B, 0x86, 0x0A, 0x0A, 0x0A };
			byte[] bad = { 0x00, 0x14, 0x6C, 0x0B, 0x0B, 0x0B };
			RecordTests.Tune(2437);
			foreach (byte[] mac in new[] { good, bad })
			{
				byte[] r = RecordTests.Beacon(mac, "S", 6, -50);
				BAG.ProcessRecord(17, r, (uint)r.Length);
			}
			// Already announced, so no message box stops the test.
			PacketData known = new PacketData();
			known.strAddress[1] = "00-14-6C-0B-0B-0B";
			BAG.UnauthList.Add(known);
			using (Form f = new Form())
			{
				// The authorisation list holds the MACs already in BAG.MacList; only the good one
				// gets checked.
				Authorization au = new Authorization(f, 52, 0, System.Drawing.Color.Plum);
				ListView lv = Field<ListView>(au, "lvMacs");
				lv.Items.Cast<ListViewItem>().Single(i => i.Text == "00-0B-86-0A-0A-0A").Checked = true;
				Field<CheckBox>(au, "cbSecurityCheck").Checked = true;
				Assert.True(BAG.SecurityCheck);

				byte[] r = RecordTests.Beacon(good, "S", 6, -50);
				BAG.ProcessRecord(17, r, (uint)r.Length);
				// With the security check on, ThisMAC.auth follows the checked list; the bad MAC,
				// already in UnauthList, is not added a second time.
				Assert.True(BAG.ThisMAC.auth);
				r = RecordTests.Beacon(bad, "S", 6, -50);
				BAG.ProcessRecord(17, r, (uint)r.Length);
				Assert.False(BAG.ThisMAC.auth);
				Assert.Single(BAG.UnauthList, p => p.strAddress[1] == "00-14-6C-0B-0B-0B");
				// Turned off again so later tests see BAG.SecurityCheck false.
				Field<CheckBox>(au, "cbSecurityCheck").Checked = false;
			}
		}

		[Fact]
		public void GpsAndSystemTabsShowWhatTheHardwareSent()
		{
			// These two tests fill BAG.ThisGPS and the band list, so this test relies on their
			// effects on shared state.
			new RecordTests().GpsRecordGivesPositionTimeAndLock();
			new SpectrumTests().CentreSpanStartStopStayInTheBand();
			using (Form f = new Form())
			{
				GPS g = new GPS(f, 52, 0);
				g.Update(BAG.ThisGPS);
				Assert.Contains(Texts(g), t => t.Contains("45") && t.Contains("N"));
				Assert.Contains(Texts(g), t => t.Contains("90") && t.Contains("W"));
				Assert.Contains(Texts(g), t => t.Contains("3D"));

				SystemInfo si = new SystemInfo(f, "FW 1", "SN0001");
				// The band 12000-12500 in MHz*5 is listed as 2400 MHz to 2500 MHz.
				Assert.Contains("2400 MHz to 2500 MHz", Field<ListBox>(si, "lbBands").Items.Cast<string>());
			}
		}
	}
}
