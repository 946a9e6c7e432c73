/*
 * Talks to Wi-Fi scanning hardware over a Portal. Small send helpers build a packet whose first
 * byte is a command code, add any arguments, and write it with Port.Write. ProcessRecord takes
 * each incoming record by response id and hands it to a Store method, which decodes the bytes into
 * shared static state: firmware and serial strings, the current channel, noise tables, spectrum,
 * GPS, battery, packet and single-MAC data. Channel helpers work in steps of MHz times 5. Scan
 * parameters and channel selections are saved through Save and read back through Restore.
 * SetPortalReference must run before GetFirmwareVersion, GetBatteryLevel or a low-battery record,
 * because those use Port without a null check.
 */
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Drawing.Text;
using System.Text;
namespace Mivavan
{
    static class BAG
	{
        /// <summary>
        /// Command codes go in byte 0 of every packet written to the device.
        /// </summary>
        public const int cmdGetFirmwareVersion = 1;
        public const int cmdGetSerialNumber = 2;
        public const int cmdSetMode = 3;
        public const int cmdSetFrequency = 4;
        public const int cmdSetScanData = 6;
        public const int cmdGetBandData = 7;
        public const int cmdSetMacSettings = 8;
        public const int cmdSetGPSPower = 9;
        public const int cmdGetBatteryLevel = 10;
        
		/// <summary>
		/// Each response id equals the command code that requests it, and ProcessRecord switches on
		/// these values.
		/// </summary>
		public const int rspGetFirmwareVersion = 1;
		public const int rspGetSerialNumber = 2;
		public const int rspSetMode = 3;
		public const int rspSetFrequency = 4;
		public const int rspSetScanData = 6;
		public const int rspGetBandData = 7;
        public const int rspSetMacSettings = 8;
        public const int rspSetGPSPower = 9;
        public const int rspGetBatteryLevel = 10;

        /// <summary>
        /// Record ids that have no matching command code; ProcessRecord routes them to their Store
        /// methods.
        /// </summary>
        public const int rspGPSData = 16;
        public const int rspSingleMacData = 18;
        public const int rspPacketData = 17;
        public const int rspSpectrumData = 19;
        public const int rspSNR = 21;

        /// <summary>
        /// Mode bytes sent as the single argument of SetMode.
        /// </summary>
        public const byte IDLE_MODE = 0;
        public const byte PACKET_MODE = 1;
        public const byte SINGLE_MAC_MODE = 2;
        public const byte SPECTRUM_MODE = 3;
        public const byte FULL_PACKET_MODE = 4;

        public static ushort SortType = UIList.SORT_ARRIVAL;

        /// <summary>
        /// CHANNELCOUNT5GHZ counts the AHBand entries, including its placeholder at index 0, so the
        /// 5 GHz loops run from 1 to 24. The 2.4 GHz loops run from 1 to CHANNELCOUNT2GHZ
        /// inclusive.
        /// </summary>
        public const byte CHANNELCOUNT5GHZ = 25;
        public const byte CHANNELCOUNT2GHZ = 14;
        public const byte MAXCHANNEL5GHZ = 166;

        /// <summary>
        /// Per-channel tables indexed by channel number, so 2.4 GHz channels and 5 GHz numbers up
        /// to 165 all fit in 200 slots. StoreSNRData fills Noise and Interval at CurrentChannel,
        /// and InitializeNoiseData resets all three tables.
        /// </summary>
        public static Int16[] Count = new Int16[200];
        public static Int32[] Noise = new Int32[200];
        public static UInt32[] Interval = new UInt32[200];

		public static int SimMode = 0;		// Simulation mode parm

		public static string FirmwareVersion = "Not Acquired";
		/// <summary>
		/// chFirmwareVersion and chSerialNumber hold fixed-width character copies of the strings
		/// beside them; the firmware copy is zero-padded to 16.
		/// </summary>
		public static char[] chFirmwareVersion=new char[16];
		public static string SerialNumber = "Not Acquired";
        public static char[] chSerialNumber=new char[6];
		public static string MACString = "";
		public static bool Closing = false;
        public static bool GPSPowerIsOff = false;

		public static SpectrumData SpecData = new SpectrumData();
		public static SpectrumParms SpecParms = new SpectrumParms();
		public static PacketData ThisMAC = new PacketData();
		public static SingleMacData SingleMAC = new SingleMacData();
        public static GPSData ThisGPS = new GPSData();
        public static RF Rf = new RF();
		private const int IE_SSID = 0;
		private const int IE_SUPPORTEDRATES = 1;
		private const int IE_DS = 3;
        private const int IE_HTCAP = 45;
		private const int IE_RSN = 48;
        private const int IE_HTINFO = 61;
		private const int IE_SECCHOFF = 62;

