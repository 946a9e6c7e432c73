/*
 * Parses the raw bytes of an HT capabilities block and an HT information block into the static
 * fields of HT_Cap and HT_Info. Each load copies at most its fixed block size from the source
 * buffer into a private buffer and decodes from there. A length of zero marks the block as absent
 * by clearing its valid flag, and Reset clears both flags. The text methods turn the small numeric
 * codes stored in HT_Cap and HT_Info into display strings, returning "----------" for any code
 * they do not list.
 */
using System;
using System.Windows.Forms;

namespace Mivavan
{
    static class HTData
    {
        /// <summary>
        /// Byte layout read by LoadCapBlock: 0 to 1 capability info, 2 A-MPDU parameters, 3 to 18
        /// the MCS set, 19 to 20 extended capabilities, 21 to 24 TxBF and 25 ASEL.
        /// </summary>
        private const ushort CAP_BLOCK_SIZE = 26;

        /// <summary>
        /// Reused across calls. When len is below 26, the bytes past len are not cleared, so they
        /// still hold what an earlier call left, or zero on first use.
        /// </summary>
        private static byte[] CapBlock = new byte[CAP_BLOCK_SIZE];

        /// <summary>
        /// Only bytes 0, 1, 2, 4 and 5 of this buffer are decoded by LoadInfoBlock.
        /// </summary>
        private const ushort INFO_BLOCK_SIZE = 22;

        private static byte[] InfoBlock = new byte[INFO_BLOCK_SIZE];

        /// <summary>
        /// Becomes true only when LoadCapBlock is called with a nonzero len; Reset and a zero len
        /// set it back to false.
        /// </summary>
        public static bool ValidCapFlag = false;

        public static bool ValidInfoFlag = false;

        public const byte NOT_SUPPORTED = 0;

        public const byte SUPPORTED = 1;

        public static void Reset()
        {
            ValidCapFlag = false;

            ValidInfoFlag = false;
        }

        public static void LoadCapBlock(byte[] src, ushort index, ushort len)
        {
            // A zero length returns before any copy, so the HT_Cap fields keep whatever values
            // they held before.
            if (len == 0)
            {
                ValidCapFlag = false;
                return;
            }

            ValidCapFlag = true;

            // Buffer.BlockCopy throws if src does not hold index + count bytes.
            Buffer.BlockCopy(src, index, CapBlock, 0, Math.Min(CAP_BLOCK_SIZE, len));

            // BitConverter uses the machine byte order. On little-endian hardware, bytes 0x6E,
            // 0x01 give 0x016E.
            HT_Cap.HT_Capabilities_Info = BitConverter.ToUInt16(CapBlock, 0);
            HT_Cap.A_MPDU_Parms = CapBlock[2];

            // Hands the 16 bytes at offsets 3 to 18 to HT_Cap, since the next field starts at
            // offset 19.
            HT_Cap.LoadSupportedMCSSet(CapBlock, 3);

            HT_Cap.HT_Extended_Capabilities = BitConverter.ToUInt16(CapBlock, 19);

            HT_Cap.TxBF_Capabilities = BitConverter.ToUInt32(CapBlock, 21);

            HT_Cap.ASEL_Capabilities = CapBlock[25];
        }

        public static void LoadInfoBlock(byte[] src, ushort index, ushort len)
        {
            if (len == 0)
            {
                ValidInfoFlag = false;
                return;
            }

            ValidInfoFlag = true;

            Buffer.BlockCopy(src, index, InfoBlock, 0, Math.Min(INFO_BLOCK_SIZE, len));

            HT_Info.PrimaryChannel = InfoBlock[0];
            // The low two bits of byte 1 give a value from 0 to 3. For example, byte 0x07 gives
            // offset 3 and StaChannelWidth 4.
            HT_Info.SecondaryChannelOffset = (ushort)(InfoBlock[1] & 3);
            // Keeps the masked bit in place, so the value is 0 or 4, not 0 or 1.
            HT_Info.StaChannelWidth = (byte)(InfoBlock[1] & 4);
            HT_Info.RIFS_Mode = Toolbox.ReturnBool(InfoBlock[1], 8);
            HT_Info.PSMP_STAS_Only = Toolbox.ReturnBool(InfoBlock[1], 16);
            HT_Info.ServiceIntervalGranularity = Toolbox.BitsToUInt16(InfoBlock[1], 5, 3);
            HT_Info.OperatingMode = Toolbox.BitsToUInt16(InfoBlock[2], 0, 2);
            HT_Info.NonGreenfieldStasPresent = Toolbox.ReturnBool(InfoBlock[2], 4);
            HT_Info.XmitBurstLimit = Toolbox.ReturnBool(InfoBlock[2], 8);
            HT_Info.OBSS_NonHT_STAS_Present = Toolbox.ReturnBool(InfoBlock[2], 16);
            // Byte 3 is not read; the flags resume at byte 4.
            HT_Info.DualBeacon = Toolbox.ReturnBool(InfoBlock[4], 64);
            HT_Info.DualCTSProtection = Toolbox.ReturnBool(InfoBlock[4], 128);
            HT_Info.SecondaryBeacon = Toolbox.ReturnBool(InfoBlock[5], 1);
            HT_Info.L_SIG_TXOP_Protection_Full_Support = Toolbox.ReturnBool(InfoBlock[5], 2);
            HT_Info.PCO_Active = Toolbox.ReturnBool(InfoBlock[5], 4);
            HT_Info.PCO_Phase = Toolbox.ReturnBool(InfoBlock[5], 8);
        }

