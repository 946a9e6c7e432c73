/*
 * Produces synthetic records on a background thread at roughly 100 ms intervals, choosing
 * spectrum, packet or single-packet content from BAG.SimMode. Each generator writes a payload
 * whose first byte is a record ID and passes it to Parser.Format. It then feeds Parser.RecordOut
 * back through Parser byte by byte, raising NewRecord for each record that completes. Parser is
 * used only through static members, so its state is shared with any other code using it. NewRecord
 * handlers run on the generator thread. The two packet generators share mac_ctr, which cycles
 * through five variants.
 */
using System;
using System.Threading;

namespace Mivavan
{
    class Simulator
    {
        #region Event Handling
        public delegate void RecordEventHandler(object sender, RecordEventArgs e);

        /// <summary>
        /// Carries one completed record from the parser to NewRecord handlers.
        /// </summary>
        public class RecordEventArgs : EventArgs
        {
            private byte id;
            private byte[] data;
            private uint length;

            public RecordEventArgs(byte id, byte[] data, uint length)
            {
                this.id = id;
                this.length = length;
                // A copy of the whole record buffer: the parser's is cleared for the next record.
                this.data = new byte[data.Length];
                data.CopyTo(this.data, 0);
            }

            public int ID
            {
                get
                {
                    return id;
                }
            }

            public uint Length
            {
                get
                {
                    return length;
                }
            }

            /// <summary>
            /// The whole buffer from the parser is kept here, so Length, not Data.Length, gives the
            /// record's size.
            /// </summary>
            public byte[] Data
            {
                get
                {
                    return data;
                }
            }

        }

        /// <summary>
        /// Raised once per completed record, synchronously, on the generator thread.
        /// </summary>
        public event RecordEventHandler NewRecord;

        /// <summary>
        /// With no handler attached the record is simply dropped.
        /// </summary>
        protected virtual void OnNewRecord(RecordEventArgs e)
        {
            if (NewRecord != null)
                NewRecord(this, e);
        }
        #endregion


        public int mode;
        /// <summary>
        /// Selects the packet variant, 0 to 4. Both packet generators advance it, so switching
        /// between modes 0 and 2 continues the cycle where it stood.
        /// </summary>
        private int mac_ctr = 0;
        
        /// <summary>
        /// Replaced by GenerateMultipath and read right after by GenerateSinglePacket.
        /// </summary>
        short[] multipath;
        /// <summary>
        /// The thread starts at once, so records are produced as soon as an instance exists. Any
        /// produced before a handler is attached to NewRecord are lost.
        /// </summary>
        public Simulator()
        {
            Thread gen = new Thread(new ThreadStart(Generate));
            // Marked as background so this endless loop does not keep the process alive after the
            // foreground threads end.
            gen.IsBackground = true;
            gen.Start();
        }

        /// <summary>
        /// Runs until the application exits, on the background thread started in the constructor,
        /// and produces one batch every 100 ms. BAG.SimMode is read again on each pass, so a mode
        /// change takes effect on the next tick. Values other than 0, 1 and 2 only sleep.
        /// </summary>
        private void Generate()
        {
            while (true)
            {
                switch (BAG.SimMode)
                {
                    case 0:
                        GeneratePacket();
                        break;
                    case 1:
                        GenerateSpectrum();
                        break;
                    case 2:
                        GenerateSinglePacket();
                        break;
                    default:
                        break;
                }
                // The sleep follows the work, so the real interval is 100 ms plus generation time.
                Thread.Sleep(100);
                
            }
        }

        /// <summary>
        /// Runs the formatted bytes through the parser as if they had arrived one at a time.
        /// Resetting first drops any partial record left from earlier input. Resetting after each
        /// completed record lets several records in one buffer each be reported. Only the first
        /// count bytes are parsed.
        /// </summary>
        private void TriggerEvent(ref byte[] b, int count)
        {
            Parser.Reset();
            for (int i = 0; i < count; i++)
            {
                Parser.Process(b[i]);
                if (Parser.RecordComplete())
                {
                    // The args are built before the Reset below, so they capture this record's ID,
                    // data and length.
                    OnNewRecord(new RecordEventArgs(Parser.RecordID, Parser.RecordData, Parser.RecordLength));
                    Parser.Reset();
                }
            }
        }

