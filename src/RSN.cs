using System;

namespace Mivavan
{
    /// <summary>
    /// Parses an RSN information element into static fields. Each LoadData call overwrites the
    /// previous results, and each list keeps at most 8 entries.
    /// </summary>
    static class RSN
    {
        #region CipherSuite Constants
        public const int CSS_UseGroup = 0;
        public const int CSS_WEP40 = 1;
        public const int CSS_TKIP = 2;
        public const int CSS_CCMP = 4;
        public const int CSS_WEP104 = 5;
        #endregion

        #region AKMSuite Constants
        public const int AKMSS_RSNA_DEFAULT = 1;
        public const int AKMSS_PSK = 2;
        #endregion

        #region Private Definitions
        public static UInt32 _GroupCipherSuite = 0;
        public static string GetSuiteString = "";
        #endregion

        #region Public Definitions
        public static bool Valid = false;
        public static ushort Version = 0;

        public static string GroupCipherSuiteString = "";

        public static ushort ThisIndex = 0;
        public static ushort PairwiseCipherSuiteCount = 0;
        public static UInt32[] PairwiseCipherSuiteList = new UInt32[8];
        public static string[] PairwiseCipherSuiteStrings = new string[8];

        public static ushort AKMSuiteCount = 0;
        public static UInt32[] AKMSuiteList = new UInt32[8];
        public static string[] AKMSuiteStrings = new string[8];

        public static ushort cap = 0;
        public static ushort PreAuth = 0;
        public static ushort NoPair = 0;
        public static ushort PTKSA = 0;
        public static ushort GTKSA = 0;

        public static ushort PMKIDCount = 0;
        public static UInt32[] PMKIDList = new UInt32[32];
        #endregion

        #region Load Data
        /// <summary>
        /// Reads len bytes from index, clamped to the end of src. Field order: version (2), group
        /// suite (4), pairwise count (2) and suites (4 each), AKM count (2) and suites (4 each),
        /// capabilities (2). Each step stops when its bytes would pass end, so a short element
        /// leaves the later fields as they were and Valid false.
        /// </summary>
        public static void LoadData(byte[] src, ushort index, ushort len)
        {
            Valid = false;

            //grab pointer to RSN in byte array
            int o = index;
            int end = Math.Min(index + len, src.Length);

            //Version
            if (o + 2 > end)
                return;
            Version = (BitConverter.ToUInt16(src, o)); o += 2;

            //Group Cipher Suite
            //insert into array for later analysis
            if (o + 4 > end)
                return;
            GroupCipherSuite = (BitConverter.ToUInt32(src, o)); o += 4;

            //Pairwise Cipher Suite Count
            if (o + 2 > end)
                return;
            PairwiseCipherSuiteCount = (BitConverter.ToUInt16(src, o)); o += 2;
            // Only the first 8 entries are read into the fixed arrays, while
            // PairwiseCipherSuiteCount keeps the declared value.
            for (ushort i = 0; i < Math.Min(PairwiseCipherSuiteCount, (ushort)8); i++)
            {
                //check that item list not overrun
                if (o + 4 > end)
                    break;

                ThisIndex = i;

                //Pairwise Cipher Suite List
                //insert into array for later analysis
                PairwiseCipherSuiteList[i] = (BitConverter.ToUInt32(src, o)); o += 4;
            }
            UpdatePairwiseStrings();

            //some access points do not insert AKM nor RSN CAPs
            //check if we are already at end of RSN packet
            if (o + 2 > end)
                return;

            //AKM Suite Count
            AKMSuiteCount = (BitConverter.ToUInt16(src, o)); o += 2;

            //check if at end of RSN packet
            if (o >= end)
                return;

            for (ushort i = 0; i < Math.Min(AKMSuiteCount, (ushort)8); i++)
            {
                //Check if we have reached end of the item list prematurely
                if (o + 4 > end)
                    break;

                ThisIndex = i;

                //AKM Suite List
                //insert into array for later analysis
                AKMSuiteList[i] = (BitConverter.ToUInt32(src, o)); o += 4;
            }
            UpdateAKMStrings();

            //check if there are RSN Capabilities
            if (o + 2 > end)
                return;

            //RSN Capabilities bits
            Capabilities = (BitConverter.ToUInt16(src, o)); o += 2;

            // Valid is only set here, once the capabilities field has been read.
            Valid = true;
        }