        /// <summary>
        /// Stores a new PacketData built from mi only when no MacList entry has the same second
        /// address string (strAddress[1]); a duplicate is dropped. The first packet seen from an
        /// address therefore fixes its stored SSID and channel. A new object is stored rather than
        /// mi because ThisMAC is overwritten by every StorePacketData call.
        /// </summary>
        public static void UpdateMacList(PacketData mi)
        {
            PacketData nw = new PacketData(mi);

            bool isNew = true;

            foreach (PacketData p in MacList)
            {
                if (p.strAddress[1] == nw.strAddress[1])
                {
                    isNew = false;
                    break;
                }
            }
            if (isNew)
            {
                // A packet with no channel from a DS element takes the channel the device is tuned
                // to.
                if (nw.channel == 0) nw.channel = (byte)CurrentChannel;
                MacList.Add(nw);
            }
        }

        /// <summary>
        /// Port is shared by the send methods. SetMode, SetSingleMacSettings, SetFrequency and
        /// SetScanData skip the write while it is null.
        /// </summary>
        public static Portal Port = null;
        /// <summary>
        /// TriggerWaiting is set when a trigger is armed and cleared by StoreSpectrumData once a
        /// spectrum record reports trigger data.
        /// </summary>
        public static bool TriggerOn = false;
        public static bool TriggerWaiting = false;
        /// <summary>
        /// CurrentChannel stays 0 until the device echoes a frequency, and StorePacketData rejects
        /// packets while it is 0.
        /// </summary>
        public static ushort CurrentChannel = 0;

		public static void SetPortalReference(ref Portal p)
		{
			Port = p;
		}

		/// <summary>
		/// Dispatches one record by its response id and returns -1 when StorePacketData or
		/// StoreSingleMacData rejects it, otherwise 0. Ids with no case, such as rspSetScanData and
		/// rspSetMacSettings, are ignored and also return 0. data must hold at least the bytes the
		/// chosen Store method reads.
		/// </summary>
		public static short ProcessRecord(int id, byte[] data, uint bytes)
		{
			short rc = 0;
			switch (id)
			{
				case rspGetFirmwareVersion:
					StoreFirmwareVersion(data, bytes);
					// A firmware reply is taken as proof that the device answers.
					ItsAlive = true;
					break;

				case rspGetSerialNumber:
					StoreSerialNumber(data, bytes);
					break;

				case rspSetMode:
					// Every mode acknowledgement clears Count, Noise and Interval for all
					// channels.
					InitializeNoiseData();
					break;

				case rspSetFrequency:
					StoreCurrentFrequency(data, bytes);
					break;

				case rspPacketData:
					rc = StorePacketData(data, bytes);
					break;

				case rspSpectrumData:
					StoreSpectrumData(data, bytes);
					break;

				case rspGetBandData:
					StoreBandData(data, bytes);
					break;

				case rspSetGPSPower:
					// Power-off is confirmed only after SetGPSPower(0) has set Closing; a power-on
					// reply leaves GPSPowerIsOff unchanged.
					if (BAG.Closing) GPSPowerIsOff = true;
					break;

				case rspGetBatteryLevel:
					StoreBatteryLevel(data, bytes);
					break;

				case rspGPSData:
					StoreGPSData(data, bytes);
					break;

				case rspSingleMacData:
					rc = StoreSingleMacData(data, bytes);
					break;

                case rspSNR:
                    StoreSNRData(data, bytes);
                    break;
			}
			return rc;
		}

        /// <summary>
        /// Resets all 200 channel slots, with Noise starting at -130 in every slot.
        /// </summary>
        public static void InitializeNoiseData()
        {
            for (int i = 0; i < 200; i++)
            {
                Count[i] = 0;
                Noise[i] = -130;
                Interval[i] = 0;
            }

        }

		/// <summary>
		/// The reply arrives as rspGetFirmwareVersion and sets ItsAlive. This method uses Port
		/// directly, so SetPortalReference must have run first.
		/// </summary>
		public static void GetFirmwareVersion()
		{
			byte[] b = new byte[1];

			b[0] = cmdGetFirmwareVersion;
			Port.Write(b, (uint)b.Length);

		}

		/// <summary>
		/// Unlike GetFirmwareVersion, this method and GetBandData write to the Portal passed in
		/// rather than the shared Port.
		/// </summary>
		public static void GetSerialNumber(ref Portal p)
		{
			byte[] b = new byte[1];

			b[0] = cmdGetSerialNumber;
			p.Write(b, (uint)b.Length);

		}

		public static void GetBandData(ref Portal p)
		{
			byte[] b = new byte[1];

			b[0] = cmdGetBandData;
			p.Write(b, (uint)b.Length);

		}
		public static void GetBatteryLevel()
		{
			byte[] b = new byte[1];

			b[0] = cmdGetBatteryLevel;
			Port.Write(b, (uint)b.Length);

		}

		/// <summary>
		/// Sends the command byte and the power flag. Sending 0 also sets Closing, so the later
		/// rspSetGPSPower reply marks GPSPowerIsOff.
		/// </summary>
		public static void SetGPSPower(byte power_on, ref Portal p)
		{
			byte[] b = new byte[2];

			b[0] = cmdSetGPSPower;
			b[1] = power_on;
            if (power_on == 0) Closing = true;
			p.Write(b, (uint)b.Length);
		}