        /// <summary>
        /// Writes fields in the same order and sizes that SpectrumData.Load reads them, after a
        /// leading record ID byte. With length 200 the payload is 1 + 27 + 400 = 428 bytes, inside
        /// the 430-byte buffer. Each field is written at ptr, and ptr then advances by that field's
        /// size; a wrong advance would shift every later field.
        /// </summary>
        private void GenerateSpectrum()
        {
            short level;
            byte range = 1;
            uint psbin = 48000;
            uint ptbin = 200;
            ushort stride = 1;
            ushort resbw = 160;
            short trigpow = -80;
            ushort trigdelay = 0;
            short refl = -20;
            ushort flags = 0x0;
            // Equal to psbin, so every record starts at the range start, and a loader comparing
            // FirstBin with StartBin restarts its peak search each time.
            uint firstbin = psbin;
            ushort length = 200;
            // Only the first length bytes of this random block are used.
            byte[] r = new byte[2001];
            byte[] buf = new byte[30 + length * 2];
            short ptr = 0;
            buf[ptr] = BAG.rspSpectrumData;
            ptr++;
            buf[ptr] = range;
            ptr++;
            Toolbox.ToBytes(psbin, ref buf, ptr);
            ptr += 4;
            Toolbox.ToBytes(ptbin, ref buf, ptr);
            ptr += 4;
            Toolbox.ToBytes(stride, ref buf, ptr);
            ptr += 2;
            Toolbox.ToBytes(resbw, ref buf, ptr);
            ptr += 2;
            Toolbox.ToBytes(trigpow, ref buf, ptr);
            ptr += 2;
            Toolbox.ToBytes(trigdelay, ref buf, ptr);
            ptr += 2;
            Toolbox.ToBytes(refl, ref buf, ptr);
            ptr += 2;
            Toolbox.ToBytes(flags, ref buf, ptr);
            ptr += 2;
            Toolbox.ToBytes(firstbin, ref buf, ptr);
            ptr += 4;
            Toolbox.ToBytes(length, ref buf, ptr);
            ptr += 2;

            Random myRandom = new Random();
            myRandom.NextBytes(r);
            for (int i = 0; i < length; i++)
            {
                // Integer math maps r from 0 to 255 onto -100 through -90. For r 0: -2550 / 255 -
                // 90 = -100. For r 255: 0 - 90 = -90.
                level = (short)((r[i] - 255) * 10 / 255 - 90);
                // With length 200 this raises samples 51 to 149, the middle half, by 30 before the
                // shape term is added.
                if (i > (length / 4) && i < (3 * length / 4))
                {
                    level += 30;
                    int offset = i - (length / 2);
                    // Shapes the hump as 20*log10|sin(u)/u| with u = pi*offset/50. At offset = 25, u =
                    // pi/2 and the ratio is 0.637, about -3.9 dB, which the cast below truncates
                    // to -3.
                    double shape = 20 * Math.Log10(Math.Abs(Math.Sin(Math.PI * offset / (length / 4.0)) / (Math.PI * offset / (length / 4.0))));
                    level += (short)shape;
                }
                // Scaled by 16 to match the division in SpectrumData.Load; -60, for example, is
                // written as -960.
                level *= 16;
                Toolbox.ToBytes(level, ref buf, ptr);
                ptr += 2;
            }

            // Format's result in Parser.RecordOut and RecordOutLength is consumed on the next
            // line, so no other Format call may come between the two.
            Parser.Format(buf, (uint)ptr);
            TriggerEvent(ref Parser.RecordOut, (int)Parser.RecordOutLength);
        }

