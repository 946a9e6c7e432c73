/*
 * Shows a live spectrum display. Each block of samples passed to Update is stored per frequency
 * bin and turned into up to three trace values by the active view: live, max hold, averaged or
 * smoothed spectrum, peak-hold persistence, or a threshold-count histogram. Those values go to the
 * Grid, which then gets its text lines and is redrawn. The per-bin arrays (Rssi and the averaging,
 * persistence and histogram histories) are all indexed by bin minus RangeStepMin, and they are
 * reallocated together whenever the incoming range changes. Taps on the picture-box strip become
 * codes of panel number times ten plus button position; a code either acts at once or hides the
 * strip and opens an entry dialog, whose Return event is routed by the remembered ButtonIndex to
 * update a local setting or send one through BAG.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Mivavan
{
   /// <summary>
   /// A 240 by 265 control with the grid placed at (30, 55), the info label at y 185 and the
   /// tappable button strip at y 205.
   /// </summary>
   public class Spectrum : UserControl
   {
      /// <summary>
      /// Button codes are panel number times ten plus the button's position on that panel, as built
      /// by GetButtonIndex. Positions 1 to 4 are the top row, so the second button on panel 2 gives
      /// 22, BTN_REFLVL. Positions 5 and 6 are the paging strips and have no constant here.
      /// </summary>
      private const int BTN_CENTER   = 11;
      private const int BTN_SPAN     = 12;
      private const int BTN_START    = 13;
      private const int BTN_STOP     = 14;

      private const int BTN_RESBW    = 21;
      private const int BTN_REFLVL   = 22;
      private const int BTN_ZOOMIN   = 23;
      private const int BTN_ZOOMOUT  = 24;

      private const int BTN_SCRAVG   = 31;
      private const int BTN_VIDSM    = 32;
      private const int BTN_CHPWR    = 33;
      private const int BTN_TRACES   = 34;

      private const int BTN_MARKER   = 41;
      private const int BTN_DELTA    = 42;
      private const int BTN_TRIGGER  = 43;

      private const int BTN_PRESETA  = 51;
      private const int BTN_PRESETBG = 52;

      /// <summary>
      /// Panel 6 switches the grid's view type rather than changing a setting.
      /// </summary>
      private const int BTN_SPECTRUM       = 61;
      private const int BTN_PERSISTANCE    = 62;
      private const int BTN_HISTOGRAM      = 63;
      private const int BTN_SPECTROGRAM    = 64;

      private System.ComponentModel.IContainer components = null;
      private System.Windows.Forms.Label lInfo;
      private System.Windows.Forms.PictureBox UIPanel;
      private System.Windows.Forms.ImageList ilPanels;
      private System.Windows.Forms.Timer timerTrigger;

      /// <summary>
      /// Code of the last tap, or -1 when the tap missed every button. Every dialog hides UIPanel
      /// while open, so no new tap can change this value before the dialog's Return handler reads
      /// it to learn which setting the result belongs to.
      /// </summary>
      int         ButtonIndex = -1;
      Grid        g;
      bool        FirstData = true;

      /// <summary>
      /// 1-based panel number; the strip image shown is ilPanels entry CurrentPanel - 1.
      /// </summary>
      int         CurrentPanel = 1;
      /// <summary>
      /// ButtonRect has ButtonCount + 1 entries with index 0 unused. The constructor gives bounds
      /// only to entries 1 to 6, and the remaining empty rectangles contain no point, so
      /// GetButtonIndex can only return positions 1 to 6.
      /// </summary>
      int         ButtonCount = 15;

      Rectangle[] ButtonRect;

      /// <summary>
      /// Bin numbers of the first bin and of the end of the covered range, with Range their
      /// difference; a bin's data index is Bin - RangeStepMin. At 0.05 MHz per bin (see the marker
      /// readout), the defaults 48000 to 50000 cover 2400 to 2500 MHz until the first data replaces
      /// them.
      /// </summary>
      uint        RangeStepMin = 48000;
      uint        RangeStepMax = 50000;
      uint        Range = 2000;

      /// <summary>
      /// Top of the level axis; in the spectrum and persistence views the grid and the axis labels
      /// span from here down to 80 below, e.g. -30 to -110.
      /// </summary>
      short       ReferenceLevel = -30;

      NumericEntry ne;
      LevelEntry   le;
      TraceControl tc;
      MarkerControl mc;
      MarkerControl dc;
      TriggerControl trc;
      PresetA pa;
      PresetBG pbg;
      public  double entry;

      // Number of control panels
      int         NumPanels = 6;

      // Actual signal data
      short[] Rssi;
      /// <summary>
      /// Running peak of the sweep in progress and its bin, starting at -130 so the first sample
      /// above that replaces it. Update copies it into MaxRssi and MaxRssiBin when the next sweep
      /// begins, so the peak used by markers is one sweep old.
      /// </summary>
      short         TempMaxRssi = -130;
      public uint   TempMaxRssiBin;
      public uint   MaxRssiBin;
      short         MaxRssi = -130;
      /// <summary>
      /// When set, Update moves the marker, or the delta marker, to MaxRssiBin at the start of
      /// every sweep.
      /// </summary>
      public bool   MarkerTrack;
      public bool   DeltaTrack;

      // Screen Avg, Video Sm
      ushort      VideoSmoothing = 1;
      /// <summary>
      /// Window length, in samples per bin, of the screen average; ScrAvgTotal holds each bin's
      /// running sum and ScrAvgVals its samples, newest first. The dialog offers 1 to 20, and 20
      /// samples near -130 sum to about -2600, which fits in a short.
      /// </summary>
      ushort      ScreenAverages = 1;
      short[]     ScrAvgTotal;
      LinkedList<short>[]  ScrAvgVals;

      // Persistance & Histogram
      ushort      PersistOver = 1;
      /// <summary>
      /// Per-bin peak over the last PersistOver samples, with those samples kept newest first in
      /// PersistVals.
      /// </summary>
      short[]               PersistPeak;
      LinkedList<short>[]   PersistVals;

      /// <summary>
      /// Threshold for the histogram view; HistoCount holds, per bin, how many of the last 100
      /// flags in HistoVals are 1, a flag being 1 when its sample reached the threshold.
      /// </summary>
      short                 HistogramLevel = -70;
      short[]               HistoCount;
      LinkedList<short>[]   HistoVals;

      // Trace
      byte[]      TraceMask = new byte[5];

      // Marker
      public uint MarkerBin = 49000;
      public bool MarkerEnabled;
      public short MarkerRSSI = -120;

      // Delta
      public uint DeltaBin = 49000;
      public short DeltaRSSI;
      public bool DeltaEnabled;

      // Trigger
      int TriggerCounter;

      /// <summary>
      /// Set when a sample at or above a bin's peak leaves its persistence window, forcing a rescan
      /// of that window. It is cleared at the end of every UpdatePersistance call that keeps
      /// history, so it only carries within one call, and its initial true makes the first such
      /// call rescan.
      /// </summary>
      bool NeedNewPeak = true;



      public Spectrum(Control c, int top, int left, Color clr)
      {
         InitializeComponent();

         // Peak bins start at the range start until the first completed sweep reports a peak.
         MaxRssiBin = RangeStepMin;
         TempMaxRssiBin = RangeStepMin;

         // 2000 matches the default Range of 50000 - 48000; the first Update call replaces these
         // arrays through InitializeSpectrumMemory.
         ResetScrAvgMemory(2000);
         ResetPersistMemory(2000);
         ResetHistogramMemory(2000);

         // Allocate Rssi array for maximum possible size (used for screen averaging and persistance)
         Rssi = new short[2000];

         Parent = c;
         Dock = DockStyle.Fill;

         g = new Grid(this);
         g.Top  = 55;
         g.Left = 30;
         g.Visible = true;
         g.BackColor = clr;
         g.SetDataRangeY(ReferenceLevel, ReferenceLevel - 80);
         g.SetDataRangeX(48000, 50000);
         g.SetGridRangeX(2, 202);
         g.SetGridRangeY(2, 2+120);
         // Tapping the grid raises Return, which g_Return uses to clear the histogram.
         g.Return += new Grid.ReturnEventHandler(g_Return);

         ButtonRect = new Rectangle[ButtonCount+1];

         // The top row holds buttons 1 to 4, 55 by 31 pixels at x = 5, 63, 121 and 179. The first
         // two passes also place paging strips 5 and 6 under them, 113 by 14 pixels at x = 5 and
         // 121.
         for (int i = 0; i <= 3; i++)
         {
            ButtonRect[i+1].X = 5 + (i * 58);
            ButtonRect[i+1].Y = 5;
            ButtonRect[i+1].Width  = 55;
            ButtonRect[i+1].Height = 31;

            if (i <= 1)
            {
               ButtonRect[i+5].X = 5 + (i * 116);
               ButtonRect[i+5].Y = 40;
               ButtonRect[i+5].Width  = 113;
               ButtonRect[i+5].Height = 14;
            }
         }


         // Trace 0 starts live, and traces 1 and 2 start hidden.
         TraceMask[0] = 4;
         TraceMask[1] = 0;
         TraceMask[2] = 0;
         TraceMask[3] = 0;
         TraceMask[4] = 0;

         BAG.SetMode((int)bagOperationMode.Spectrum);
      }

      private void g_Return(object sender, Grid.ReturnEventArgs e)
      {
			if (g.GetGridType () == (ushort)bagMivavanMetrics.GRIDTYPE_HISTOGRAM)
         {
            ResetHistogramMemory(Range);
         }


      }



      private void Spectrum_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
      {
         switch (e.KeyCode)
         {
            case System.Windows.Forms.Keys.Up:
               break;
            case System.Windows.Forms.Keys.Down:
               break;
            case System.Windows.Forms.Keys.Left:
               break;
            case System.Windows.Forms.Keys.Right:
               break;
         }
      }



      /// <summary>
      /// Takes one block of samples. It first reallocates per-bin memory if the range changed, then
      /// commits the previous sweep's peak if the block starts a sweep, and then stores and
      /// converts each sample. Last, it refreshes the text lines, redraws the grid and rewrites the
      /// info label.
      /// </summary>
      public void Update(SpectrumData data)
      {
         try
         {
            // Allocate Rssi array if necessary
            if (data.RangeChanged || FirstData)
            {
               // InitializeSpectrumMemory also clears FirstData, so later blocks reallocate only
               // when RangeChanged is set.
               InitializeSpectrumMemory(data);
            }


            // A block whose first bin is the range's start bin begins a new sweep, so the peak
            // gathered during the previous sweep is now complete.
            if (data.FirstBin == data.StartBin)
            {
               MaxRssi = TempMaxRssi;
               MaxRssiBin = TempMaxRssiBin;

               if (MarkerTrack)
               {
                  MarkerBin = MaxRssiBin;
                  MarkerRSSI = MaxRssi;
                  g.SetMarker(MarkerBin);
                  g.SetMarkerY(MarkerRSSI);
               }

               if (DeltaTrack)
               {
                  DeltaBin = MaxRssiBin;
                  DeltaRSSI = MaxRssi;
                  g.SetDelta(DeltaBin);
                  g.SetDeltaY(DeltaRSSI);
               }

               // Reset the running peak for the sweep that begins with this block.
               TempMaxRssi = -130;
               TempMaxRssiBin = RangeStepMin;
            }



            // Add new data to spectrum data history
            for (uint i = 0; i < BAG.SpecData.Length; i++)
            {
               // The sample count comes from BAG.SpecData.Length while the values come from
               // data.rssi. Sample i lies Stride bins after the previous one: with FirstBin 48100,
               // Stride 2 and RangeStepMin 48000, i = 3 gives Bin 48106 and DataIdx 106. An index
               // outside the arrays throws, which ends the rest of this block through the empty
               // catch; the text and redraw steps after it still run.
               uint Bin = data.FirstBin + (data.Stride * i);

               uint DataIdx  = Bin - RangeStepMin;   // DataIdx is the index into data structures for this particular frequency/bin

               // Rssi keeps the latest sample for every bin, including bins written by earlier
               // blocks, and the video smoothing window reads across those neighbours.
               Rssi[DataIdx] = data.rssi[i];

               if (Rssi[DataIdx] > TempMaxRssi)
               {
                  TempMaxRssi = Rssi[DataIdx];
                  TempMaxRssiBin = Bin;
               }

               // Each of the three traces is computed from the same stored sample. Only the
               // spectrum view uses the trace mode; the other views update their history once per
               // sample, for trace 0, and give every trace that value.
               short view = 0;
               for (ushort t = 0; t < 3; t++)
               {
                  // Each trace starts from the raw sample, which the constellation and eye views
                  // pass on unchanged.
                  short rssi = Rssi[DataIdx];
                  bool Max = false;

                  // A frozen trace (state 1) keeps the values it had.
                  if ((g.GetGridType() == (ushort)bagMivavanMetrics.GRIDTYPE_SPECTRUM) && (TraceMask[t] == 1))
                     continue;

                  switch(g.GetGridType())
                  {
                     case (ushort)bagMivavanMetrics.GRIDTYPE_CONSTELLATION:
                        break;

                     case (ushort)bagMivavanMetrics.GRIDTYPE_EYE:
                        break;

                     case (ushort)bagMivavanMetrics.GRIDTYPE_PERSISTANCE:
                        if (t == 0)
                           view = UpdatePersistance(DataIdx);
                        rssi = view;
                        break;

                     case (ushort)bagMivavanMetrics.GRIDTYPE_HISTOGRAM:
                        if (t == 0)
                           view = UpdateHistogram(DataIdx);
                        rssi = view;
                        break;

                     case (ushort)bagMivavanMetrics.GRIDTYPE_SPECTRUM:
                        rssi = UpdateNormal(DataIdx, t, out Max);
                        break;
                  }


                 

                  // Max is set only by UpdateNormal for a trace in state 3, which then goes to
                  // SetPointMax; every other value goes to SetPoint.
                  if (Max)
                  {
                     g.SetPointMax(t, DataIdx, rssi);
                  }
                  else
                  {
                     g.SetPoint(t, DataIdx, rssi);
                  }


                  // Marker and delta readouts take trace 0's value at their bin, so in the
                  // histogram view they show a count, not a level.
                  if ((t == 0) && (Bin == MarkerBin))
                  {
                     MarkerRSSI = rssi;
                     g.SetMarkerY(MarkerRSSI);
                  }

                  if ((t == 0) && (Bin == DeltaBin))
                  {
                     DeltaRSSI = rssi;
                     g.SetDeltaY(DeltaRSSI);
                  }

               }
            }
         }
         catch
         {
         }


         // HandleRefLvl only sends a new level to BAG; ReferenceLevel changes here, when the level
         // reported with the data differs. Invalidate repaints the axis labels drawn by
         // Spectrum_Paint.
         if (ReferenceLevel != data.RefLevel)
         {
            ReferenceLevel = data.RefLevel;
            g.SetDataRangeY(ReferenceLevel, ReferenceLevel-80);
            Invalidate();
         }


         if (MarkerEnabled)
         {
            // Each bin is 0.05 MHz, so bin 49000 reads as 2450 MHz.
            double freq = MarkerBin * 0.05;

            string disp = "Marker: " + freq + " MHz, " + MarkerRSSI + " dBm";

            g.SetTextLine(9, disp);
         }
         else
         {
            g.SetTextLine(9, "");
         }



         if (DeltaEnabled)
         {
            // The delta readout is relative to the main marker: DeltaBin 49100 against MarkerBin
            // 49000 gives 5.00 MHz, together with the level difference DeltaRSSI - MarkerRSSI.
            double freq = (DeltaBin * 0.05) - (MarkerBin * 0.05);

            double ampl = DeltaRSSI - MarkerRSSI;

            string disp = "Delta: " + freq.ToString("F2") + " MHz, " + ampl.ToString() + " dBm";

            g.SetTextLine(10, disp);
         }
         else
         {
            g.SetTextLine(10, "");
         }

         // Text lines are fixed slots: 1 for the histogram level (also written by the trigger
         // timer), 2 for the histogram prompt or screen average, 3 for video smoothing, 9 and 10
         // for marker and delta, and 11 for persistence.
         if (g.GetGridType() == (ushort)bagMivavanMetrics.GRIDTYPE_PERSISTANCE)
         {
            string disp;
            if (PersistOver > 1)
               disp = "Persist Over: " + PersistOver + " samples";
            else
               disp = "Persist Over: 1 sample";

            g.SetTextLine(11, disp);
         }
         else
         {
            g.SetTextLine(11, "");
         }



         if (g.GetGridType() == (ushort)bagMivavanMetrics.GRIDTYPE_HISTOGRAM)
         {
            string disp;
            disp = "Histogram Level: " + HistogramLevel + " dBm";
            g.SetTextLine(1, disp);
         }
         else
         {
            g.SetTextLine(1, "");
         }

         // Show prompt about resetting histogram
         if (g.GetGridType() == (ushort)bagMivavanMetrics.GRIDTYPE_HISTOGRAM)
         {
            g.SetTextLine(2, "<Tap on grid to clear histogram>");
         }
         else
         {
            string disp;
            if (ScreenAverages > 1)
               disp = "Scr Avg = " + ScreenAverages;
            else
               disp = "";

            g.SetTextLine(2, disp);
         }

         if (VideoSmoothing > 1)
         {
            string disp;
            // The bandwidth shown is the window width times the resolution bandwidth, the inverse
            // of HandleVidSm: VideoSmoothing 5 at 100 kHz shows 500 kHz.
            int vbw = VideoSmoothing * BAG.SpecData.GetResBW();
            disp = "Vid Sm = " + vbw + " kHz";
            g.SetTextLine(3, disp);
         }
         else
         {
            g.SetTextLine(3, "");
         }

         g.Display();

         lInfo.Text = "Ctr=" + data.Center().ToString("F02") +
                        ",Spn=" + data.Span().ToString("F02") +
                        ",RBW=" + data.GetResBW().ToString();
      }




      /// <summary>
      /// Sets the bin range from the sweep geometry and replaces Rssi and all three histories with
      /// zeroed or empty ones of that size, so every average, persistence peak and histogram count
      /// starts over. The range is in bins, not samples: StartBin 48000, TotalBins 400 and Stride 5
      /// give RangeStepMax 50000 and Range 2000.
      /// </summary>
      private void InitializeSpectrumMemory(SpectrumData data)
      {
         FirstData = false;
         RangeStepMin = data.StartBin;
         RangeStepMax = RangeStepMin + (data.TotalBins * data.Stride);
         Range        = RangeStepMax - RangeStepMin;
         g.SetDataRangeX(RangeStepMin, RangeStepMax);

         // Allocate Rssi array for signal data storage
         Rssi = new short[Range];
         Array.Clear(Rssi, 0, Rssi.Length);

         ResetScrAvgMemory(Range);
         ResetPersistMemory(Range);
         ResetHistogramMemory(Range);
      }



      /// <summary>
      /// Value for trace CurrentTrace at one data index in the spectrum view, chosen by the trace's
      /// state. States with no case here, such as 0, return the raw sample, and max is set only for
      /// state 3.
      /// </summary>
      private short UpdateNormal(uint RangeIdx, ushort CurrentTrace, out bool max)
      {
         short rval = Rssi[RangeIdx];
         max = false;

         switch(TraceMask[CurrentTrace])
         {
            case 4:
               rval = Rssi[RangeIdx];
               break;

            case 3:
               rval = Rssi[RangeIdx];
               max = true;
               break;

            // Averaging runs first and smoothing then replaces its result. When both are above 1,
            // the smoothing is taken over the raw Rssi array, not over the averaged value. The
            // average's history takes each sample once, for the first trace in this mode.
            case 2:
               // When ScreenAverages and VideoSmoothing are both 1, state 2 shows the raw sample
               // just as state 4 does.
               if (ScreenAverages > 1)
               {
                  // Array.IndexOf finds the lowest-numbered trace in state 2, and Update visits
                  // traces 0 to 2 in order. That trace therefore pushes the sample first, and any
                  // later state-2 trace divides the already updated sum by its count without
                  // adding the sample again. For example, with traces 1 and 2 both in state 2,
                  // trace 1 calls UpdateScreenAverage and trace 2 only reads the result.
                  if (Array.IndexOf(TraceMask, (byte)2) == CurrentTrace)
                     rval = UpdateScreenAverage(RangeIdx);
                  else
                     rval = (short)(ScrAvgTotal[RangeIdx] / ScrAvgVals[RangeIdx].Count);
               }

               if (VideoSmoothing > 1)
               {
                  rval = UpdateVideoSmoothing(RangeIdx, rval);
               }
               break;
         }

         return rval;
      }



      /// <summary>
      /// Gives every index an empty history and a zero sum; called at construction, on range
      /// changes and from nowhere else.
      /// </summary>
      private void ResetScrAvgMemory(uint range)
      {
         ScrAvgVals = new LinkedList<short>[range];

         for (int i = 0; i < range; i++)
         {
            ScrAvgVals[i] = new LinkedList<short>();
         }

         ScrAvgTotal = new short[range];
         Array.Clear(ScrAvgTotal, 0, ScrAvgTotal.Length);
      }


      /// <summary>
      /// Running mean over the last ScreenAverages samples at one index, with the total kept in
      /// step with the list: each sample is added once and each dropped sample is subtracted. A
      /// window of 3 filled with -80, -90 and -100 has sum -270; a new -70 brings it to -340,
      /// dropping the oldest -80 leaves -260, and the mean is -86, since integer division truncates
      /// toward zero.
      /// </summary>
      private short UpdateScreenAverage(uint index)
      {
         try
         {
            ScrAvgVals[index].AddFirst(Rssi[index]);

            ScrAvgTotal[index] += Rssi[index];

            // A while rather than an if, so lowering ScreenAverages trims several old samples in
            // one call.
            while (ScrAvgVals[index].Count > ScreenAverages)
            {
               LinkedListNode<short> ln = ScrAvgVals[index].Last;
               ScrAvgTotal[index] -= ln.Value;

               ScrAvgVals[index].RemoveLast();
            }
         }
         catch
         {
         }

         return (short)(ScrAvgTotal[index] / ScrAvgVals[index].Count);
      }




      /// <summary>
      /// Mean of the neighbouring samples, Stride bins apart, in a window of VideoSmoothing/2
      /// samples on each side, with the right end excluded. For example, VideoSmoothing 5 at index
      /// 10 with Stride 1 averages bins 8 to 11. The window is clipped at 0 and at the end of the
      /// range.
      /// </summary>
      private short UpdateVideoSmoothing(uint index, short rssi)
      {
         short total = 0;
         ushort stride = BAG.SpecData.Stride;

         // For VideoSmoothing 5 and Stride 5 at index 100, the half-width is 2 samples, or 10
         // indexes, so left is 90 and right is 110.
         short left  = (short)Math.Max(0, (long)index - (VideoSmoothing / 2) * stride);
         short right = (short)Math.Min((long)Rssi.Length, (long)index + (VideoSmoothing / 2) * stride);

         // Rounds the number of stride steps up so it equals the loop's iterations: (110 - 90 + 4)
         // / 5 = 4, covering 90, 95, 100 and 105. For an index inside Rssi and a VideoSmoothing
         // above 1, the window holds at least one index.
         short count = (short)((right - left + stride - 1) / stride);

         for (short i = left; i < right; i += (short)stride)
         {
            // total is a short; the dialog's largest setting, 21, gives a 20-sample window, about
            // -2600 for levels near -130.
            total = (short)(total + Rssi[i]);
         }


         return (short)(total / count);
      }





      /// <summary>
      /// Starts every bin with an empty history and a peak of -120.
      /// </summary>
      private void ResetPersistMemory(uint range)
      {
         PersistVals = new LinkedList<short>[range];
         PersistPeak = new short[range];

         for (int i = 0; i < range; i++)
         {
            PersistVals[i] = new LinkedList<short>();
            PersistPeak[i] = -120;
         }
      }

      /// <summary>
      /// Peak over the last PersistOver samples at one index. With PersistOver 1 it returns the
      /// sample and leaves the history untouched, so history from an earlier, larger setting
      /// remains when the window is widened again. Otherwise the sample is pushed and raises the
      /// peak if higher, and samples beyond the window are dropped oldest first.
      /// </summary>
      private short UpdatePersistance(uint index)
      {
         if (PersistOver == 1)
         {
            return Rssi[index];
         }

         try
         {
            PersistVals[index].AddFirst(Rssi[index]);

            if (Rssi[index] > PersistPeak[index])
            {
               PersistPeak[index] = Rssi[index];
            }

            while (PersistVals[index].Count > PersistOver)
            {
               LinkedListNode<short> ln = PersistVals[index].Last;

               // An evicted value at or above the peak may have been the peak itself, so the peak
               // must be found again from what remains. With a window of 3 holding -90, -80 and
               // -60, newest first, a new -85 evicts -60 and the rescan gives -80.
               if (ln.Value >= PersistPeak[index])
               {
                  NeedNewPeak = true;
               }

               PersistVals[index].RemoveLast();
            }


            if (NeedNewPeak)
            {
               // The rescan starts from -120, so a window whose samples are all below -120 reports
               // -120.
               PersistPeak[index] = -120;

               foreach (short ps in PersistVals[index])
               {
                  if (ps >= PersistPeak[index])
                  {
                     PersistPeak[index] = ps;
                  }

               }
            }

            NeedNewPeak = false;

            return PersistPeak[index];
         }
         catch
         {
         }

         // Reached only after an exception in the block above; the 0 is drawn as this bin's value.
         return 0;
      }




      /// <summary>
      /// Empty 100-sample windows and zero counts for every bin.
      /// </summary>
      private void ResetHistogramMemory(uint range)
      {
         HistoVals = new LinkedList<short>[range];

         for (int i = 0; i < range; i++)
         {
            HistoVals[i] = new LinkedList<short>();
         }

         // Used to count number of times the received power exceeded the histogram level for this index
         HistoCount = new short[range];
         Array.Clear(HistoCount, 0, HistoCount.Length);
      }


      /// <summary>
      /// Count of the last 100 samples at this index that reached HistogramLevel, a value from 0 to
      /// 100 that matches the 100-to-0 axis set for this view. Each sample adds a flag of 1 or 0,
      /// and once more than 100 flags are held, the oldest leaves and takes its contribution with
      /// it. At level -70, a sample of -65 adds 1 and raises the count, while -75 adds 0. Flags
      /// stored under an earlier threshold keep their value until they age out or a grid tap clears
      /// them.
      /// </summary>
      private short UpdateHistogram(uint index)
      {
         try
         {
            if (Rssi[index] >= HistogramLevel)
            {
               HistoVals[index].AddFirst(1);
               HistoCount[index]++;
            }
            else
            {
               HistoVals[index].AddFirst(0);
            }

            // An if suffices because the window grows by exactly one per call and its limit never
            // changes.
            if (HistoVals[index].Count > 100)
            {
               LinkedListNode<short> ln = HistoVals[index].Last;
               if (ln.Value == 1)
               {
                  HistoCount[index]--;
               }

               HistoVals[index].RemoveLast();
            }


            return HistoCount[index];
         }
         catch
         {
         }

         return 0;
      }



      /// <summary>
      /// Draws the level-axis labels left of the grid, one per 10 units from start down to stop,
      /// moving down step pixels from y = 50. Spectrum and persistence views draw nine labels 15
      /// pixels apart, from ReferenceLevel to 80 below. The histogram and any other view draw
      /// eleven labels 12 pixels apart, from 100 down to 0.
      /// </summary>
      private void Spectrum_Paint(object sender, PaintEventArgs e)
      {
         Font tFont = new Font(FontFamily.GenericSerif, 8, FontStyle.Bold);

         SolidBrush tbrush = new SolidBrush(Color.White);
         StringFormat fmt = new StringFormat();
         RectangleF ButtonText = new RectangleF();

         fmt.Alignment = StringAlignment.Far;
         fmt.LineAlignment = StringAlignment.Center;

         ButtonText.X = 2;
         ButtonText.Width = 26;
         ButtonText.Height = 12;
         int ypos = 50;
         ushort gType = g.GetGridType();
         short start = 100;
         short stop = 0;
         short step = 12;

         switch(gType)
         {
            case (ushort)bagMivavanMetrics.GRIDTYPE_SPECTRUM:
            case (ushort)bagMivavanMetrics.GRIDTYPE_PERSISTANCE:
               start = ReferenceLevel;
               stop = (short)(ReferenceLevel - 80);
               step = 15;
               break;

            case (ushort)bagMivavanMetrics.GRIDTYPE_HISTOGRAM:
               start = (short)(20 * 5);
               stop = 0;
               step = 12;
               break;
         }

         for (short i = start; i >= stop; i-=10)
         {
            ButtonText.Y = ypos;

            e.Graphics.DrawString(i.ToString(), tFont, tbrush, ButtonText, fmt);

            ypos += step;
         }

         // Font, brush and format are created on every paint and disposed here once the labels are
         // drawn.
         tFont.Dispose();
         tbrush.Dispose();
         fmt.Dispose();

      }



      /// <summary>
      /// A tap outside every button sets ButtonIndex to -1 and does nothing else.
      /// </summary>
      private void UIPanel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
      {
         ButtonIndex = GetButtonIndex(e.X, e.Y);

         if (ButtonIndex == -1)
         {
            return;
         }

         HandleSelectionPanel();
      }


      /// <summary>
      /// Returns the code for the first button rectangle holding the point. On panel 3, a tap at
      /// (70, 10) lies inside button 2 (x 63 to 117, y 5 to 35) and gives 32, BTN_VIDSM. A tap at
      /// (130, 45) falls in strip 6 and gives CurrentPanel * 10 + 6.
      /// </summary>
      int GetButtonIndex(int x, int y)
      {
         Point pt = new Point(x, y);

         for (int i = 1; i <= ButtonCount; i++)
         {
            if (ButtonRect[i].Contains(pt))
            {
               return (CurrentPanel * 10) + i;
            }
         }

         return -1;	
      }


      /// <summary>
      /// Acts on ButtonIndex in two steps. The first switch matches codes ending in 1 to 4. The
      /// second looks only at the last digit, where 5 and 6 page backward and forward on any panel.
      /// </summary>
      void HandleSelectionPanel()
      {
         int LargeBtn = (ButtonIndex % 10);

         switch (ButtonIndex)
         {
            // Center, span, start and stop share one numeric dialog; NumericEntryReturn tells them
            // apart by ButtonIndex.
            case BTN_CENTER:
               UIPanel.Visible = false;
               ne = new NumericEntry(this);
               ne.Return += new NumericEntry.ReturnEventHandler(NumericEntryReturn);
               break;

            case BTN_SPAN:
               UIPanel.Visible = false;
               ne = new NumericEntry(this);
               ne.Return += new NumericEntry.ReturnEventHandler(NumericEntryReturn);
               break;

            case BTN_START:
               UIPanel.Visible = false;
               ne = new NumericEntry(this);
               ne.Return += new NumericEntry.ReturnEventHandler(NumericEntryReturn);
               break;

            case BTN_STOP:
               UIPanel.Visible = false;
               ne = new NumericEntry(this);
               ne.Return += new NumericEntry.ReturnEventHandler(NumericEntryReturn);
               break;

            case BTN_RESBW:
               UIPanel.Visible = false;
               // Fixed resolution bandwidth choices, with the current one preselected through
               // GetIndex.
               le = new LevelEntry(this, 5);
               le.AddTitle("Res BW (kHz)");
               le.AddEntry(1, 50);
               le.AddEntry(2, 100);
               le.AddEntry(3, 300);
               le.AddEntry(4, 500);
               le.AddEntry(5, 1000);
               le.SetDefault(le.GetIndex(BAG.SpecData.GetResBW()));
               le.Return += new LevelEntry.ReturnEventHandler(LevelEntryReturn);
               break;

            case BTN_REFLVL:
               UIPanel.Visible = false;
               le = new LevelEntry(this, 6);
               le.AddTitle("Ref Lvl (dBm)");
               le.AddEntry(1, -70);
               le.AddEntry(2, -60);
               le.AddEntry(3, -50);
               le.AddEntry(4, -40);
               le.AddEntry(5, -30);
               le.AddEntry(6, -20);
               le.SetDefault(le.GetIndex(BAG.SpecData.RefLevel));
               le.Return += new LevelEntry.ReturnEventHandler(LevelEntryReturn);
               break;

            case BTN_ZOOMIN:
               // Zoom in halves the span but not below 1.0; zoom out doubles it with no upper
               // clamp here.
               BAG.SetSpan(Math.Max(1.0,(BAG.SpecData.Span() / 2.0)));
               break;

            case BTN_ZOOMOUT:
               BAG.SetSpan(BAG.SpecData.Span() * 2.0);
               break;


            case BTN_SCRAVG:
               UIPanel.Visible = false;
               le = new LevelEntry(this, 20);
               le.AddTitle("Scr Avg");
               le.AddEntryRange(1, 20);
               le.SetDefault(1);
               le.Return += new LevelEntry.ReturnEventHandler(LevelEntryReturn);
               break;

            case BTN_VIDSM:
               UIPanel.Visible = false;
               le = new LevelEntry(this, 11);
               // The choices are odd multiples of the current resolution bandwidth, 1 to 21 times.
               // HandleVidSm divides back, so they become windows of 1, 3, ..., 21 samples.
               ushort vid_bw = BAG.SpecData.GetResBW();
               le.AddTitle("Video Sm (kHz)");
               le.AddEntry(1, vid_bw);
               le.AddEntry(2, vid_bw*3);
               le.AddEntry(3, vid_bw*5);
               le.AddEntry(4, vid_bw*7);
               le.AddEntry(5, vid_bw*9);
               le.AddEntry(6, vid_bw*11);
               le.AddEntry(7, vid_bw*13);
               le.AddEntry(8, vid_bw*15);
               le.AddEntry(9, vid_bw*17);
               le.AddEntry(10, vid_bw*19);
               le.AddEntry(11, vid_bw*21);
               le.SetDefault(1);
               le.Return += new LevelEntry.ReturnEventHandler(LevelEntryReturn);
               break;

            case BTN_CHPWR:
               break;

            case BTN_TRACES:
               UIPanel.Visible = false;
               tc = new TraceControl(this);
               // The dialog starts from the current trace states and reports each change to
               // TraceControlReturn.
               tc.SetMask(TraceMask);
               tc.Return += new TraceControl.ReturnEventHandler(TraceControlReturn);

               break;

            case BTN_MARKER:
               UIPanel.Visible = false;
               mc = new MarkerControl(this);
               mc.Return += new MarkerControl.ReturnEventHandler(MarkerControlReturn);
               break;

			   case BTN_DELTA:
               UIPanel.Visible = false;

			   dc = new MarkerControl(this);
			   dc.Return += new MarkerControl.ReturnEventHandler(DeltaControlReturn);
               break;

            case BTN_TRIGGER:
               UIPanel.Visible = false;
               // The trigger timer starts when the dialog opens; trc_Return can stop and restart
               // it.
               timerTrigger.Enabled = true;
               trc = new TriggerControl(this);
               trc.Return += new TriggerControl.ReturnEventHandler(trc_Return);
               break;

            case BTN_PRESETA:
               UIPanel.Visible = false;
               pa = new PresetA(this);
               pa.Return += new PresetA.ReturnEventHandler(pa_Return);
               break;
            case BTN_PRESETBG:
               UIPanel.Visible = false;
               pbg = new PresetBG(this);
               pbg.Return += new PresetBG.ReturnEventHandler(pbg_Return);
               break;


            case BTN_SPECTRUM:
               {
                  // Each view switch also resets the grid's level range: the spectrum and
                  // persistence views use ReferenceLevel and 80 below, and the histogram uses 100
                  // down to 0 counts. Invalidate redraws the matching axis labels.
                  g.SetGridType((ushort)bagMivavanMetrics.GRIDTYPE_SPECTRUM);
                  g.SetDataRangeY(ReferenceLevel, ReferenceLevel - 80);
                  Invalidate();
               }
               break;

            case BTN_PERSISTANCE:
               {
                  g.SetGridType((ushort)bagMivavanMetrics.GRIDTYPE_PERSISTANCE);
                  g.SetDataRangeY(ReferenceLevel, ReferenceLevel - 80);
                  Invalidate();
                  UIPanel.Visible = false;
                  // The persistence and histogram views open their setting dialog right after
                  // switching, preselecting the current value.
                  le = new LevelEntry(this, 20);
                  le.AddTitle("Persist Over");
                  le.AddEntryRange(1, 20);
                  le.SetDefault(PersistOver);
                  le.Return += new LevelEntry.ReturnEventHandler(LevelEntryReturn);
                  break;
               }

            case BTN_HISTOGRAM:
               {
                  g.SetGridType((ushort)bagMivavanMetrics.GRIDTYPE_HISTOGRAM);
                  g.SetDataRangeY(100, 0);
                  Invalidate();
                  UIPanel.Visible = false;
                  le = new LevelEntry(this, 8);
                  le.AddTitle("Histogram Threshold");
                  le.AddEntry(1, -90);
                  le.AddEntry(2, -80);
                  le.AddEntry(3, -70);
                  le.AddEntry(4, -60);
                  le.AddEntry(5, -50);
                  le.AddEntry(6, -40);
                  le.AddEntry(7, -30);
                  le.AddEntry(8, -20);
                  le.SetDefault(le.GetIndex(HistogramLevel));
                  le.Return += new LevelEntry.ReturnEventHandler(LevelEntryReturn);
               }
               break;
         }



         // Outside of the SWITCH because there are multiple places to transition from here
         switch (LargeBtn)
         {
            // Paging wraps: back from panel 1 goes to 6, and forward from 6 goes to 1. The strip
            // image is swapped to match.
            case 5:
               CurrentPanel--;
				   if (CurrentPanel < 1)
                  CurrentPanel = NumPanels;

               UIPanel.Image = ilPanels.Images[CurrentPanel-1];
               Invalidate();
               break;

            case 6:
               CurrentPanel++;
				   if (CurrentPanel > NumPanels)
				      CurrentPanel = 1;

               UIPanel.Image = ilPanels.Images[CurrentPanel-1];
               Invalidate();
               break;
         }
      }





      /// <summary>
      /// A positive index centres on the frequency BAG returns for that index with span 22. Index 0
      /// sets centre 2450 and span 100, and a negative index only closes the dialog. The dialog is
      /// disposed before the settings are sent.
      /// </summary>
      void pbg_Return(object sender, PresetBG.ReturnEventArgs e)
      {
         int index = e.Button;
         pbg.Dispose();
         UIPanel.Visible = true;

         if (index > 0)
         {
            BAG.SetCenterFrequency(BAG.GetFrequency((ushort)index));
            BAG.SetSpan(22);
         }
         else if (index == 0)
         {
            BAG.SetCenterFrequency(2450);
            BAG.SetSpan(100);
         }

      }


      /// <summary>
      /// Same pattern as pbg_Return, with span 20 for an index, and centre 5400 with span 800 for
      /// index 0.
      /// </summary>
      void pa_Return(object sender, PresetA.ReturnEventArgs e)
      {
         int index = e.Button;
         pa.Dispose();
         UIPanel.Visible = true;

         if (index > 0)
         {
            BAG.SetCenterFrequency(BAG.GetFrequency((ushort)index));
            BAG.SetSpan(20);
         }
         else if (index == 0)
         {
            BAG.SetCenterFrequency(5400);
            BAG.SetSpan(800);
         }
      }


      /// <summary>
      /// Decision 2 closes the dialog and leaves the timer as it is; 6 stops and 5 restarts the
      /// trigger timer while the dialog stays open.
      /// </summary>
      void trc_Return(object sender, TriggerControl.ReturnEventArgs e)
      {
         switch ( e.Decision )
         {
            case 2:
               trc.Dispose();
               UIPanel.Visible = true;
               break;

            case 6:
               timerTrigger.Enabled = false;
               break;

            case 5:
               timerTrigger.Enabled = true;
               break;
         }
      }



      /// <summary>
      /// A decision of -1 applies nothing. Decision 1 multiplies the entered value by 1000 before
      /// passing it to BAG, and decision 2 passes it unchanged. The target is picked by comparing
      /// ButtonIndex with bagSpectrumButtons values. Whatever the decision, the dialog is disposed
      /// and CurrentPanel goes back to 1.
      /// </summary>
      private void NumericEntryReturn(object sender, NumericEntry.ReturnEventArgs e)
      {
         if (e.Decision != -1)
         {
            switch (e.Decision)
            {
               case 1:
                  switch (ButtonIndex)
                  {
                     case (int)bagSpectrumButtons.CENTER:
                        BAG.SetCenterFrequency(e.Value * 1000);
                        break;

                     case (int)bagSpectrumButtons.SPAN:
                        BAG.SetSpan(e.Value * 1000);
                        break;

                     case (int)bagSpectrumButtons.START:
                        BAG.SetStart(e.Value * 1000);
                        break;

                     case (int)bagSpectrumButtons.STOP:
                        BAG.SetStop(e.Value * 1000);
                        break;
                  }
                  break;


               case 2:
                  switch (ButtonIndex)
                  {
                     case (int)bagSpectrumButtons.CENTER:
                        BAG.SetCenterFrequency(e.Value);
                        break;

                     case (int)bagSpectrumButtons.SPAN:
                        BAG.SetSpan(e.Value);
                        break;

                     case (int)bagSpectrumButtons.START:
                        BAG.SetStart(e.Value);
                        break;

                     case (int)bagSpectrumButtons.STOP:
                        BAG.SetStop(e.Value);
                        break;
                  }
                  break;
            }
         }

         ne.Dispose();
         CurrentPanel = 1;
         UIPanel.Visible = true;
      }



      /// <summary>
      /// Routes the level dialog's result by the button that opened it. Each handler reads
      /// e.Decision the same way: Return closes the dialog without applying, Restart applies
      /// e.Value and leaves the dialog open, and Both applies and closes.
      /// </summary>
      private void LevelEntryReturn(object sender, LevelEntry.ReturnEventArgs e)
      {
         switch (ButtonIndex)
         {
            case BTN_RESBW:
               HandleResBW(e);
               return;

            case BTN_REFLVL:
               HandleRefLvl(e);
               return;

            case BTN_SCRAVG:
               HandleScrAvg(e);
               return;

            case BTN_VIDSM:
               HandleVidSm(e);
               return;

            case BTN_PERSISTANCE:
               HandlePersist(e);
               return;

            case BTN_HISTOGRAM:
               HandleHistogram(e);
               return;
         }
      }





      /// <summary>
      /// Copies the states of traces 0 to 2 from the dialog, and a nonzero state makes the trace
      /// visible. A trace that goes from a nonzero state to 0 also has its points reset with
      /// InitializePoints. Only decision 2 closes the dialog; other decisions apply the states and
      /// keep it open.
      /// </summary>
      private void TraceControlReturn(object sender, TraceControl.ReturnEventArgs e)
      {
         byte prev;
         for ( Int32 trace = 0; trace < 3; trace++ )
         {
            prev = TraceMask[trace];

            TraceMask[trace] = e.State[trace];
            
            if ( TraceMask[trace] != 0 )
            {
               g.SetDataVisibility ( (ushort)trace, true );
            }
            else
            {
               g.SetDataVisibility ( (ushort)trace, false );

               if ( prev != 0 )
               {
                  g.InitializePoints((ushort)trace);
               }
            }
         }

         if ( e.Decision == 2 )
         {
            tc.Dispose();

            UIPanel.Visible = true;
         }
      }



      /// <summary>
      /// Moves the main marker. Switching it on places it at the middle bin, e.g. 49000 for a range
      /// of 48000 to 50000. Steps of one bin, or of a tenth of Range (200 bins for Range 2000), are
      /// clamped to RangeStepMin and RangeStepMax. Button -1 closes the dialog.
      /// </summary>
      private void MarkerControlReturn(object sender, MarkerControl.ReturnEventArgs e)
      {
         // Any action in the marker dialog stops tracking, except turning on track (button 4).
         MarkerTrack = false;
         switch (e.Button)
         {
            case 1:
               if (e.Status == 1)
               {
                  g.TurnMarkerOn();
                  MarkerBin = (RangeStepMin + RangeStepMax) / 2;
                  g.SetMarker(MarkerBin);
                  MarkerEnabled = true;
               }
               else
               {
                  g.TurnMarkerOff();
                  MarkerEnabled = false;
               }
               break;

            case 2:    // center
               MarkerBin = (RangeStepMin + RangeStepMax) / 2;
               g.SetMarker(MarkerBin);
               mc.Track.Pop();
               break;

            case 3:    // to peak
               MarkerBin = MaxRssiBin;
               g.SetMarker(MarkerBin);
               mc.Track.Pop();
               break;

            case 4:    // track
               if (e.Status == 1)
               {
                  MarkerBin = MaxRssiBin;
                  g.SetMarker(MarkerBin);
                  MarkerTrack = true;
               }
               else
               {
                  MarkerTrack = false;
               }
               break;

            case 6:    // left 1
               MarkerBin = Math.Max(MarkerBin - 1, RangeStepMin);
               g.SetMarker(MarkerBin);
               mc.Track.Pop();
               break;

            case 8:    // right 1
               MarkerBin = Math.Min(MarkerBin + 1, RangeStepMax);
               g.SetMarker(MarkerBin);
               mc.Track.Pop();
               break;

            case 5:    // left 10%
               MarkerBin = Math.Max(RangeStepMin, MarkerBin - (Range / 10u));
               g.SetMarker(MarkerBin);
               mc.Track.Pop();
               break;

            case 7:    // right 10%
               MarkerBin = Math.Min(RangeStepMax, MarkerBin + (Range / 10u));
               g.SetMarker(MarkerBin);
               mc.Track.Pop();
               break;
         }



         if (e.Button == -1)
         {
            mc.Dispose();
            UIPanel.Visible = true;
         }

      }

      /// <summary>
      /// Same handling as MarkerControlReturn, applied to the delta marker, its dialog dc and
      /// DeltaTrack.
      /// </summary>
      private void DeltaControlReturn(object sender, MarkerControl.ReturnEventArgs e)
      {
         DeltaTrack = false;
         switch (e.Button)
         {
            case 1:
               if (e.Status == 1)
               {
                  g.TurnDeltaOn();
                  DeltaBin = (RangeStepMin + RangeStepMax) / 2;
                  g.SetDelta(DeltaBin);
                  DeltaEnabled = true;

               }
               else
               {
                  g.TurnDeltaOff();
                  DeltaEnabled = false;
               }
               break;

            case 2:
               DeltaBin = (RangeStepMin + RangeStepMax) / 2;
               g.SetDelta(DeltaBin);
               dc.Track.Pop();
               break;

            case 3:
               DeltaBin = MaxRssiBin;
               g.SetDelta(DeltaBin);
               dc.Track.Pop();
               break;

            case 4:
               if (e.Status == 1)
               {
                  DeltaBin = MaxRssiBin;
                  g.SetDelta(DeltaBin);
                  DeltaTrack = true;
               }
               else
               {
                  DeltaTrack = false;
               }
               break;

            case 6:
               DeltaBin = Math.Max(DeltaBin - 1, RangeStepMin);
               g.SetDelta(DeltaBin);
               dc.Track.Pop();
               break;

            case 8:
               DeltaBin = Math.Min(DeltaBin + 1, RangeStepMax);
               g.SetDelta(DeltaBin);
               dc.Track.Pop();
               break;

            case 5:
               DeltaBin = Math.Max(RangeStepMin, DeltaBin - (Range / 10));
               g.SetDelta(DeltaBin);
               dc.Track.Pop();
               break;

            case 7:
               DeltaBin = Math.Min(RangeStepMax, DeltaBin + (Range / 10));
               g.SetDelta(DeltaBin);
               dc.Track.Pop();
               break;
         }

         if (e.Button == -1)
         {
            dc.Dispose();
            UIPanel.Visible = true;
         }

      }

      private void HandleResBW(LevelEntry.ReturnEventArgs e)
      {
         switch (e.Decision)
         {
            case (int)bagLevelEntry.Return:
               le.Dispose();
               UIPanel.Visible = true;
               break;

            case (int)bagLevelEntry.Restart:
               BAG.SetResBW((ushort)e.Value);
               break;


            case (int)bagLevelEntry.Both:
               BAG.SetResBW((ushort)e.Value);
               le.Dispose();
               UIPanel.Visible = true;
               break;
         }
      }

      /// <summary>
      /// Sends the level to BAG only; ReferenceLevel changes when Update sees the new level in the
      /// data.
      /// </summary>
      private void HandleRefLvl(LevelEntry.ReturnEventArgs e)
      {
         switch (e.Decision)
         {
            case (int)bagLevelEntry.Return:
               le.Dispose();
               UIPanel.Visible = true;
               break;

            case (int)bagLevelEntry.Restart:
               BAG.SetRefLvl((short)e.Value);
               break;

            case (int)bagLevelEntry.Both:
               BAG.SetRefLvl((short)e.Value);
               le.Dispose();
               UIPanel.Visible = true;
               break;
         }
      }

      /// <summary>
      /// A smaller window takes effect at each index on its next sample, when UpdateScreenAverage
      /// trims the extra history.
      /// </summary>
      private void HandleScrAvg(LevelEntry.ReturnEventArgs e)
      {
         switch (e.Decision)
         {
            case (int)bagLevelEntry.Return:
               le.Dispose();
               UIPanel.Visible = true;
               break;

            case (int)bagLevelEntry.Restart:
               ScreenAverages = (ushort)e.Value;
               break;

            case (int)bagLevelEntry.Both:
               ScreenAverages = (ushort)e.Value;
               le.Dispose();
               UIPanel.Visible = true;
               break;
         }
      }

      /// <summary>
      /// The chosen bandwidth is divided by the current resolution bandwidth to get the window in
      /// samples: 700 kHz at 100 kHz gives 7.
      /// </summary>
      private void HandleVidSm(LevelEntry.ReturnEventArgs e)
      {
         switch (e.Decision)
         {
            case (int)bagLevelEntry.Return:
               le.Dispose();
               UIPanel.Visible = true;
               break;

            case (int)bagLevelEntry.Restart:
               VideoSmoothing = (ushort)(e.Value / BAG.SpecData.GetResBW());
               break;

            case (int)bagLevelEntry.Both:
               VideoSmoothing = (ushort)(e.Value / BAG.SpecData.GetResBW());
               le.Dispose();
               UIPanel.Visible = true;
               break;
         }
      }

      /// <summary>
      /// As with averaging, a smaller window trims each bin's history on its next sample, and a
      /// value of 1 bypasses the history.
      /// </summary>
      private void HandlePersist(LevelEntry.ReturnEventArgs e)
      {
         switch (e.Decision)
         {
            case (int)bagLevelEntry.Return:
               le.Dispose();
               UIPanel.Visible = true;
               break;

            case (int)bagLevelEntry.Restart:
               PersistOver = (ushort)e.Value;
               break;

            case (int)bagLevelEntry.Both:
               PersistOver = (ushort)e.Value;
               le.Dispose();
               UIPanel.Visible = true;
               break;
         }
      }

      /// <summary>
      /// Flags already stored are not recounted under the new threshold.
      /// </summary>
      private void HandleHistogram(LevelEntry.ReturnEventArgs e)
      {
         switch (e.Decision)
         {
            case (int)bagLevelEntry.Return:
               le.Dispose();
               UIPanel.Visible = true;
               break;

            case (int)bagLevelEntry.Restart:
               HistogramLevel = (short)e.Value;
               break;

            case (int)bagLevelEntry.Both:
               HistogramLevel = (short)e.Value;
               le.Dispose();
               UIPanel.Visible = true;
               break;
         }
      }



      private void timerTrigger_Tick(object sender, System.EventArgs e)
      {
         if (BAG.TriggerOn)
         {
            if (BAG.TriggerWaiting)
            {
               if (TriggerCounter == 10)
               {
                  g.SetTextLine(1, "     ..... WAITING FOR TRIGGER .....     ");
                  g.Invalidate();
               }
               else
               {
                  TriggerCounter++;
               }
            }
            else
            {
               g.SetTextLine(1, "");
               BAG.TriggerWaiting = true;
               TriggerCounter = 0;
            }
         }
      }



      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         // timerTrigger is not in components; it must not tick on the disposed grid.
         timerTrigger.Enabled = false;
         base.Dispose(disposing);
      }



      /// <summary>
      /// Builds the info label, the 240 by 60 button strip with its tap handler, the six panel
      /// images in the order CurrentPanel - 1 indexes them, and the trigger timer. It also hooks
      /// Paint and KeyDown.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Spectrum));
         this.lInfo = new System.Windows.Forms.Label();
         this.UIPanel = new System.Windows.Forms.PictureBox();
         this.ilPanels = new System.Windows.Forms.ImageList();
         this.timerTrigger = new System.Windows.Forms.Timer();
         this.SuspendLayout();

         // lInfo
         this.lInfo.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
         this.lInfo.ForeColor = System.Drawing.Color.White;
         this.lInfo.Location = new System.Drawing.Point(6, 185);
         this.lInfo.Name = "lInfo";
         this.lInfo.Size = new System.Drawing.Size(234, 17);
         this.lInfo.Text = "2450 MHz, 50 kHz step";
         this.lInfo.TextAlign = System.Drawing.ContentAlignment.TopCenter;

         // UIPanel
         this.UIPanel.Image = ((System.Drawing.Image)(resources.GetObject("UIPanel.Image")));
         this.UIPanel.Location = new System.Drawing.Point(0, 205);
         this.UIPanel.Name = "UIPanel";
         this.UIPanel.Size = new System.Drawing.Size(240, 60);
         this.UIPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.UIPanel_MouseDown);

         // ilPanels
         this.ilPanels.ImageSize = new System.Drawing.Size(240, 60);
         this.ilPanels.Images.Clear();
         this.ilPanels.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
         this.ilPanels.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
         this.ilPanels.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
         this.ilPanels.Images.Add(((System.Drawing.Image)(resources.GetObject("resource3"))));
         this.ilPanels.Images.Add(((System.Drawing.Image)(resources.GetObject("resource4"))));
         this.ilPanels.Images.Add(((System.Drawing.Image)(resources.GetObject("resource5"))));

         // timerTrigger
         this.timerTrigger.Tick += new System.EventHandler(this.timerTrigger_Tick);

         // Spectrum
         this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
         this.BackColor = System.Drawing.Color.Green;
         this.Controls.Add(this.UIPanel);
         this.Controls.Add(this.lInfo);
         this.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
         this.Name = "Spectrum";
         this.Size = new System.Drawing.Size(240, 265);
         this.Paint += new System.Windows.Forms.PaintEventHandler(this.Spectrum_Paint);
         this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Spectrum_KeyDown);
         this.ResumeLayout(false);
      }
   }
}
