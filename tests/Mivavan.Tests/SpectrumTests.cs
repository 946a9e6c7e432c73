/*
 * Feeds spectrum records (id 19) and band records (id 7) through BAG.ProcessRecord into a Spectrum
 * tab and reads the trace at the marker bin. Bins are 50 kHz apart, so bin 48000 is 2400 MHz
 * (48000 * 0.05). Tap stores a panel button in the private ButtonIndex and runs
 * HandleSelectionPanel, which adds that button's dialog to the Spectrum's controls. Level and the
 * OnReturn calls then answer that dialog. BAG.SpecParms and BAG.SpecData are shared, so tests set
 * them before relying on them.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Mivavan.Tests
{
	public class SpectrumTests
	{
		/// <summary>A spectrum record: StartBin 48000, 200 bins of -100 dBm with -50 dBm at peakBin, RBW 100 kHz.</summary>
		static byte[] Sweep(uint peakBin, ushort stride = 1)
		{
			// Start bin at 1, bin count at 5, stride at 9, start and count again at 21 and 25,
			// then 200 little-endian levels *16 from 27. Bin i sits at 48000 + i*stride, and only
			// the one equal to peakBin reads -50. A peakBin of 0 gives a flat sweep; with stride
			// 2, 48100 is index 50.
			byte[] d = new byte[27 + 400];
			BitConverter.GetBytes(48000u).CopyTo(d, 1);
			BitConverter.GetBytes(200u).CopyTo(d, 5);
			BitConverter.GetBytes(stride).CopyTo(d, 9);
			BitConverter.GetBytes((ushort)800).CopyTo(d, 11);
			BitConverter.GetBytes((short)-40).CopyTo(d, 17);
			BitConverter.GetBytes(48000u).CopyTo(d, 21);
			BitConverter.GetBytes((ushort)200).CopyTo(d, 25);
			for (uint i = 0; i < 200; i++)
				BitConverter.GetBytes((short)((48000 + i * stride == peakBin ? -50 : -100) * 16)).CopyTo(d, 27 + 2 * i);
			return Device.Record(19, d);
		}

		static void Feed(Spectrum sp, byte[] r)
		{
			// Processing the record and then calling Update is what the screen sees for each
			// sweep.
			BAG.ProcessRecord(19, r, (uint)r.Length);
			sp.Update(BAG.SpecData);
		}

		static void Tap(Spectrum sp, int button)
		{
			sp.GetType().GetField("ButtonIndex", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sp, button);
			Call(sp, "HandleSelectionPanel");
		}

		/// <summary>Taps a panel button and answers its dialog as OK with value.</summary>
		static void Level(Spectrum sp, int button, int value)
		{
			// Value 2 in the return args is the OK answer; the dialog must exist from the tap
			// before OnReturn is called.
			Tap(sp, button);
			Call(sp.Controls.OfType<LevelEntry>().Single(), "OnReturn", new LevelEntry.ReturnEventArgs(2, value));
		}

		static void LoadBands()
		{
			// 2400-2500 and 4900-5900 MHz, in MHz*5.
			byte[] d = new byte[18];
			BitConverter.GetBytes((ushort)2).CopyTo(d, 0);
			BitConverter.GetBytes(12000u).CopyTo(d, 2);
			BitConverter.GetBytes(12500u).CopyTo(d, 6);
			BitConverter.GetBytes(24500u).CopyTo(d, 10);
			BitConverter.GetBytes(29500u).CopyTo(d, 14);
			byte[] r = Device.Record(7, d);
			BAG.ProcessRecord(7, r, (uint)r.Length);
		}

		static object Call(object o, string method, params object[] args)
		{
			return o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
		}

		[Fact]
		public void SpectrumRecordReachesTheScreenAtItsBinsAndPeak()
		{
			using (Form f = new Form())
			{
				Spectrum sp = new Spectrum(f, 52, 0, Color.Black);
				byte[] r = Sweep(48100);
				// Two sweeps: the peak of a sweep is taken when the next one starts.
				for (int n = 0; n < 2; n++)
				{
					// 48100 is index 100 of 48000..48199, so rssi[100] is -50. The range 2400-2410
					// MHz gives centre 2405 and span 10.
					BAG.ProcessRecord(19, r, (uint)r.Length);
					sp.Update(BAG.SpecData);
				}
				Assert.Equal(48100u, sp.MaxRssiBin);
				Assert.Equal(-50, BAG.SpecData.rssi[100]);
				Assert.Equal(2405.0, BAG.SpecData.Center(), 6);
				Assert.Equal(10.0, BAG.SpecData.Span(), 6);
				Assert.False(BAG.SpecData.RangeChanged);
				// Changing the low byte of the bin count to 100 shrinks the range, which must set
				// RangeChanged.
				r[5] = 100;                             // 100 bins: the range moves
				BAG.ProcessRecord(19, r, (uint)r.Length);
				Assert.True(BAG.SpecData.RangeChanged);
				sp.Dispose();
			}
		}

		[Fact]
		public void StridedSweepCentreIsItsMiddle()
		{
			byte[] r = Sweep(48100, 2);                 // stride 2: 200 bins cover 20 MHz
			BAG.ProcessRecord(19, r, (uint)r.Length);
			// 200 bins, 2 steps apart, cover 48000..48400, that is 2400-2420 MHz: centre 2410,
			// span 20.
			Assert.Equal(2410.0, BAG.SpecData.Center(), 6);
			Assert.Equal(20.0, BAG.SpecData.Span(), 6);
		}

		[Fact]
		public void PersistenceAndHistogramTakeEachSweepOnce()
		{
			using (Form f = new Form())
			{
				Spectrum sp = new Spectrum(f, 52, 0, Color.Black);
				sp.MarkerBin = 48100;
				Level(sp, 62, 3);                       // persistence over 3 sweeps
				Feed(sp, Sweep(48100));
				Feed(sp, Sweep(0));
				Feed(sp, Sweep(0));
				// The peak from the first of the 3 sweeps still shows after two flat ones, then
				// drops out on the fourth.
				Assert.Equal(-50, sp.MarkerRSSI);
				Feed(sp, Sweep(0));
				Assert.Equal(-100, sp.MarkerRSSI);

				Level(sp, 63, -70);                     // histogram: sweeps at or above -70 dBm
				Feed(sp, Sweep(48100));
				Feed(sp, Sweep(48100));
				// Both sweeps are at -50, which is at or above -70, so the count at the marker is
				// 2.
				Assert.Equal(2, sp.MarkerRSSI);
				sp.Dispose();
			}
		}

		[Fact]
		public void ScreenAverageTakesEachSweepOnceForTwoAverageTraces()
		{
			using (Form f = new Form())
			{
				Spectrum sp = new Spectrum(f, 52, 0, Color.Black);
				Tap(sp, 34);
				// Tap 34 opens the trace dialog; this mask asks for two average traces.
				Call(sp.Controls.OfType<TraceControl>().Single(), "OnReturn", new TraceControl.ReturnEventArgs(2, new byte[] { 2, 2, 0, 0, 0 }));
				sp.MarkerBin = 48100;
				// This sweep comes before the average setting, so it is not part of the -75.
				Feed(sp, Sweep(0));
				Level(sp, 31, 3);                       // average of the last 3 sweeps
				Feed(sp, Sweep(48100));
				Feed(sp, Sweep(0));
				Assert.Equal(-75, sp.MarkerRSSI);       // (-50 - 100) / 2: the sweeps since the setting
				sp.Dispose();
			}
		}

		[Fact]
		public void VideoSmoothingCoversTheWholeRangeWithStride2()
		{
			using (Form f = new Form())
			{
				Spectrum sp = new Spectrum(f, 52, 0, Color.Black);
				Tap(sp, 34);
				Call(sp.Controls.OfType<TraceControl>().Single(), "OnReturn", new TraceControl.ReturnEventArgs(2, new byte[] { 2, 0, 0, 0, 0 }));
				Feed(sp, Sweep(0, 2));                  // 200 bins, 2 steps apart
				Level(sp, 32, 300);                     // 3 x RBW
				sp.MarkerBin = 48300;                   // bin 150
				Feed(sp, Sweep(0, 2));
				// Bin 48300 is index 150 of the strided sweep. Smoothing over 3 x RBW must stay
				// -100 on a flat -100 sweep, with no values from outside the range pulled in.
				Assert.Equal(-100, sp.MarkerRSSI);
				sp.Dispose();
			}
		}

		[Fact]
		public void MarkerMoveStopsTracking()
		{
			using (Form f = new Form())
			{
				Spectrum sp = new Spectrum(f, 52, 0, Color.Black);
				Tap(sp, 41);
				MarkerControl mc = sp.Controls.OfType<MarkerControl>().Single();
				Call(mc, "OnReturn", new MarkerControl.ReturnEventArgs(1, 1));     // on
				Call(mc, "OnReturn", new MarkerControl.ReturnEventArgs(4, 1));     // track
				Feed(sp, Sweep(48050));
				Feed(sp, Sweep(48050));
				// Tracking moves the marker to the peak at 48050.
				Assert.Equal(48050u, sp.MarkerBin);
				Call(mc, "OnReturn", new MarkerControl.ReturnEventArgs(5, 1));     // left 10%
				Feed(sp, Sweep(48050));
				// Moving left by 10% of 200 bins is 20 bins, giving 48030; tracking goes off so
				// the next sweep does not pull the marker back.
				Assert.Equal(48030u, sp.MarkerBin);
				Assert.False(sp.MarkerTrack);
				sp.Dispose();
			}
		}

		[Fact]
		public void TraceMaskPressesOneModePerRow()
		{
			using (Form f = new Form())
			{
				TraceControl tc = new TraceControl(f);
				tc.SetMask(new byte[] { 4, 0, 0, 0, 0 });
				// A second mask for row 0 must release the first mode's button, leaving only one
				// button down in that row.
				tc.SetMask(new byte[] { 3, 0, 0, 0, 0 });
				ColorButton[,] choice = (ColorButton[,])typeof(TraceControl).GetField("Choice", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tc);
				Assert.Equal(ColorButton.BUTTON_UP, choice[0, 0].State);
				Assert.Equal(ColorButton.BUTTON_DOWN, choice[0, 1].State);
			}
		}

		[Fact]
		public void CentreSpanStartStopStayInTheBand()
		{
			LoadBands();
			SpectrumParms p = BAG.SpecParms;
			p.StartBin = 48000; p.NumberOfBins = 2000; p.Stride = 1;
			p.SetCenterFrequency(2410);                 // span 100 shrinks to 20 at the band edge
			// Centre 2410 is bin 48200, and 100 MHz is 1000 bins each side. The band edge at 48000
			// limits the half-span to 200 bins, giving 400 bins.
			Assert.Equal(48000u, p.StartBin);
			Assert.Equal(400u, p.NumberOfBins);
			p.SetSpan(10);
			// A 10 MHz span is 200 bins around bin 48200, so the start is 48100.
			Assert.Equal(48100u, p.StartBin);
			Assert.Equal(200u, p.NumberOfBins);
			p.SetStop(2450);
			// Stop 2450 MHz is bin 49000.
			Assert.Equal(49000u, p.StartBin + p.NumberOfBins);
			p.SetStart(2420);
			// Start 2420 MHz is bin 48400; the stop stays 49000, leaving 600 bins.
			Assert.Equal(48400u, p.StartBin);
			Assert.Equal(600u, p.NumberOfBins);
		}

		[Fact]
		public void PresetCloseChangesNothingAndChannel14Is2484()
		{
			LoadBands();
			BAG.SpecParms.StartBin = 48000; BAG.SpecParms.NumberOfBins = 2000;
			// Channel 14 is 2484 MHz, not 5 MHz above channel 13.
			Assert.Equal(2484u, BAG.GetFrequency(14));
			using (Form f = new Form())
			{
				Spectrum sp = new Spectrum(f, 52, 0, Color.Black);
				sp.GetType().GetField("ButtonIndex", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sp, 52);
				Call(sp, "HandleSelectionPanel");
				// An index of -1 closes the preset dialog with the start and bin count unchanged.
				Call(sp.Controls.OfType<PresetBG>().Single(), "OnReturn", new PresetBG.ReturnEventArgs(-1));
				Assert.Equal(48000u, BAG.SpecParms.StartBin);
				Assert.Equal(2000u, BAG.SpecParms.NumberOfBins);

				Call(sp, "HandleSelectionPanel");
				Call(sp.Controls.OfType<PresetBG>().Single(), "OnReturn", new PresetBG.ReturnEventArgs(14));
				// The centre in MHz is (start + bins/2) * 0.05.
				Assert.Equal(2484.0, (BAG.SpecParms.StartBin + BAG.SpecParms.NumberOfBins / 2) * 0.05, 6);
				sp.Dispose();
			}
		}

		[Fact]
		public void CentreEntryWaitsForANumber()
		{
			LoadBands();
			BAG.SpecParms.StartBin = 48000; BAG.SpecParms.NumberOfBins = 2000;
			using (Form f = new Form())
			{
				Spectrum sp = new Spectrum(f, 52, 0, Color.Black);
				Tap(sp, 11);
				NumericEntry ne = sp.Controls.OfType<NumericEntry>().Single();
				// MHz with nothing entered, then with only the point: the entry stays open.
				Call(ne, "HandleEntryPanel", 14);
				Call(ne, "HandleEntryPanel", 15);
				Call(ne, "HandleEntryPanel", 14);
				Assert.False(ne.IsDisposed);
				Call(ne, "HandleEntryPanel", 12);
				// After the digits 2, 4, 3, 7 the MHz key closes the entry and sets the centre to
				// 2437 MHz.
				foreach (int key in new[] { 2, 4, 3, 7 })
					Call(ne, "HandleEntryPanel", key);
				Call(ne, "HandleEntryPanel", 14);
				Assert.True(ne.IsDisposed);
				Assert.Equal(2437.0, (BAG.SpecParms.StartBin + BAG.SpecParms.NumberOfBins / 2) * 0.05, 6);
				sp.Dispose();
			}
		}

		[Fact]
		public void ResBwOkBeforeTheFirstSweepChangesNothing()
		{
			BAG.SpecData = new SpectrumData();          // as at start: no Res BW reported yet
			ushort resbw = BAG.SpecParms.ResBW;
			using (Form f = new Form())
			{
				Spectrum sp = new Spectrum(f, 52, 0, Color.Black);
				Tap(sp, 21);
				LevelEntry le = sp.Controls.OfType<LevelEntry>().Single();
				// Tap 21 opens the Res BW entry; key 4 closes it, and with no Res BW reported yet
				// SpecParms.ResBW must stay as it was.
				Call(le, "HandleEntryPanel", 4);
				Assert.True(le.IsDisposed);
				Assert.Equal(resbw, BAG.SpecParms.ResBW);
				sp.Dispose();
			}
		}
	}
}
