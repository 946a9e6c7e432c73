/*
 * Holds the settings for one spectrum sweep and turns requests given as frequencies into a start
 * bin and a bin count. LoadRf must be called first. The Set methods and AdjustSpan use the loaded
 * RF object to normalize frequencies, convert between frequencies and step counts, and keep spans
 * inside one band, and Validate returns -1 without it. CreatePacket then writes the sweep fields
 * into a byte buffer.
 */
using System;

namespace Mivavan
{
    public class SpectrumParms
    {
        public uint CenterHz = 2450000000;
        public uint SpanHz = 100000000;
        public uint StartHz = 2400000000;
        public uint StopHz = 2500000000;
        public ushort Flags = 12;
        public ushort TriggerDelay = 0;
        public short TriggerPower = -80;
        public bool Trigger = false;
        public short RefLevel = -70;

        public byte Ranges = 1; //Desired number of independent sweeps (which are then combined, most of the time should be 1 )

        public uint StartBin = 48000;
        public uint NumberOfBins = 2000;
        public ushort Stride = 1;
        public ushort Samples = 800;
        public ushort ResBW = 100;  //Collecting Data ResBW

        private RF Rf; //when loaded overrides current BAG.Rf

        public SpectrumParms() { }
        public SpectrumParms(SpectrumParms sp) { }

        public void LoadRf(ref RF rf) { Rf = rf; }
        //Checks for valid frequency range
        public int Validate()
        {
            if (Rf == null) return -1;
            if (Rf.InBand(StartBin / 4) == false) return -1;
            // With the defaults, 48000 + 2000 * 1 = 50000, so InBand is checked at 12000 and at
            // 12500.
            uint Stop = StartBin + NumberOfBins * Stride;
            if (Rf.InBand(Stop / 4) == false) return -1;
            return 0; //Okay
        }

        /// <summary>
        /// Writes 21 bytes starting at offset: Flags, TriggerPower, TriggerDelay and RefLevel (2
        /// bytes each), Ranges (1), StartBin and NumberOfBins (4 each), then Stride and Samples (2
        /// each). It returns the index just past them, e.g. 21 for offset 0, and data must already
        /// be that long.
        /// </summary>
        public int CreatePacket(ref byte[] data, short offset)
        {
            short index = offset;
            Toolbox.ToBytes(Flags, ref data, index); index += sizeof(ushort);
            Toolbox.ToBytes(TriggerPower, ref data, index); index += sizeof(short);
            Toolbox.ToBytes(TriggerDelay, ref data, index); index += sizeof(ushort);
            Toolbox.ToBytes(RefLevel, ref data, index); index += sizeof(short);
            data[index] = Ranges; index++;
            
            Toolbox.ToBytes(StartBin, ref data, index); index += sizeof(uint);
            Toolbox.ToBytes(NumberOfBins, ref data, index); index += sizeof(uint);
            Toolbox.ToBytes(Stride, ref data, index); index += sizeof(ushort);
            Toolbox.ToBytes(Samples, ref data, index); index += sizeof(ushort);

            return index;
        }

        /// <summary>
        /// Snaps the requested center and keeps the current span, shrunk to fit the band around the
        /// new center. It then rebuilds the bins centered on that frequency. NumberOfBins / 2
        /// truncates, so 2001 bins at stride 1 start 1000 bins below the center bin.
        /// </summary>
        public void SetCenterFrequency(double RequestedCenter)
        {
            double NewCenter = Rf.Normalize(RequestedCenter,1);
            double OriginalSpan = Rf.MHz(NumberOfBins * Stride);
            double NewSpan = AdjustSpan(NewCenter, OriginalSpan);
            uint newCenterBin = Rf.StepCount(NewCenter);
            NumberOfBins = Rf.StepCount(NewSpan) / Stride;
            StartBin = newCenterBin - ((NumberOfBins / 2) * Stride);
        }

