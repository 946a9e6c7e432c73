using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Mivavan.Tests
{
	/// <summary>
	/// The program's own start-up against the hardware stand-in on a pseudo-terminal at COM1, as
	/// run.sh joins them (the modem-line library is preloaded by the test command).
	/// </summary>
	public class StartTests
	{
		static void Pump(Func<bool> done, int seconds)
		{
			DateTime end = DateTime.Now.AddSeconds(seconds);
			while (!done() && DateTime.Now < end)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
		}

		[Fact]
		public void StartFillsTheTabsAndClosingTurnsGpsOff()
		{
			File.Delete("COM1");
			Process device = Process.Start("socat", "PTY,link=COM1,raw,echo=0 EXEC:./device");
			try
			{
				Pump(() => File.Exists("COM1"), 5);
				BAG.ThisGPS = new GPSData();
				BAG.MacList.Clear();
				Form f = new Form();
				f.Show();
				ControlPanel cp = new ControlPanel(f);

				// Start-up chain: firmware 1 -> serial number 2 -> GPS power 9 -> band data 7.
				Pump(() => BAG.Rf.Bands > 0 && BAG.ThisGPS.Week > 0 && BAG.MacList.Count > 0, 15);
				Assert.True(BAG.ItsAlive);
				Assert.NotEqual("Not Acquired", BAG.FirmwareVersion);
				Assert.NotEqual("Not Acquired", BAG.SerialNumber);
				Assert.True(BAG.Rf.Bands > 0);
				Assert.True(BAG.ThisGPS.Lock3D);
				Assert.NotEmpty(BAG.MacList);
				Assert.NotEqual(0, BAG.CurrentChannel);

				// Stop sends GPS power off; the reply is handled once the UI thread runs again.
				cp.Stop();
				Pump(() => BAG.GPSPowerIsOff, 5);
				Assert.True(BAG.GPSPowerIsOff);
				BAG.Port.Close();
				f.Dispose();
			}
			finally
			{
				device.Kill();
			}
		}

		[Fact]
		public void SpinnerTimerStopsWhenTheSpinnerIsDisposed()
		{
			SpinnerCtrl sc = new SpinnerCtrl();
			Timer t = (Timer)typeof(SpinnerCtrl).GetField("timer1", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(sc);
			Assert.True(t.Enabled);
			sc.Dispose();
			Assert.False(t.Enabled);
		}
	}
}