		/// <summary>
		/// Sends cmdSetMode followed by one of the *_MODE values; the device's reply then resets
		/// the noise tables.
		/// </summary>
		public static void SetMode(byte mode)
		{
			byte[] b = new byte[2];

			b[0] = cmdSetMode;
			b[1] = mode;
			if(Port!=null)Port.Write(b, (uint)b.Length);
		}

		/// <summary>
		/// Each trigger setter changes SpecParms, then resends and saves the whole scan
		/// configuration through SetScanData.
		/// </summary>
		public static void SetTriggerOn()
		{
            SpecParms.SetTriggerOn();
			TriggerOn = true;
			TriggerWaiting = true;
			SetScanData();
		}

		public static void SetTriggerOff()
		{
			SpecParms.SetTriggerOff();
			TriggerOn = false;
			TriggerWaiting = false;
			SetScanData();
		}

		public static void SetTriggerLevel(short level)
		{
			SpecParms.SetTriggerValue(level);
			SetScanData();
		}

		public static void SetTriggerDelay(ushort delay)
		{
			SpecParms.SetTriggerDelay(delay);
			SetScanData();
		}

		/// <summary>
		/// Nine-byte packet: the command, two 0xff bytes, then the six MAC bytes in order. mac must
		/// have at least six elements.
		/// </summary>
		public static void SetSingleMacSettings(byte[] mac)
		{
			byte[] b = new byte[9];
			b[0] = cmdSetMacSettings;
			b[1] = 0xff;
			b[2] = 0xff;
			b[3] = mac[0];
			b[4] = mac[1];
			b[5] = mac[2];
			b[6] = mac[3];
			b[7] = mac[4];
			b[8] = mac[5];
			if(Port!=null)Port.Write(b, (uint)b.Length);
		}

		/// <summary>
		/// Tunes by sending a step value (MHz times 5). Channels up to 14 use the 2.4 GHz plan and
		/// higher numbers the 5 GHz plan. For example, channel 6 gives 2437 * 5 = 12185, and
		/// channel 36 gives (5000 + 180) * 5 = 25900.
		/// </summary>
		public static void SetChannel(ushort channel)
		{
			uint x;
			if (channel <= 14)
			{
				x = BG_ToStep(channel);
			}
			else
			{
				x = (uint)(5000 + (channel * 5));
				x *= 5;
			}
			SetFrequency(x);
		}

		/// <summary>
		/// Uses the same band split as SetChannel but returns MHz. Channel 6 gives 12185 / 5 =
		/// 2437, and channel 36 gives 5180.
		/// </summary>
		public static uint GetFrequency(ushort channel)
		{
			uint freq;
			if (channel <= 14)
			{
				freq = BG_ToStep(channel) / 5;
			}
			else
			{
				freq = (uint)(5000 + (channel * 5));
			}
			return freq;
		}

		/// <summary>
		/// Five-byte packet: cmdSetFrequency, then Toolbox.ToBytes fills the bytes from offset 1
		/// with the step value.
		/// </summary>
		public static void SetFrequency(uint frequency)
		{
			byte[] b = new byte[5];

			b[0] = cmdSetFrequency;

            Toolbox.ToBytes(frequency, ref b, 1);
            if (Port != null) 
                Port.Write(b, (uint)b.Length);
		}

		/// <summary>
		/// Set when the firmware version reply is processed.
		/// </summary>
		public static bool ItsAlive = false;


        /// <summary>
        /// FrequencyListAccess is false while SetFrequencyList rewrites FrequencyList and true
        /// otherwise. FrequencyListUpdated is raised after each rebuild. FrequencyListLength counts
        /// the valid entries at the front of FrequencyList.
        /// </summary>
        public static bool FrequencyListUpdated = false;
        public static bool FrequencyListAccess = true;
		public static short FrequencyListLength = 1;
		public static uint[] FrequencyList = new uint[50];
        /// <summary>
        /// Maps a 5 GHz list index (1 to 24) to its channel number; index 0 is a placeholder so the
        /// indexes line up with the check arrays.
        /// </summary>
        private static int[] AHBand = new int[] {0,36,40,44,48,52,56,60,64,100,104,108,112,116,120,124,128,132,136,140,149,153,157,161,165};
        /// <summary>
        /// Rebuilds FrequencyList from two check arrays indexed from 1: bg needs at least 15
        /// elements, and ah needs at least 25, where ah[i] selects AHBand[i]. Selected channels are
        /// appended as step values, 2.4 GHz first, and every state is saved as 1 or 0. At most 14 +
        /// 24 = 38 entries are written. A null array adds nothing from that band and leaves its
        /// saved states alone. Example: bg[1], bg[6] and ah[1] give 12060, 12185 and 25900, with a
        /// length of 3.
        /// </summary>
        public static void SetFrequencyList(bool[] bg, bool[] ah)
        {
            short j = 0;
            FrequencyListAccess = false;
            if (bg != null)
            {
                for (int i = 1; i <= CHANNELCOUNT2GHZ; i++)
                {
                    if (bg[i])
                    {
                        FrequencyList[j++] = BG_ToStep(i);
                        UpdateBGScanListRegistry(i, 1);
                    }
                    else
                    {
                        UpdateBGScanListRegistry(i, 0);
                    }
                }
            }
            if (ah != null)
            {
                for (int i = 1; i < CHANNELCOUNT5GHZ; i++)
                {
                    if (ah[i])
                    {
                        FrequencyList[j++] = AH_ToStep(AHBand[i]);
                        UpdateAHScanListRegistry(i, 1);
                    }
                    else
                    {
                        UpdateAHScanListRegistry(i, 0);
                    }
                }
            }
            FrequencyListLength = j;
            FrequencyListUpdated = true;
            FrequencyListAccess = true;

        }