        /// <summary>
        /// Clamps each edge to the band of the center, then takes the smallest of the old span and
        /// twice each side, so the span stays symmetric about the center. For example, a center of
        /// 2440 and a span of 100, with the low edge clamped to 2400, gives 80.
        /// </summary>
        public double AdjustSpan(double NewCenter, double OldSpan)
        {
            double LowestFrequency = Rf.Normalize(NewCenter - OldSpan / 2, 0);
            double HighestFrequency = Rf.Normalize(NewCenter + OldSpan / 2, 0);

            if (!Rf.SameBand(NewCenter, LowestFrequency)) LowestFrequency = Rf.LeftRail(NewCenter);
            if (!Rf.SameBand(NewCenter, HighestFrequency)) HighestFrequency = Rf.RightRail(NewCenter);

            double LeftSpan = NewCenter - LowestFrequency;
            double RightSpan = HighestFrequency - NewCenter;
            double NewSpan = OldSpan;
            if (LeftSpan * 2 < NewSpan) NewSpan = LeftSpan * 2;
            if (RightSpan * 2 < NewSpan) NewSpan = RightSpan * 2;
            return NewSpan;
        }

        public void SetTriggerOn()
        {
            // Sets the low two flag bits, so the default 12 becomes 15; SetTriggerOff clears them
            // again, giving 12.
            Flags |= 3;
            Trigger = true;
        }
        public void SetTriggerOff()
        {
            Flags &= 0xFFFC;
            Trigger = false;
        }
        public void SetTriggerValue(short power)
        {
            TriggerPower = power;
        }
        public void SetTriggerDelay(ushort delay)
        {
            TriggerDelay = delay;
        }
        public void SetSpan(double RequestedSpan)
        {
            double OldSpan = Rf.MHz(NumberOfBins * Stride);
            // The current center is recovered as the start bin's frequency plus half the current
            // span, and the requested span is then clamped around it.
            double OldCenter = Rf.MHz(StartBin) + OldSpan / 2;
            double NewSpan = AdjustSpan(OldCenter, RequestedSpan);
            uint NewCenterBin = Rf.StepCount(OldCenter);
            NumberOfBins = Rf.StepCount(NewSpan) / Stride;
            StartBin = NewCenterBin - ((NumberOfBins / 2) * Stride);
        }
        public void SetStart(double RequestedStart)
        {
            double NewStart = Rf.Normalize(RequestedStart, 0, 2);
            // AdjustStop keeps the stop at least 2 above the new start, after normalization, and
            // never below the current end. The division drops any leftover steps short of a full
            // stride.
            double NewStop = AdjustStop(NewStart);
            StartBin = Rf.StepCount(NewStart);
            NumberOfBins = (Rf.StepCount(NewStop) - StartBin) / Stride;
        }
        public double AdjustStart(double NewStop)
        {
            double StartOfTune = Rf.MHz(StartBin);
            double StartIfMinSpan = Rf.Normalize(NewStop - 2, 0, 2);
            return Math.Min(StartIfMinSpan, StartOfTune);
        }
        public double AdjustStop(double NewStart)
        {
            double EndOfTune = Rf.MHz(StartBin + NumberOfBins * Stride);
            double StopIfMinSpan = Rf.Normalize(NewStart + 2, 2, 0);
            return Math.Max(StopIfMinSpan, EndOfTune);
        }
        public void SetStop(double RequestedStop)
        {
            double NewStop = Rf.Normalize(RequestedStop, 2, 0);
            // Mirrors SetStart: AdjustStart keeps the start at least 2 below the new stop and no
            // higher than the current start.
            double NewStart = AdjustStart(NewStop);
            StartBin = Rf.StepCount(NewStart);
            NumberOfBins = (Rf.StepCount(NewStop) - StartBin) / Stride;
        }

        public void SetResBW(ushort value)
        {
            // Samples comes from the table below, and any value not listed there maps to 1600
            // samples.
            Samples = ResBW_To_Samples(value);
            ResBW = value;
        }

        public void SetRefLvl(short value)
        {
            RefLevel = value;
        }

        /// <summary>
        /// The inverse of ResBW_To_Samples, in which any sample count not in the table gives 50.
        /// </summary>
        private ushort Samples_To_ResBW(int value)
        {
            switch (value) 
            {		
			    case 80: return 1000;
			    case 160: return 500;
			    case 267: return 300;
			    case 800: return 100;
			    case 1600: return 50;
			    default: return 50;
            }
        }

        private ushort ResBW_To_Samples(int value)
        {
            switch (value) 
            {		
			    case 1000: return 80;
			    case 500: return 160;
			    case 300: return 267;
			    case 100: return 800;
			    case 50: return 1600;
			    default: return 1600;
            }
        }
    }
}
