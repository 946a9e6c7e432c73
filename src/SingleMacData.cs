namespace Mivavan
{
	public class SingleMacData
	{
		#region Public Constants

		public const int TYPE_AP			= 0;
		public const int TYPE_STA			= 1;
		public const int PT_MGMT			= 0;	//packet type management
		public const int PT_CONTROL		= 1;	//packet type control
		public const int PT_DATA			= 2;	//packet type data
		public const int PT_RESERVED		= 3;	//packet type reserved
		public const int PT_OTHER			= -1;	//packet type -1 other
		public const int PT_MGMT_BEACON			=0;
		public const int PT_MGMT_PROBE_REQUEST	=1;
		public const int PT_MGMT_PROBE_RESPONSE	=2;

		public const byte DEMOD_TYPE_DSSS		=0;
		public const byte DEMOD_TYPE_OFDM		=1;

		#endregion Public Constants

		#region Public Properties and Fields 

		public string	strSSID;
		public string	strManufacturer;
		public byte		rate;
		public short	rssi;
		public byte		type;
		public byte		flags;
		public ushort	control_flags;
		public ushort	packet_length;
		public bool		ess;
		public bool		ibss;
		public ushort	fc;///frame control
		public bool		Wep;
		public ushort	cap;///capabilities
		public byte		channel;
		public ushort	PeakPos;

		/// <summary>
		/// Type sits in bits 2-3 and subtype in bits 4-7. Only management beacons, probe requests
		/// and probe responses are recognised; everything else stays PT_OTHER. Protected-frame bit
		/// 0x4000 sets Wep.
		/// </summary>
		public ushort frame_control
		{
			get {return fc;}
			set	{
					fc=value;
					packet_type = PT_OTHER;//assume that we don't know this one
					int type = (fc & 0x000C)>>2;
					int subtype = (fc & 0x00F0)>>4;
					switch(type)
					{
						case PT_MGMT:
							switch(subtype)
							{
								case 0x4://probe request
									packet_type=PT_MGMT_PROBE_REQUEST;
									break;
								case 0x8://beacon
									packet_type=PT_MGMT_BEACON;
									break;
								case 0x5://probe response
									packet_type=PT_MGMT_PROBE_RESPONSE;
									break;
								default:
									break;
							}
							break;
						default:
							break;
					} //end switch

					if((fc&(0x0040<<8))!=0)
						Wep = true;
					else
						Wep = false;
			}
		}

		/// <summary>
		/// Bit 0 marks ESS, which makes typestr AP, otherwise STA; type keeps the demodulation type
		/// from the record. Bit 4 can only turn Wep on, never off, so its effect follows what
		/// frame_control already set.
		/// </summary>
		public ushort capabilities
		{
			get {return cap;}
			set	{
					cap=value;
					if((cap & 0x0001) !=0 )
						ess = true;
					else
						ess = false;

					if((cap & 0x0002) !=0 )
						ibss = true;
					else
						ibss = false;

					if(ess)
					{
						typestr = "AP";
					}
					else
					{
						typestr = "STA";
					}
					if((cap & 0x0010)!=0 )
						Wep = true;

				}

		}

		public string[] strAddress = new string[3];

		public string typestr = "";
		public byte[] mac = new byte[6];
		public int	packet_type = PT_OTHER;
		public Complex[] Mp = new Complex[252];
		#endregion Public Properties and Fields 

		#region Constructors

		//copy constructor
		public SingleMacData(SingleMacData mi)
		{
			channel			=	mi.channel;
			mi.strAddress.CopyTo(strAddress, 0);
			rssi			=	mi.rssi;
			strManufacturer	=	mi.strManufacturer;
			strSSID			=	mi.strSSID;
			type			=	mi.type;
			typestr			=	mi.typestr;
			mi.mac.CopyTo(mac, 0);
			fc				=	mi.fc;
			packet_type		=	mi.packet_type;
			Wep				=	mi.Wep;
			cap				=	mi.cap;
			ess				=	mi.ess;
			ibss			=	mi.ibss;
			PeakPos			=	mi.PeakPos;
			for(int ctr=0;ctr<252;ctr++)
			{
				Mp[ctr]		= new Complex(mi.Mp[ctr].re,mi.Mp[ctr].im);
			}
		}

		public SingleMacData()
		{
			strAddress[0]	= "00-00-00-00-00-00";
			strSSID			= "";
			strManufacturer	= "";
			rssi			= -120;
			channel			= 0;
			type			= 0;
			mac.Initialize();
			PeakPos			= 0;
			for(int ctr=0;ctr<252;ctr++)
			{
				Mp[ctr]		= new Complex(0,0); 
			}
		}

		#endregion Constructors
	}
}