        /// <summary>
        /// Applies the selection saved by SetFrequencyList. A 2.4 GHz channel counts as selected
        /// and a 5 GHz one as not when Restore.Open fails, following the fallbacks in the two
        /// Retrieve helpers. The arrays are sized 15 and 26 so the highest loop indexes, 14 and 24,
        /// fit.
        /// </summary>
        public static void SetSavedFrequencyList()
        {
            bool[] savebg = new bool[15];
            bool[] saveah = new bool[26];
            int i;
            int state;
            
            for (i = 1; i <= CHANNELCOUNT2GHZ; i++)
            {
                state = RetrieveBGScanListRegistry(i);
                if (state == 1)
                {
                    savebg[i] = true;
                }
                else
                {
                    savebg[i] = false;
                }
            }
            for (i = 1; i < CHANNELCOUNT5GHZ; i++)
            {
                state = RetrieveAHScanListRegistry(i);
                if (state == 1)
                {
                    saveah[i] = true;
                }
                else
                {
                    saveah[i] = false;
                }
            }
            SetFrequencyList(savebg, saveah);
        }
        /// <summary>
        /// Both Update helpers save one channel's state under the band prefix plus the list index,
        /// such as BGScanList6 or AHScanList1. When Save.Open does not return 0, nothing is saved.
        /// </summary>
        private static void UpdateAHScanListRegistry(int index, int state)
        {
            if(Save.Open()==0)
            {
                string s = "AHScanList" + index.ToString();
                Save.Value(s, state);
                Save.Close();
            }
        }
        private static void UpdateBGScanListRegistry(int index, int state)
        {
            if(Save.Open()==0)
            {
                string s = "BGScanList" + index.ToString();
                Save.Value(s, state);
                Save.Close();
            }
        }
        /// <summary>
        /// Falls back to 0 here, and to 1 in the 2.4 GHz helper below, when Restore.Open fails; the
        /// same value is passed to Restore.Value for a missing key.
        /// </summary>
        private static int RetrieveAHScanListRegistry(int index)
        {
            int state = 0;
            if (Restore.Open() == 0)
            {
                string s = "AHScanList" + index.ToString();
                state = Restore.Value(s, 0);
                Restore.Close();
            }
            return state;

        }
        private static int RetrieveBGScanListRegistry(int index)
        {
            int state = 1;
            if (Restore.Open() == 0)
            {
                string s = "BGScanList" + index.ToString();
                state = Restore.Value(s, 1);
                Restore.Close();
            }
            return state;

        }
		/// <summary>
		/// Reverses BG_ToStep and AH_ToStep. It divides by 5 to get MHz, then maps 2484 to 14,
		/// other values below 3000 by (freq - 2407) / 5, and values from 5000 up by (freq - 5000) /
		/// 5. For example, 12185 gives 2437 MHz and channel 6; 25900 gives 5180 MHz and channel 36.
		/// Frequencies from 3000 to 4999 MHz give channel 1.
		/// </summary>
		public static ushort StepToChannel(uint s)
		{
			uint freq = s / 5;
			ushort ch;
			if (freq < 3000)
			{
				if (freq == 2484)
				{
					ch = 14;
				}
				else
				{
					ch = (ushort)((freq - 2407) / 5);
				}
			}
			else if (freq >= 5000)
			{
				ch = (ushort)((freq - 5000) / 5);
			}
			else
			{
				ch = 1;
			}
			return ch;
		}

		/// <summary>
		/// Channels below 14 are spaced 5 MHz apart from 2412, while channel 14 sits apart at 2484
		/// MHz. Channel 1 gives 12060, and channel 13 gives (2412 + 60) * 5 = 12360.
		/// </summary>
		private static uint BG_ToStep(int channel)
		{
			uint ch;
			if (channel < 14) ch = (uint)((2412 + (channel - 1) * 5) * 5);
			else ch = 2484 * 5;
			return ch;
		}

		private static uint AH_ToStep(int channel)
		{
			return (uint)((5000 + (channel * 5)) * 5);
		}
        
