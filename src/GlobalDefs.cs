/*
 * Holds the data models that received records are turned into. PacketData decodes a frame's
 * control and capability words into flag fields as soon as they are assigned. SpectrumData parses
 * a spectrum record's fixed header and sample block, tracks the strongest sample, and works out
 * the center and span of the range. Samples arrive as signed 16-bit values scaled by 16 and are
 * stored divided back down. The enums give display and button choices numeric values, some taken
 * from BAG and Grid constants.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Mivavan
{
    public class PacketData
    {
        public string strSSID;
        public string strManufacturer;
        public byte rate;
        public short rssi;
        public byte type;
        public byte flags;
        public ushort packet_length;

        public const int TYPE_AP = 0;
        public const int TYPE_STA = 1;
        public const int PT_OTHER = -1;
        public const int PT_MGMT_BEACON = 0;
        public const int PT_MGMT_PROBE_REQUEST = 1;
        public const int PT_MGMT_PROBE_RESPONSE = 2;
        public const byte DEMOD_TYPE_DSSS = 0;
        public const byte DEMOD_TYPE_OFDM = 1;

        public bool ess, ibss, auth, Wep, Ap;

        public byte to_ds;
        public byte from_ds;

        public ushort fc;
        /// <summary>
        /// Setting this decodes fc into packet_type, Wep, to_ds and from_ds in one pass. Bits 2–3
        /// give the frame type and bits 4–7 the subtype, and only type 0 is classified further.
        /// Example: 0x0080 gives ctl 0 and subtype 8, so PT_MGMT_BEACON. 0x4108 gives ctl 2, so
        /// PT_OTHER, with Wep true, to_ds 1 and from_ds 0.
        /// </summary>
        public ushort frame_control
        {
            set
            {
                fc = value;
                // Reset first, because when ctl is not 0 the switch below never runs and
                // packet_type must still end as PT_OTHER.
                this.packet_type = PT_OTHER;
                int ctl = (fc & 0x000c) / 4;
                int subtype = (fc & 0x00f0) / 16;
                if (ctl == 0)
                {
                    switch (subtype)
                    {
                        case 8: this.packet_type = PT_MGMT_BEACON; break;
                        case 5: this.packet_type = PT_MGMT_PROBE_RESPONSE; break;
                        case 4: this.packet_type = PT_MGMT_PROBE_REQUEST; break;
                        default: this.packet_type = PT_OTHER; break;
                    }
                }

                // Wep is written both ways here, while the capabilities setter can only set it, so
                // whichever property is assigned last decides Wep.
                if ((fc & 0x4000) != 0)
                    Wep = true;
                else Wep = false;

                to_ds = (byte)((fc & 0x100) >> 8);
                from_ds = (byte)((fc & 0x200) >> 9);
            }
            get
            {
                return fc;
            }
        }

        public byte channel;

        public ushort cap;        
        /// <summary>
        /// Bit 0 sets ess and bit 1 sets ibss. AdHoc is simply the inverse of ess, so a value with
        /// neither bit set still counts as AdHoc. Example: 0x0011 gives ess true, AdHoc false and
        /// Wep true. 0x0002 gives ibss and AdHoc true.
        /// </summary>
        public ushort capabilities
        {
            set
            {
                cap = value;
                if ((cap & 0x0001) != 0)
                    ess = true;
                else
                    ess = false;
                if ((cap & 0x0002) != 0)
                    ibss = true;
                else
                    ibss = false;
                if (ess == false)
                    AdHoc = true;
                else AdHoc = false;
                // A clear bit leaves Wep as frame_control or an earlier assignment left it.
                if ((cap & 0x0010) != 0)
                    Wep = true;

            }
            get
            {
                return cap;
            }
        }

        public bool AdHoc;

        /// <summary>
        /// The default constructor fills only index 0; the other two entries stay null until
        /// assigned.
        /// </summary>
        public string[] strAddress = new string[3];
        public string typestr = "";

        public byte[] mac = new byte[6];

        public int packet_type = PT_OTHER;

        /// <summary>
        /// The address strings and mac bytes are copied element by element into this instance's own
        /// arrays, so later changes to mi's arrays are not seen here.
        /// </summary>
        public PacketData(PacketData mi)
        {
            this.channel = mi.channel;
            mi.strAddress.CopyTo(this.strAddress, 0);
            mi.mac.CopyTo(this.mac, 0);
            this.rssi = mi.rssi;
            this.strManufacturer = mi.strManufacturer;
            this.strSSID = mi.strSSID;
            this.type = mi.type;
            this.auth = mi.auth;
            this.Ap = mi.Ap;
        }

        /// <summary>
        /// Starting values: rssi -120, empty names, channel 0, TYPE_AP with Ap false and auth true.
        /// </summary>
        public PacketData()
        {
            strAddress[0] = "00-00-00-00-00-00";
            strSSID = "";
            strManufacturer = "";
            rssi = -120;
            channel = 0;
            type = TYPE_AP;
            Ap = false;
            auth = true;
            mac.Initialize();
        }
    }

    /// <summary>
    /// Created with every sample at -120, so bins no Load has reached read -120.
    /// </summary>
    public class SpectrumData
    {
       /// <summary>
       /// Static, so it is shared by all instances. It fixes the rssi array length when an instance
       /// is created and caps how many samples one Load can store.
       /// </summary>
       public static int size = 20000;
        public byte RangeIndex;
        public uint StartBin = 48000;
        public uint TotalBins = 1000;
        public ushort Stride = 1;
        public ushort ResBW = 16000;
        public short TriggerPower = -80;
        public ushort TriggerDelay = 0;
        public short RefLevel = -40;
        public ushort Flags = 0x0000;
        public uint FirstBin = 48000;
        public ushort Length = 200;
        public short[] rssi = new short[size];
        public RF Radio = new RF();
        public double PeakFrequency = 2222;
        public int PeakRSSI = -22;
        /// <summary>
        /// Takes sd's rssi array by reference, so samples loaded into either instance appear in
        /// both. No other field is taken from sd.
        /// </summary>
        public SpectrumData(SpectrumData sd)
        {
            this.rssi = sd.rssi;
        }
        public SpectrumData() 
        {
            for (int i = 0; i < size; i++)
            {
                rssi[i] = -120;
            }
        
        }
        /// <summary>
        /// Range values from the previous Load, saved at its start so RangeChanged can compare
        /// against them.
        /// </summary>
        uint OldStartBin, OldTotalBins;
        ushort OldStride;
        public bool RangeChanged;
        public bool TriggerData;
        /// <summary>
        /// Reads RangeIndex (1 byte), StartBin and TotalBins (4 each), then Stride, ResBW,
        /// TriggerPower, TriggerDelay, RefLevel and Flags (2 each), FirstBin (4) and Length (2).
        /// That makes a 27-byte header, followed by Length 16-bit samples. Values come from
        /// BitConverter, so they are in the machine's byte order. Any exception ends the load
        /// silently, for example data ending early or Length above size, and fields read before it
        /// keep their new values.
        /// </summary>
        public void Load(byte[] data,uint length)
        {
            try
            {
           OldStartBin = StartBin;
            OldTotalBins = TotalBins;
            OldStride = Stride;
            int ptr = 0;
            RangeIndex = data[ptr]; ptr++;
            StartBin = BitConverter.ToUInt32(data, ptr); ptr += 4;
            TotalBins = BitConverter.ToUInt32(data, ptr); ptr += 4;
            Stride = BitConverter.ToUInt16(data, ptr); ptr += 2;
            ResBW = BitConverter.ToUInt16(data, ptr); ptr += 2;
            TriggerPower = BitConverter.ToInt16(data, ptr); ptr += 2;
            TriggerDelay = BitConverter.ToUInt16(data, ptr); ptr += 2;
            RefLevel = BitConverter.ToInt16(data, ptr); ptr += 2;
            Flags = BitConverter.ToUInt16(data, ptr); ptr += 2;
            FirstBin = BitConverter.ToUInt32(data, ptr); ptr += 4;
            Length = BitConverter.ToUInt16(data, ptr); ptr += 2;
            // Either of the two lowest Flags bits marks trigger data; Flags 0x0002, for example,
            // sets TriggerData.
            if ((Flags & 3) != 0)
                TriggerData = true;
            else
                TriggerData = false;
            // Only a record whose FirstBin equals StartBin restarts the peak search. Records for
            // later parts of the range keep comparing against the peak found so far.
            if(FirstBin==StartBin)
            {
                PeakFrequency = 0;
                PeakRSSI = -150;
            }
            for (uint i = 0; i < Length; i++)
            {
                rssi[i] = BitConverter.ToInt16(data, ptr);
                // Integer division truncates toward zero, so a raw -1445 is stored as -90.
                rssi[i] /= 16;
               
                    // The comparison is strict, so among equal levels the earliest bin keeps the
                    // peak.
                    if (rssi[i] > PeakRSSI)
                    {
                        PeakRSSI = rssi[i];
                        // Bins are 0.05 units wide and Stride bins apart. With FirstBin 48000,
                        // Stride 1 and i = 1, the peak is at 48001 * 0.05 = 2400.05.
                        PeakFrequency = (FirstBin + i * Stride) * 0.05;
                    }
                ptr += 2;
            }
            // With StartBin 48000, TotalBins 200 and Stride 1: center = (48000 + 100) * 0.05 =
            // 2405, and span = 200 * 1 * 0.05 = 10.
            double center = (StartBin + (TotalBins * Stride / 2)) * 0.05;
            double span = (TotalBins * Stride * 0.05);
            CenterF = center;
            SpanF = span;
            
            // RangeChanged is true when StartBin, TotalBins or Stride differ from the previous
            // Load. The first Load compares against the field defaults. So a record with StartBin
            // 48000, TotalBins 200 and Stride 1 reports true the first time and false on repeats.
            if (OldStartBin != StartBin)
            {
                RangeChanged = true;
            }
            else
                if (OldTotalBins != TotalBins)
                {
                    RangeChanged = true;
                }
                else
                    if (OldStride != Stride)
                    {
                        RangeChanged = true;
                    }
                    else
                        RangeChanged = false;
            }
            catch { }
        }

        /// <summary>
        /// Written only by Load, so Center() and Span() return 0 until a Load gets that far.
        /// </summary>
        private double CenterF;
        private double SpanF;
        public double Center()
        {
            return CenterF;
        }
        public double Span()
        {
            return SpanF;
        }
        public int GetSize()
        {
            return size;
        }
        /// <summary>
        /// Maps the five listed ResBW codes to other values. Any other code, including the default
        /// 16000, gives 0.
        /// </summary>
        public ushort GetResBW()
        {
            switch (ResBW)
            {
                case 80: return 1000;
                case 160: return 500;
                case 267: return 300;
                case 800: return 100;
                case 1600: return 50;
                default: return 0;
            }
        }
    }
    public enum bagOperationMode
    {
        Spectrum = BAG.SPECTRUM_MODE
    }

    /// <summary>
    /// The first three values take whatever Grid defines, while the last two are fixed numbers.
    /// </summary>
    public enum bagMivavanMetrics
    {
        GRIDTYPE_SPECTRUM = Grid.GT_DEFAULT,
        GRIDTYPE_PERSISTANCE = Grid.GT_PERSISTANCE,
        GRIDTYPE_HISTOGRAM = Grid.GT_HISTOGRAM,
        GRIDTYPE_CONSTELLATION = 4,
        GRIDTYPE_EYE = 5
    }

    public enum bagSpectrumButtons
    {
        CENTER = 11,
        SPAN = 12,
        START = 13,
        STOP = 14
    }

    /// <summary>
    /// LevelEntry's Decision values: cancel, step, OK.
    /// </summary>
    public enum bagLevelEntry
    {
        Return = -1,
        Restart = 1,
        Both = 2
    }
}