        /// <summary>
        /// Code 2 has no case, so it shows the dashes like any other unlisted value.
        /// </summary>
        public static string GetSMPowerSaveText()
        {
            switch (HT_Cap.SM_Power_Save)
            {
                case 0:
                    return "Static";
                case 1:
                    return "Dynamic";
                case 3:
                    return "SM Enabled";
            }

            return "----------";
        }

        public static string GetRxSTBCText()
        {
            switch (HT_Cap.RxSTBC)
            {
                case 0:
                    return "No Support";
                case 1:
                    return "1 Spatial Stream";
                case 2:
                    return "Up to 2 Spatial Streams";
                case 3:
                    return "Up to 3 Spatial Streams";
            }

            return "----------";
        }

        public static string GetPCOTransitionTimeText()
        {
            switch (HT_Cap.PCO_Transition_Time)
            {
                case 0:
                    return "No Transition";
                case 1:
                    return "400 us";
                case 2:
                    return "1.5 ms";
                case 3:
                    return "5 ms";
            }

            return "----------";
        }

        public static string GetMCSFeedbackText()
        {
            switch (HT_Cap.MCS_Feedback)
            {
                case 0:
                    return "None";
                case 1:
                    return "Reserved";
                case 2:
                    return "Unsolicited";
                case 3:
                    return "MRQ/Unsolicited";
            }

            return "----------";
        }

        public static string GetCalibrateText()
        {
            switch (HT_Cap.TBC_Cal)
            {
                case 0:
                    return "Not Supported";
                case 1:
                    return "Can Respond";
                case 2:
                    return "Reserved";
                case 3:
                    return "Initiate/Respond";
            }

            return "----------";
        }


        /// <summary>
        /// Unlike the other text methods, this takes the field value as an argument, so one mapping
        /// serves any two-bit feedback field a caller passes in.
        /// </summary>
        public static string GetFeedbackText(UInt16 field)
        {
            switch(field)
            {
                case 0:
                    return "Not Supported";
                case 1:
                    return "Delayed";
                case 2:
                    return "Immediate";
                case 3:
                    return "Delayed/Immediate";
            }

            return "----------";
        }

        public static string MinimalGroupingText()
        {
            switch (HT_Cap.TBC_MG)
            {
                case 0:
                    return "None";
                case 1:
                    return "1,2";
                case 2:
                    return "1,4";
                case 3:
                    return "1,2,4";
            }

            return "----------";
        }

        public static string SecondaryChannelOffsetText()
        {
            // Reads the value LoadInfoBlock masked from byte 1, so only 0 to 3 can occur after a
            // load.
            switch (HT_Info.SecondaryChannelOffset)
            {
                case 0:
                    return "None";
                case 1:
                    return "Above Primary";
                case 2:
                    return "Reserved";
                case 3:
                    return "Below Primary";
            }

            return "----------";
        }

        /// <summary>
        /// HT_Info keeps the granularity already scaled from its code to 5 to 40 ms.
        /// </summary>
        public static string ServiceIntervalGranularityText()
        {
            // Any other value, including 0 or a number that is not a multiple of 5 from 5 to 40,
            // falls through to the dashes.
            switch (HT_Info.ServiceIntervalGranularity)
            {
                case 5:
                case 10:
                case 15:
                case 20:
                case 25:
                case 30:
                case 35:
                case 40:
                    return HT_Info.ServiceIntervalGranularity.ToString() + " ms";
            }

            return "----------";
        }


    }
}