        /// <summary>
        /// Loads saved scan parameters into SpecParms, with the defaults shown for missing keys,
        /// then sends them through SetScanData, which also writes them back. If Restore.Open fails,
        /// SpecParms keeps its current values and those are sent.
        /// </summary>
        public static void InitializeScanData()
        {
            if (Restore.Open() == 0)
            {
                SpecParms.TriggerPower = Restore.Value("ScanData_TrigPower", (short)-80);
                SpecParms.TriggerDelay = Restore.Value("ScanData_TrigDelay", (ushort)0);
                SpecParms.RefLevel = Restore.Value("ScanData_RefLevel", (short)-70);
                SpecParms.Ranges = (byte)Restore.Value("ScanData_Ranges", 1);
                SpecParms.StartBin = (UInt32)Restore.Value("ScanData_StartBin", 48000);
                SpecParms.NumberOfBins = (UInt32)Restore.Value("ScanData_NumberOfBins", 2000);
                SpecParms.Stride = Restore.Value("ScanData_Stride", (ushort)1);
                SpecParms.Samples = Restore.Value("ScanData_Samples", (ushort)800);
                SpecParms.ResBW = Restore.Value("ScanData_ResBW", (ushort)100);
                Restore.Close();
            }
            SetScanData();
        }
        
		/// <summary>
		/// CreatePacket fills the buffer from offset 1 and returns its length, so the packet
		/// written is that length plus the command byte, and it must fit in 32 bytes. The
		/// parameters are saved even when Port is null.
		/// </summary>
		public static void SetScanData()
		{
			byte[] b = new byte[32];
			int len = SpecParms.CreatePacket(ref b, 1);
			b[0] = cmdSetScanData;
            if (Port != null) 
                Port.Write(b, (uint)(len + 1));
			if (Save.Open() == 0)
			{
				Save.Value("ScanData_Flags", SpecParms.Flags);
				Save.Value("ScanData_TrigPower", SpecParms.TriggerPower);
				Save.Value("ScanData_TrigDelay", SpecParms.TriggerDelay);
				Save.Value("ScanData_RefLevel", SpecParms.RefLevel);
				Save.Value("ScanData_Ranges", (short)SpecParms.Ranges);
				Save.Value("ScanData_StartBin", SpecParms.StartBin);
				Save.Value("ScanData_NumberOfBins", SpecParms.NumberOfBins);
				Save.Value("ScanData_Stride", SpecParms.Stride);
				Save.Value("ScanData_Samples", SpecParms.Samples);
				Save.Value("ScanData_ResBW", SpecParms.ResBW);
				Save.Close();
			}
		}

		/// <summary>
		/// This wrapper and the five below change one SpecParms setting, resend the full
		/// configuration and always return 0.
		/// </summary>
		public static double SetCenterFrequency(double frequency)
		{
			SpecParms.SetCenterFrequency(frequency);
			SetScanData();
			return 0;
		}

		public static double SetSpan(double frequency)
		{
			SpecParms.SetSpan(frequency);
			SetScanData();
			return 0;
		}

		public static double SetStart(double frequency)
		{
			SpecParms.SetStart(frequency);
			SetScanData();
			return 0;
		}

		public static double SetStop(double frequency)
		{
			SpecParms.SetStop(frequency);
			SetScanData();
			return 0;
		}

		public static int SetResBW(UInt16 resbw)
		{
			SpecParms.SetResBW(resbw);
			SetScanData();
			return 0;
		}
		public static int SetRefLvl(Int16 reflvl)
		{
			SpecParms.SetRefLvl(reflvl);
			SetScanData();
			return 0;
		}

		/// <summary>
		/// Keeps the whole reply as a string, plus a 16-character copy that is cut off after 16
		/// bytes and zero-filled when shorter.
		/// </summary>
		private static void StoreFirmwareVersion(byte[] data, uint length)
		{
			FirmwareVersion = System.Text.Encoding.ASCII.GetString(data, 0, (int)length);
			for (int i = 0; i < 16; i++)
			{
				if (i < length)
					chFirmwareVersion[i] = (char)data[i];
				else
					chFirmwareVersion[i] = (char)0;
			}
		}

		/// <summary>
		/// Always copies six bytes into chSerialNumber whatever length says, so the reply must
		/// carry at least six bytes.
		/// </summary>
		private static void StoreSerialNumber(byte[] data, uint length)
		{
			SerialNumber = System.Text.Encoding.ASCII.GetString(data, 0, (int)length);
            for (int i = 0; i < 6; i++)
            {
                chSerialNumber[i] = (char)data[i];
            }
		}

		/// <summary>
		/// The reply begins with the tuned step value, read in machine byte order; 12185 sets
		/// CurrentChannel to 6.
		/// </summary>
		private static void StoreCurrentFrequency(byte[] data, uint length)
		{
			uint t = BitConverter.ToUInt32(data, 0);
			CurrentChannel= StepToChannel(t);
		}