        /// <summary>
        /// Writes the record ID, then frame_control, rssi, channel, flags, packet_length and
        /// capabilities. Next come three six-byte groups, of which only the middle one depends on
        /// mac_ctr, then duration_id, a variable run chosen by mac_ctr and five trailing bytes.
        /// Each call produces the next of five variants, so the sequence repeats after five calls.
        /// </summary>
        private void GeneratePacket()
        {

            ushort frame_control = 0x001;
            
            short rssi;
            byte channel = 0;
            byte flags = 0xFF;
            ushort packet_length = 111;
            byte[] buf = new byte[1024];
            ushort capabilities = 0x80;
            ushort duration_id = 17;
            short ptr = 0;

            buf[ptr] = BAG.rspPacketData;
            ptr++;
            Toolbox.ToBytes(frame_control, ref buf, ptr);
            ptr += 2;
            // Each variant has its own base level. Fuzzy spreads it by up to 5 either way, and the
            // result is scaled by 16 like spectrum samples. Example: -34 becomes -39 to -29,
            // written as -624 to -464.
            switch (mac_ctr)
            {
                case 0:
                    rssi = (short)(Fuzzy(-74, 5) * 16);
                    break;
                case 1:
                    rssi = (short)(Fuzzy(-58, 5) * 16);
                    break;
                case 2:
                    rssi = (short)(Fuzzy(-34, 5) * 16);
                    break;
                case 3:
                    rssi = (short)(Fuzzy(-65, 5) * 16);
                    break;
                default:
                    rssi = (short)(Fuzzy(-44, 5) * 16);
                    break;
            }
            
            Toolbox.ToBytes(rssi, ref buf, ptr);
            ptr += 2;
            buf[ptr] = channel;
            ptr++;
            buf[ptr] = flags;
            ptr++;
            Toolbox.ToBytes(packet_length, ref buf, ptr);
            ptr += 2;
            Toolbox.ToBytes(capabilities, ref buf, ptr);
            ptr += 2;
            buf[ptr] = 0x00;
            ptr++;
            
            buf[ptr] = 0x40;
            ptr++;
            buf[ptr] = 0x33;
            ptr++;
            buf[ptr] = 0xAF;
            ptr++;
            buf[ptr] = 0xC5;
            ptr++;
            buf[ptr] = 0xA3;
            ptr++;
			
            // The groups before and after this one are the same in every variant.
            switch (mac_ctr)
            {
                case 0:
                    buf[ptr] = 0x00;
                    ptr++;
                    buf[ptr] = 0x40;
                    ptr++;
                    buf[ptr] = 0x33;
                    ptr++;
                    buf[ptr] = 0xAF;
                    ptr++;
                    buf[ptr] = 0xC5;
                    ptr++;
                    buf[ptr] = 0xA3;
                    ptr++;
                    break;
                case 1:
                    buf[ptr] = 0x00;
                    ptr++;
                    buf[ptr] = 0x16;
                    ptr++;
                    buf[ptr] = 0x23;
                    ptr++;
                    buf[ptr] = 0xDF;
                    ptr++;
                    buf[ptr] = 0xC5;
                    ptr++;
                    buf[ptr] = 0xDD;
                    ptr++;
                    break;
                case 2:
                    buf[ptr] = 0x00;
                    ptr++;
                    buf[ptr] = 0x11;
                    ptr++;
                    buf[ptr] = 0x33;
                    ptr++;
                    buf[ptr] = 0xBB;
                    ptr++;
                    buf[ptr] = 0x23;
                    ptr++;
                    buf[ptr] = 0xA3;
                    ptr++;
                    break;
                case 3:
                    buf[ptr] = 0x00;
                    ptr++;
                    buf[ptr] = 0x30;
                    ptr++;
                    buf[ptr] = 0x31;
                    ptr++;
                    buf[ptr] = 0xAF;
                    ptr++;
                    buf[ptr] = 0xC5;
                    ptr++;
                    buf[ptr] = 0xA3;
                    ptr++;
                    break;
                default:
                    buf[ptr] = 0x00;
                    ptr++;
                    buf[ptr] = 0x20;
                    ptr++;
                    buf[ptr] = 0x33;
                    ptr++;
                    buf[ptr] = 0x4F;
                    ptr++;
                    buf[ptr] = 0xC5;
                    ptr++;
                    buf[ptr] = 0xA3;
                    ptr++;
                    break;
            }
            
            buf[ptr] = 0x00;
            ptr++;
           
            buf[ptr] = 0x40;
            ptr++;
            buf[ptr] = 0x33;
            ptr++;
            buf[ptr] = 0xAF;
            ptr++;
            buf[ptr] = 0xC5;
            ptr++;
            buf[ptr] = 0xA3;
            ptr++;
			
            Toolbox.ToBytes(duration_id, ref buf, ptr);
            ptr += 2;

            // A zero byte, then a run whose length and content differ per variant.
            buf[ptr] = 0x00;
            ptr++;
            switch (mac_ctr)
            {
                case 0:
                    buf[ptr] = 0x09;
                    ptr++;
                    buf[ptr] = 0x43;
                    ptr++;
                    buf[ptr] = 0x54;
                    ptr++;
                    buf[ptr] = 0x49;
                    ptr++;
                    buf[ptr] = 0x41;
                    ptr++;
                    buf[ptr] = 0x20;
                    ptr++;
                    buf[ptr] = 0x32;
                    ptr++;
                    buf[ptr] = 0x30;
                    ptr++;
                    buf[ptr] = 0x30;
                    ptr++;
                    buf[ptr] = 0x37;
                    ptr++;
                    break;
                case 1:
                    buf[ptr] = 0x07;
                    ptr++;
                    buf[ptr] = 0x4F;
                    ptr++;
                    buf[ptr] = 0x72;
                    ptr++;
                    buf[ptr] = 0x6C;
                    ptr++;
                    buf[ptr] = 0x61;
                    ptr++;
                    buf[ptr] = 0x6E;
                    ptr++;
                    buf[ptr] = 0x64;
                    ptr++;
                    buf[ptr] = 0x6F;
                    ptr++;
                    break;
                case 2:
                    buf[ptr] = 0x09;
                    ptr++;
                    buf[ptr] = 0x43;
                    ptr++;
                    buf[ptr] = 0x65;
                    ptr++;
                    buf[ptr] = 0x6E;
                    ptr++;
                    buf[ptr] = 0x74;
                    ptr++;
                    buf[ptr] = 0x65;
                    ptr++;
                    buf[ptr] = 0x72;
                    ptr++;
                    buf[ptr] = 0x20;
                    ptr++;
                    buf[ptr] = 0x31;
                    ptr++;
                    buf[ptr] = 0x32;
                    ptr++;
                    break;
                case 3:
                    buf[ptr] = 0x09;
                    ptr++;
                    buf[ptr] = 0x42;
                    ptr++;
                    buf[ptr] = 0x75;
                    ptr++;
                    buf[ptr] = 0x79;
                    ptr++;
                    buf[ptr] = 0x20;
                    ptr++;
                    buf[ptr] = 0x42;
                    ptr++;
                    buf[ptr] = 0x56;
                    ptr++;
                    buf[ptr] = 0x53;
                    ptr++;
                    buf[ptr] = 0x30;
                    ptr++;
                    buf[ptr] = 0x37;
                    ptr++;
                    break;
                default:
                    buf[ptr] = 0x05;
                    ptr++;
                    buf[ptr] = 0x42;
                    ptr++;
                    buf[ptr] = 0x6F;
                    ptr++;
                    buf[ptr] = 0x6F;
                    ptr++;
                    buf[ptr] = 0x74;
                    ptr++;
                    buf[ptr] = 0x68;
                    ptr++;
                    break;
            }

            buf[ptr] = 0x03;
                ptr++;

                buf[ptr] = 0x01;
                ptr++;

                // Gives 1, 3, 5, 7 or 9 by variant; mac_ctr 3 gives 7.
                buf[ptr] = (byte)(mac_ctr * 2 + 1);
                ptr++;

                buf[ptr] = 0x30;
                ptr++;

                buf[ptr] = 0x00;
                ptr++;

            Parser.Format(buf, (uint)ptr);
            // Advanced after Format has taken the buffer, so this record used the old value and
            // the next call uses the next variant. It wraps from 4 back to 0.
            mac_ctr++;
            if (mac_ctr > 4)
            {
                mac_ctr = 0;
            }

            TriggerEvent(ref Parser.RecordOut, (int)Parser.RecordOutLength);
        }
        /// <summary>
        /// Writes the same bytes as GeneratePacket apart from the record ID. It then appends 80
        /// four-byte entries from GenerateMultipath: a 16-bit value and two zero bytes each, 320
        /// bytes in all, which still fits the 1024-byte buffer.
        /// </summary>
        private void GenerateSinglePacket()
        {

            ushort frame_control = 0x001;

            short rssi;
            byte channel = 0;
            byte flags = 0xFF;
            ushort packet_length = 111;
            byte[] buf = new byte[1024];
            ushort capabilities = 0x80;
            ushort duration_id = 17;
            short ptr = 0;

            buf[ptr] = BAG.rspSingleMacData;
            ptr++;
            Toolbox.ToBytes(frame_control, ref buf, ptr);
            ptr += 2;
            switch (mac_ctr)
            {
                case 0:
                    rssi = (short)(Fuzzy(-74, 5) * 16);
                    break;
                case 1:
                    rssi = (short)(Fuzzy(-58, 5) * 16);
                    break;
                case 2:
                    rssi = (short)(Fuzzy(-34, 5) * 16);
                    break;
                case 3:
                    rssi = (short)(Fuzzy(-65, 5) * 16);
                    break;
                default:
                    rssi = (short)(Fuzzy(-44, 5) * 16);
                    break;
            }
            Toolbox.ToBytes(rssi, ref buf, ptr);
            ptr += 2;
            buf[ptr] = channel;
            ptr++;
            buf[ptr] = flags;
            ptr++;
            Toolbox.ToBytes(packet_length, ref buf, ptr);
            ptr += 2;
            Toolbox.ToBytes(capabilities, ref buf, ptr);
            ptr += 2;
            buf[ptr] = 0x00;
            ptr++;

            buf[ptr] = 0x40;
            ptr++;
            buf[ptr] = 0x33;
            ptr++;
            buf[ptr] = 0xAF;
            ptr++;
            buf[ptr] = 0xC5;
            ptr++;
            buf[ptr] = 0xA3;
            ptr++;

            switch (mac_ctr)
            {
                case 0:
                    buf[ptr] = 0x00;
                    ptr++;
                    buf[ptr] = 0x40;
                    ptr++;
                    buf[ptr] = 0x33;
                    ptr++;
                    buf[ptr] = 0xAF;
                    ptr++;
                    buf[ptr] = 0xC5;
                    ptr++;
                    buf[ptr] = 0xA3;
                    ptr++;
                    break;
                case 1:
                    buf[ptr] = 0x00;
                    ptr++;
                    buf[ptr] = 0x16;
                    ptr++;
                    buf[ptr] = 0x23;
                    ptr++;
                    buf[ptr] = 0xDF;
                    ptr++;
                    buf[ptr] = 0xC5;
                    ptr++;
                    buf[ptr] = 0xDD;
                    ptr++;
                    break;
                case 2:
                    buf[ptr] = 0x00;
                    ptr++;
                    buf[ptr] = 0x11;
                    ptr++;
                    buf[ptr] = 0x33;
                    ptr++;
                    buf[ptr] = 0xBB;
                    ptr++;
                    buf[ptr] = 0x23;
                    ptr++;
                    buf[ptr] = 0xA3;
                    ptr++;
                    break;
                case 3:
                    buf[ptr] = 0x00;
                    ptr++;
                    buf[ptr] = 0x30;
                    ptr++;
                    buf[ptr] = 0x31;
                    ptr++;
                    buf[ptr] = 0xAF;
                    ptr++;
                    buf[ptr] = 0xC5;
                    ptr++;
                    buf[ptr] = 0xA3;
                    ptr++;
                    break;
                default:
                    buf[ptr] = 0x00;
                    ptr++;
                    buf[ptr] = 0x20;
                    ptr++;
                    buf[ptr] = 0x33;
                    ptr++;
                    buf[ptr] = 0x4F;
                    ptr++;
                    buf[ptr] = 0xC5;
                    ptr++;
                    buf[ptr] = 0xA3;
                    ptr++;
                    break;
            }

            buf[ptr] = 0x00;
            ptr++;

            buf[ptr] = 0x40;
            ptr++;
            buf[ptr] = 0x33;
            ptr++;
            buf[ptr] = 0xAF;
            ptr++;
            buf[ptr] = 0xC5;
            ptr++;
            buf[ptr] = 0xA3;
            ptr++;

            Toolbox.ToBytes(duration_id, ref buf, ptr);
            ptr += 2;

            buf[ptr] = 0x00;
            ptr++;
            switch (mac_ctr)
            {
                case 0:
                    buf[ptr] = 0x09;
                    ptr++;
                    buf[ptr] = 0x43;
                    ptr++;
                    buf[ptr] = 0x54;
                    ptr++;
                    buf[ptr] = 0x49;
                    ptr++;
                    buf[ptr] = 0x41;
                    ptr++;
                    buf[ptr] = 0x20;
                    ptr++;
                    buf[ptr] = 0x32;
                    ptr++;
                    buf[ptr] = 0x30;
                    ptr++;
                    buf[ptr] = 0x30;
                    ptr++;
                    buf[ptr] = 0x37;
                    ptr++;
                    break;
                case 1:
                    buf[ptr] = 0x07;
                    ptr++;
                    buf[ptr] = 0x4F;
                    ptr++;
                    buf[ptr] = 0x72;
                    ptr++;
                    buf[ptr] = 0x6C;
                    ptr++;
                    buf[ptr] = 0x61;
                    ptr++;
                    buf[ptr] = 0x6E;
                    ptr++;
                    buf[ptr] = 0x64;
                    ptr++;
                    buf[ptr] = 0x6F;
                    ptr++;
                    break;
                case 2:
                    buf[ptr] = 0x09;
                    ptr++;
                    buf[ptr] = 0x43;
                    ptr++;
                    buf[ptr] = 0x65;
                    ptr++;
                    buf[ptr] = 0x6E;
                    ptr++;
                    buf[ptr] = 0x74;
                    ptr++;
                    buf[ptr] = 0x65;
                    ptr++;
                    buf[ptr] = 0x72;
                    ptr++;
                    buf[ptr] = 0x20;
                    ptr++;
                    buf[ptr] = 0x31;
                    ptr++;
                    buf[ptr] = 0x32;
                    ptr++;
                    break;
                case 3:
                    buf[ptr] = 0x09;
                    ptr++;
                    buf[ptr] = 0x42;
                    ptr++;
                    buf[ptr] = 0x75;
                    ptr++;
                    buf[ptr] = 0x79;
                    ptr++;
                    buf[ptr] = 0x20;
                    ptr++;
                    buf[ptr] = 0x42;
                    ptr++;
                    buf[ptr] = 0x56;
                    ptr++;
                    buf[ptr] = 0x53;
                    ptr++;
                    buf[ptr] = 0x30;
                    ptr++;
                    buf[ptr] = 0x37;
                    ptr++;
                    break;
                default:
                    buf[ptr] = 0x05;
                    ptr++;
                    buf[ptr] = 0x42;
                    ptr++;
                    buf[ptr] = 0x6F;
                    ptr++;
                    buf[ptr] = 0x6F;
                    ptr++;
                    buf[ptr] = 0x74;
                    ptr++;
                    buf[ptr] = 0x68;
                    ptr++;
                    break;
            }

            buf[ptr] = 0x03;
            ptr++;

            buf[ptr] = 0x01;
            ptr++;

            buf[ptr] = (byte)(mac_ctr * 2 + 1);
            ptr++;

            buf[ptr] = 0x30;
            ptr++;

            buf[ptr] = 0x00;
            ptr++;

            // 80 is a multiple of 4, giving 20 random seeds.
            GenerateMultipath(80);
            for (int i = 0; i < 80; i++)
            {
                Toolbox.ToBytes(multipath[i], ref buf, ptr);
                ptr += 2;
                // Each entry is padded to four bytes with two zeros after the value.
                buf[ptr] = 0;
                ptr++;
                buf[ptr] = 0;
                ptr++;
            }
            Parser.Format(buf, (uint)ptr);
            mac_ctr++;
            if (mac_ctr > 4)
            {
                mac_ctr = 0;
            }

            TriggerEvent(ref Parser.RecordOut, (int)Parser.RecordOutLength);
        }

