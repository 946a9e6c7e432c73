namespace Mivavan
{
	/// <summary>
	/// Plain holder for decoded HT operation values. Nothing here validates or derives them, except
	/// the service-interval scaling.
	/// </summary>
	internal static class HT_Info
	{
		// Primary Channel
		public static byte PrimaryChannel;

		// Secondary Channel Offset
		public static ushort SecondaryChannelOffset;

		// STA Channel Width
		public static byte StaChannelWidth;

		// RIFS Mode
		public static bool RIFS_Mode;

		// PSMP-STAS-Only
		public static bool PSMP_STAS_Only;        

		// Service Interval Granularity
		private static ushort _ServiceIntervalGranularity;
		public static ushort ServiceIntervalGranularity
		{
			get
			{
				return _ServiceIntervalGranularity;
			}
			set
			{
				// Turns the raw code into a scaled value as code*5 + 5. For example, 0 becomes 5
				// and 3 becomes 20. Because of this, reading the property back does not return
				// what was assigned, and re-assigning the read value scales it again.
				_ServiceIntervalGranularity = (ushort)((uint)(value*5) + 5);
			}
		}

		// Operating Mode
		public static ushort OperatingMode;

		// Non-Greenfield-STAs-Present
		public static bool NonGreenfieldStasPresent;

		// Transmit-Burst-Limit
		public static bool XmitBurstLimit;

		// OBSS-NonHT-STAs-Present
		public static bool OBSS_NonHT_STAS_Present;

		// Dual-Beacon 
		public static bool DualBeacon;

		// Dual-CTS-Protection
		public static bool DualCTSProtection;

		// Secondary-Beacon
		public static bool SecondaryBeacon;

		// L-SIG-TXOP-Protection-Full-Support
		public static bool L_SIG_TXOP_Protection_Full_Support;

		// PCO-Active
		public static bool PCO_Active;

		// PCO-Phase
		public static bool PCO_Phase;

	}
}