		/// <summary>
		/// A spectrum record carrying trigger data ends the wait armed by SetTriggerOn.
		/// </summary>
		private static void StoreSpectrumData(byte[] data, uint length)
		{
			SpecData.Load(data, length);
			if(SpecData.TriggerData)TriggerWaiting = false;
		}

		/// <summary>
		/// Layout: byte 0 holds flags and bytes 1-2 the percent. Bytes 3-4 (battery voltage) and
		/// 5-6 (supply voltage) are read only when Battery.Coulomb is set. When Battery.Low is set
		/// without external power, Port is closed before the two modal messages are shown.
		/// </summary>
		private static void StoreBatteryLevel(byte[] data, uint length)
		{
			Battery.Flags = data[0];
			Battery.Percent = BitConverter.ToUInt16(data, 1);
			if (Battery.Coulomb)
			{
				Battery.BatteryVoltage = BitConverter.ToUInt16(data, 3);
				Battery.LoadSupplyVoltage(BitConverter.ToUInt16(data, 5));
			}
			if (Battery.Low && (!Battery.ExtPower))
			{
                Sound.Play("Mivavan.claves.wav");
				Port.Close();
				MessageBox.Show("Battery Low, Hardware Shut Down!");
				MessageBox.Show("Restart application after charging battery or connecting A/C power source.");
			}
		}

		/// <summary>
		/// Band data is loaded into Rf first, then handed to SpecParms.
		/// </summary>
		private static void StoreBandData(byte[] data, uint length)
		{
			Rf.Load(data, length);
			SpecParms.LoadRf(ref Rf);
		}

		private static void StoreGPSData(byte[] data, uint length)
		{
			ThisGPS.Load(data, length);
		}

        /// <summary>
        /// PacketString is a hyphen-separated hex dump of the latest packet record. FirstPacket
        /// makes the first call clear MacList, AuthList and UnauthList once.
        /// </summary>
        public static string PacketString="";
        private static bool FirstPacket = true;
		/// <summary>
		/// Decodes one captured-packet record into ThisMAC and adds new addresses to MacList. When
		/// SecurityCheck is on, it also flags addresses missing from AuthList. It returns -1 when
		/// no channel is known yet or the flags byte is 0, otherwise 0. Fixed layout: bytes 2-3
		/// signal, 10-11 frame control, 12-17, 18-23 and 24-29 three addresses, then six skipped
		/// bytes, so variable fields start at offset 36.
		/// </summary>
		private static short StorePacketData(byte[] data, uint length)
		{
			int d = 1;
			ThisMAC.strSSID = "";
			ThisMAC.channel = 0;
			ThisMAC.Ap = false;
			// These fields are reset for each record so a packet without an SSID or DS element
			// does not inherit the previous packet's values.
			ThisMAC.auth = true;
            if(FirstPacket)
            {
                MacList.Clear();
                AuthList.Clear();
                UnauthList.Clear();
                FirstPacket=false;
            }

            PacketString = BitConverter.ToString(data, 0, (int)length);

            if (CurrentChannel == 0)
            {
                return -1;
            }

			ThisMAC.flags = data[5];
			if (ThisMAC.flags == 0)
			{
				return -1;
			}

			d = 2;
			// The raw signed value is divided by 16, truncating toward zero: -1128 gives -70.
			ThisMAC.rssi = (short)(BitConverter.ToInt16(data, d) / 16);
			d += 2;
			// Skips bytes 4 to 9, which this parser does not read.
			d++; d++;
			d += 2;
			d += 2;
			ThisMAC.frame_control = BitConverter.ToUInt16(data, d);
			d += 2;
			ThisMAC.strAddress[0] = BitConverter.ToString(data, d, 6);
			d += 6;
			ThisMAC.mac[0] = data[d]; ThisMAC.mac[1] = data[d + 1]; ThisMAC.mac[2] = data[d + 2];
			ThisMAC.mac[3] = data[d + 3]; ThisMAC.mac[4] = data[d + 4]; ThisMAC.mac[5] = data[d + 5];
			ThisMAC.strAddress[1] = BitConverter.ToString(data, d, 6);
			d += 6;
			ThisMAC.strAddress[2] = BitConverter.ToString(data, d, 6);
			d += 6;

            // The manufacturer lookup uses the first three bytes of the second address (offsets
            // 18-20); the fourth byte stays 0.
            byte[] bd = new byte[4];
            bd[0] = data[18];
            bd[1] = data[19];
            bd[2] = data[20];
            ThisMAC.strManufacturer = ManID.Lookup(bd);

			d += 6;
			// For management and control frames, entries not flagged AdHoc are marked as access
			// points. The body is a 2-byte capabilities field, a count byte, then that many
			// elements, each made of id, length and body. Parsing stops at the first element that
			// would run past length, keeping what was read before it.
			switch (ThisMAC.packet_type)
			{
				case 0:					// Mangagement
				case 2:					// Control
					if (!ThisMAC.AdHoc) ThisMAC.Ap = true;
					if (d + 2 > length)
						break;
					ThisMAC.capabilities = BitConverter.ToUInt16(data, d);
					d+=2;
					if (d >= length)
						break;
					int ndx = data[d++];
					for (int j = 0; j < ndx; j++)
					{
						if (d + 2 > length)
							break;
						int id = data[d++];
						int length2 = data[d++];
						if (d + length2 > length)
							break;
						switch (id)
						{
							case IE_SSID:
								ASCIIEncoding a = new ASCIIEncoding();
								// continue moves to the next element of the enclosing loop and
								// skips d += length2, which changes nothing because length2 is 0.
								if (length2 == 0)
									continue;
								ThisMAC.strSSID = a.GetString(data, d, length2);
								break;

							case IE_DS:
								if (length2 != 0)
									ThisMAC.channel = data[d];
								break;
						}
						d += length2;
					}
					break;

				// Data
				case 1:
					// For data frames one byte is skipped, then a length byte and that many SSID
					// bytes follow; a zero length keeps the empty SSID.
					ASCIIEncoding b = new ASCIIEncoding();
					d++;
					if (d >= length)
						break;
					int length1 = data[d];
					d++;
					if (d + length1 > length)
						break;
					if (length1 != 0)
						ThisMAC.strSSID = b.GetString(data, d, length1);
					d += length1;
					break;

			}
			// On 5 GHz (CurrentChannel above 14) the tuned channel replaces the DS element value.
			// On 2.4 GHz the element value is kept, or 0 is kept for UpdateMacList to fill in.
			if (CurrentChannel > 14) ThisMAC.channel = (byte)CurrentChannel;
            // The list entry is added once the SSID and channel elements are read.
            UpdateMacList(ThisMAC);

			// Addresses are compared by their hyphenated strings. An address not in AuthList
			// clears ThisMAC.auth. The alert and the UnauthList entry happen only the first time
			// that address is seen, so repeats of it stay silent.
			if(SecurityCheck)
			{
				bool inlist=false;
				foreach(PacketData s in AuthList)
				{
				    if(string.Compare(s.strAddress[1], ThisMAC.strAddress[1]) == 0)
				    {
					    inlist=true;
                        break;
				    }
				}
				bool alreadydetected = false;
				if(!inlist)
				{
					ThisMAC.auth=false;
					foreach(PacketData s in UnauthList)
					{
					    if(string.Compare(s.strAddress[1], ThisMAC.strAddress[1]) == 0)
					    {
						    alreadydetected=true;
                            break;
					    }
					}
					if(!alreadydetected)
					{
						MessageBox.Show("Unauthorized MAC detected! (" + ThisMAC.strAddress[1] + ")");
						PacketData r = new PacketData(ThisMAC);
						UnauthList.Add(r);
					}
				}
			}
			return 0;
		}