        public static UInt32 GroupCipherSuite
        {
            set
            {
                _GroupCipherSuite = value;

                // Read little-endian, the low three bytes are the suite's OUI bytes 00-0F-AC and
                // the high byte is the suite type.
                UInt32 b = _GroupCipherSuite & 0xFFFFFF;
				
                if (b == 0xAC0F00)
                {
                    // For any value with this OUI, dividing by 0xFFFFFF yields the high byte. For
                    // example, 0x04AC0F00 / 0xFFFFFF = 78384896 / 16777215 = 4, which is CCMP.
                    UInt32 c = _GroupCipherSuite / 0xFFFFFF;

                    GetSuite(c);
                    GroupCipherSuiteString = GetSuiteString;
                }
                else
                    GroupCipherSuiteString = "Vendor Specific";
            }
            get
            {
                return (_GroupCipherSuite);
            }
        }

        /// <summary>
        /// Builds one string per stored pairwise suite, using the same OUI test and division as
        /// GroupCipherSuite.
        /// </summary>
        public static void UpdatePairwiseStrings()
        {
            for (ushort i = 0; i < Math.Min(PairwiseCipherSuiteCount, (ushort)8); i++)
            {
                UInt32 b = PairwiseCipherSuiteList[i] & 0xFFFFFF;

                PairwiseCipherSuiteStrings[i] = "";

                if (b == 0xAC0F00)
                {
                    UInt32 c = PairwiseCipherSuiteList[i] / 0xFFFFFF;

                    GetSuite(c);

                    PairwiseCipherSuiteStrings[i] = GetSuiteString;
                }
                else
                    PairwiseCipherSuiteStrings[i] = "Vendor Specific";
            }
        }

        public static void UpdateAKMStrings()
        {
            for (ushort i = 0; i < Math.Min(AKMSuiteCount, (ushort)8); i++)
            {
                UInt32 b = AKMSuiteList[i] & 0xFFFFFF;

                AKMSuiteStrings[i] = "";

                if (b == 0xAC0F00)
                {
                    UInt32 c = AKMSuiteList[i] / 0xFFFFFF;

                    GetAKMSuite(c);
                    AKMSuiteStrings[i] = GetSuiteString;
                }
                else
                    AKMSuiteStrings[i] = "Vendor Specific";
            }
        }
        #endregion

        #region RSN Cap property
        public static ushort Capabilities
        {
            set
            {
                cap = value;

                // Bit 0 is pre-authentication and bit 1 is no-pairwise. Bits 2-3 are PTKSA and
                // bits 4-5 are GTKSA. For example, 0x0028 gives PTKSA 2 and GTKSA 2.
                PreAuth = (ushort)(cap & 0x0001);
                NoPair = (ushort)((cap & 0x0002) >> 1);
                PTKSA = (ushort)((cap & 0x000C) >> 2);
                GTKSA = (ushort)((cap & 0x0030) >> 4);
            }
            get
            {
                return (cap);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// The result goes to GetSuiteString, which GetAKMSuite also writes, so read it right after
        /// the call. Type 3 and types above 5 stay Reserved.
        /// </summary>
        private static void GetSuite(UInt32 ThisSuite)
        {
            GetSuiteString = "Reserved";
            switch (ThisSuite)
            {
                case 0:
                    GetSuiteString = "Use Group Cipher Suite";
                    break;
                case 1:
                    GetSuiteString = "WEP-40";
                    break;
                case 2:
                    GetSuiteString = "TKIP";
                    break;
                case 3:
                    break;
                case 4:
                    GetSuiteString = "CCMP";
                    break;
                case 5:
                    GetSuiteString = "WEP-104";
                    break;
            }
        }

        /// <summary>
        /// Type 0 and types above 2 stay Reserved.
        /// </summary>
        private static void GetAKMSuite(UInt32 ThisSuite)
        {
            GetSuiteString = "Reserved";
            switch (ThisSuite)
            {
                case 0:
                    break;
                case 1:
                    GetSuiteString = "RSNA DEFAULT";
                    break;
                case 2:
                    GetSuiteString = "PSK";
                    break;
            }
        }
        #endregion
    }
}