        /// <summary>
        /// Fills multipath with num_points values. num_points must be a multiple of 4: each of the
        /// num_points/4 random seeds is repeated for 4 consecutive points, and any remainder would
        /// index past the seed arrays. multipath is replaced on every call.
        /// </summary>
        private void GenerateMultipath(short num_points)
        {
            short number_of_points = num_points;
            short start_point_count = (short)(number_of_points / 4);
            double[] s = new double[start_point_count];
            double[] e = new double[start_point_count];
            double[] x = new double[start_point_count];
            Random myRandom = new Random();
            double pp = 0.9D;
            for (int i = 0; i < start_point_count; i++)
            {
                // s and e are uniform in [-0.5, 0.5), and x mixes them 0.9 to 0.1, so x stays
                // close to s and within the same range.
                s[i] = (myRandom.NextDouble() - 0.5) * 1;
                e[i] = (myRandom.NextDouble() - 0.5) * 1;
                x[i] = pp * s[i] + (1 - pp) * e[i];
            }
            // Reassigned rather than refilled, so a reference taken before this call keeps the
            // earlier values.
            multipath = new short[number_of_points];
            double[] s1 = new double[number_of_points];
            double[] e1 = new double[number_of_points];
            // Each seed is held for four consecutive points. With 80 points, points 0 to 3 use
            // seed 0 and points 76 to 79 use seed 19.
            for (int i = 0; i < number_of_points; i++)
            {
                s1[i] = x[i / 4];
                e1[i] = s[i / 4];
            }
            // Circular cross-correlation: point i sums s1 shifted by i times e1, wrapping at the
            // end. Each factor is at most 0.5 in size, so |sum| is at most 80 × 0.25 = 20. After
            // the ×5 scale the stored value is at most 100, well within short, and the cast
            // truncates toward zero. The double loop takes number_of_points² steps, 6400 for 80.
            for (int i = 0; i < number_of_points; i++)
            {
                double sum = 0;
                for (int j = 0; j < number_of_points; j++)
                    sum += s1[(j + i) % number_of_points] * e1[j];
                multipath[i] = (short)(sum * 5);
            }
        }

        /// <summary>
        /// Returns org moved by up to plus_minus either way: rndval lies in [-1, 1) and the cast
        /// truncates toward zero. Example: org -74 with rndval 0.5 gives -71.5, returned as -71.
        /// </summary>
        private short Fuzzy(short org, short plus_minus)
        {
            Random myRandom = new Random();

            double rndval = (myRandom.NextDouble() - 0.5) * 2.0;
            return (short)(org + (rndval * plus_minus));
        }
    }
}