		/// <summary>
		/// Layout: bytes 0-1 hold a signed noise value divided by 16, and bytes 2-5 an unsigned
		/// interval. Both go in the slot for CurrentChannel, which is slot 0 if no frequency has
		/// been confirmed.
		/// </summary>
		private static short StoreSNRData(byte[] data, uint length)
		{
			short n = (short)(BitConverter.ToInt16(data, 0) / 16);
            Noise[CurrentChannel] = n;
            Interval[CurrentChannel] = BitConverter.ToUInt32(data, 2);

            return 0;
		}

		/// <summary>
		/// Decodes one record for the single-MAC view into SingleMAC. The layout matches
		/// StorePacketData, except that byte 4 gives the demodulation type and complex samples
		/// follow the elements. A record cut short returns 0 with only the fields read so far
		/// updated; only a zero flags byte returns -1.
		/// </summary>
		private static short StoreSingleMacData(byte[] data, uint length)
		{
			int d = 1;
			ushort i = 0;
			SingleMAC.flags = data[5];
			if (SingleMAC.flags == 0)
			{
				return -1;
			}

			d = 2;
			SingleMAC.rssi = (short)(BitConverter.ToInt16(data, d) / 16);
			d += 2;
            if (d >= length) return 0;
			SingleMAC.type = data[d++];
			d++;
			d += 2;
			d += 2;
            if (d >= length) return 0;
			SingleMAC.frame_control = BitConverter.ToUInt16(data, d);
			d += 2;
            if (d >= length) return 0;
			SingleMAC.strAddress[0] = BitConverter.ToString(data, d, 6);
			d += 6;
            if (d >= length) return 0;
			SingleMAC.mac[0] = data[d++]; SingleMAC.mac[1] = data[d++]; SingleMAC.mac[2] = data[d++];
			SingleMAC.mac[3] = data[d++]; SingleMAC.mac[4] = data[d++]; SingleMAC.mac[5] = data[d++];
			SingleMAC.strAddress[1] = BitConverter.ToString(SingleMAC.mac);
			SingleMAC.strAddress[2] = BitConverter.ToString(data, d, 6);
			d += 6;
            if (d >= length) return 0;
            byte[] bd = new byte[4];
            bd[0] = data[18];
            bd[1] = data[19];
            bd[2] = data[20];
            SingleMAC.strManufacturer = ManID.Lookup(bd);
            
			d += 6;

			switch (SingleMAC.packet_type)
			{
				case 0:					// Mangagement
				case 2:					// Control
                    // The same element walk as StorePacketData, but RSN and HT elements are passed
                    // by offset and length to their loaders. An element cut off by length ends the
                    // walk.
                    if (d + 2 <= length)
                    {
                        SingleMAC.capabilities = BitConverter.ToUInt16(data, d);
                        d += 2;
                        if (d < length)
                        {
                            int ndx = data[d++];
                            for (int j = 0; j < ndx; j++)
                            {
                                if (d + 2 > length) break;
                                int id = data[d++];	//IE ID
                                int length2 = data[d++];
                                if (d + length2 > length) break;   // bail out
                                switch (id)
                                {
                                    case IE_SSID:
                                        ASCIIEncoding a = new ASCIIEncoding();
                                        if (length2 == 0)
                                            continue;
                                        SingleMAC.strSSID = a.GetString(data, d, length2);
                                        break;

                                    case IE_DS:
                                        // continue skips d += length2, which changes nothing when
                                        // length2 is 0.
                                        if (length2 == 0)
                                            continue;
                                        SingleMAC.channel = data[d];
                                        break;
                                    case IE_RSN:
                                        if ((length2 + d) > length)
                                            break;
                                        RSN.LoadData(data, (ushort)d, (byte)length2);
                                        break;
                                    case IE_HTCAP:
                                        HTData.LoadCapBlock(data, (ushort)d, (byte)length2);
                                        break;
                                    case IE_HTINFO:
                                        HTData.LoadInfoBlock(data, (ushort)d, (byte)length2);
                                        break;
                                    case IE_SECCHOFF:
                                        break;
                                }
                                d += length2;
                            }
                        }
                    }
					break;

                // Data
				case 1:     
					ASCIIEncoding b = new ASCIIEncoding();
                    if (d < length)
                    {
                        d++;
                        if (d < length)
                        {
                            int length1 = data[d];
                            d++;
                            if (d + length1 <= length)
                            {
                                if (length1 != 0) SingleMAC.strSSID = b.GetString(data, d, length1);
                                d += length1;
                            }
                        }
                    }

					break;

			}

			// DSSS frames carry 80 samples and any other type 252; each sample is a 16-bit real
			// part followed by a 16-bit imaginary part.
			int dataLength = 0;
			if (SingleMAC.type == SingleMacData.DEMOD_TYPE_DSSS)
			{
				dataLength = 80;
			}
			else
			{
				dataLength = 252;
			}

			// PeakPos ends as the index of the first sample with the largest magnitude. It stays 0
			// when every magnitude is 0 or no sample fits. A record ending mid-sample stores that
			// sample's real part but not its imaginary part.
			double max = 0;
            SingleMAC.PeakPos = 0;
            if (d < length)
            {
                for (i = 0; i < dataLength; i++)
                {
                    if (d + 2 > length) break;
                    SingleMAC.Mp[i].re = BitConverter.ToInt16(data, d);
                    d += 2;
                    if (d + 2 > length) break;
                    SingleMAC.Mp[i].im = BitConverter.ToInt16(data, d);
                    d += 2;
                    if (SingleMAC.Mp[i].Mag > max)
                    {
                        SingleMAC.PeakPos = i;
                        max = SingleMAC.Mp[i].Mag;
                    }
                }
            }
			return 0;
		}
        /// <summary>
        /// MacList holds one entry per address seen. AuthList holds the allowed addresses checked
        /// when SecurityCheck is true. UnauthList collects the first sighting of each address
        /// missing from AuthList.
        /// </summary>
        public static List<PacketData> MacList = new List<PacketData>();
        public static List<PacketData> AuthList = new List<PacketData>();
        public static List<PacketData> UnauthList = new List<PacketData>();
        public static bool SecurityCheck = false;
    }

    /// <summary>
    /// Holds main and backup battery status. Line status, flags, percentages and chemistry are
    /// single bytes; times, voltages, currents and temperature are unsigned 32-bit values.
    /// </summary>
    public class SYSTEM_POWER_STATUS_EX2
    {
        public byte ACLineStatus;
        public byte BatteryFlag;
        public byte BatteryLifePercent;
        public byte Reserved1;
        public uint BatteryLifeTime;
        public uint BatteryFullLifeTime;
        public byte Reserved2;
        public byte BackupBatteryFlag;
        public byte BackupBatteryLifePercent;
        public byte Reserved3;
        public uint BackupBatteryLifeTime;
        public uint BackupBatteryFullLifeTime;
        public uint BatteryVoltage;
        public uint BatteryCurrent;
        public uint BatteryAverageCurrent;
        public uint BatteryAverageInterval;
        public uint BatterymAHourConsumed;
        public uint BatteryTemperature;
        public uint BackupBatteryVoltage;
        public byte BatteryChemistry;

    }
}
