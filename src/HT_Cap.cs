/*
 * Holds the decoded fields of an HT capabilities element as process-wide static state. Each raw
 * value is stored through a property setter or through LoadSupportedMCSSet, which at once splits
 * it into the public fields that follow it. Readers then use those fields directly, so each group
 * reflects the last raw value written to its own property, and groups loaded from different
 * sources can be mixed. Writing a decoded field by hand does not change the raw value, and each
 * getter returns only the raw value last set.
 */
using System;

namespace Mivavan
{
		internal static class HT_Cap
		{
			// HT Capabilities 

			public static ushort HT_Capabilities_Info
			{
				get 
				{
					return _HT_Capabilities_Info;
				}

				set
				{
					// The raw value is stored first because every decode below reads
					// _HT_Capabilities_Info, not value. Multi-bit fields are masked and then
					// shifted down. For example, 0x0B0C gives SM_Power_Save (0x000C)>>2 = 3 and
					// RxSTBC (0x0300)>>8 = 3, and bit 11 selects a Max_A_MSDU_Len of 7935.
					_HT_Capabilities_Info = value;

					LDPC_Coding_Capability = Toolbox.ReturnBool(_HT_Capabilities_Info,1);
					Supported_Channel_Width_Set = Toolbox.ReturnBool(_HT_Capabilities_Info,2);
					SM_Power_Save = (ushort)((_HT_Capabilities_Info & 0x000C) >> 2);
					Greenfield = Toolbox.ReturnBool(_HT_Capabilities_Info,0x0010);
					ShortGI_20MHz = Toolbox.ReturnBool(_HT_Capabilities_Info,0x0020);
					ShortGI_40MHz = Toolbox.ReturnBool(_HT_Capabilities_Info,0x0040);
					TxSTBC = Toolbox.ReturnBool(_HT_Capabilities_Info,0x0080);
					RxSTBC = (ushort)((_HT_Capabilities_Info & 0x0300) >> 8);
					HT_Delayed_Block_Ack = Toolbox.ReturnBool(_HT_Capabilities_Info,0x0400);
					// A set bit 11 selects 7935 and a clear bit selects 3839.
					if((_HT_Capabilities_Info & 0x0800) != 0)
					{
						Max_A_MSDU_Len = 7935;
					}
					else
					{
						Max_A_MSDU_Len = 3839;
					}
					DSSS_CCK_Mode_In_40MHz = Toolbox.ReturnBool(_HT_Capabilities_Info,0x1000);
					PSMP_Support = Toolbox.ReturnBool(_HT_Capabilities_Info,0x2000);
					FortyMHz_Intolerant = Toolbox.ReturnBool(_HT_Capabilities_Info,0x4000);
					L_SIG_TXOP_Protection_Support = Toolbox.ReturnBool(_HT_Capabilities_Info,0x8000);
				}
			}
			/// <summary>
			/// Every field below starts at zero or false and keeps that value until its property is
			/// first set. Max_A_MSDU_Len reads 0, a value the setter never produces, until then.
			/// </summary>
			private static ushort _HT_Capabilities_Info = 0;
			public static bool   LDPC_Coding_Capability=false;
			public static bool   Supported_Channel_Width_Set=false;
			public static ushort SM_Power_Save=0;
			public static bool   Greenfield=false;
			public static bool   ShortGI_20MHz=false;
			public static bool   ShortGI_40MHz=false;
			public static bool   TxSTBC=false;
			public static ushort RxSTBC=0;
			public static bool   HT_Delayed_Block_Ack=false;
			public static ushort Max_A_MSDU_Len=0;
			public static bool   DSSS_CCK_Mode_In_40MHz=false;
			public static bool   PSMP_Support=false;
			public static bool   FortyMHz_Intolerant=false;
			public static bool   L_SIG_TXOP_Protection_Support=false;


			// A_MPDU_Info

			public static byte A_MPDU_Parms
			{
				get 
				{
					return _A_MPDU_Parms;
				}

				set
				{
					_A_MPDU_Parms = value;

					// The two low bits n give 2^(n+13)-1, so n=0 gives 8191 and n=3 gives 65535.
					// The cast applies to the double from Math.Pow, which is exact for these
					// powers, and the 1 is subtracted afterwards in uint. Bits 2-4 give a spacing
					// code of 0..7, and bits 5-7 are not decoded.
					Max_Rx_A_MPDU_Factor = (uint)Math.Pow(2,(_A_MPDU_Parms & 0x03) + 13 )- 1; 
					Min_MPDU_Start_Spacing = (byte)((_A_MPDU_Parms & 0x1C) >> 2); 
				}
			}
			private static byte _A_MPDU_Parms =0;
			public static uint Max_Rx_A_MPDU_Factor=0;
			public static byte Min_MPDU_Start_Spacing=0;


			// Supported_MCS_Set

			private const ushort SUPPORTED_MCS_SET_LEN=16;

			public static ushort HighestSupportedDataRate=0;
			public static bool   Tx_MCS_Set_Defined=false;
			public static bool   Tx_Unequal_Modulation=false;
			public static ushort TxMaxSpatialStreams=0;
			/// <summary>
			/// The 16-byte array is allocated once, and LoadSupportedMCSSet overwrites it in place
			/// on each call.
			/// </summary>
			public static byte [] SupportedMCSSet= new byte [SUPPORTED_MCS_SET_LEN];

			/// <summary>
			/// src must be non-null and hold at least 16 bytes from index. Otherwise
			/// Buffer.BlockCopy throws before any field here changes. Because index is a ushort, it
			/// cannot be negative.
			/// </summary>
			public static void LoadSupportedMCSSet(byte [] src, ushort index)
			{
				Buffer.BlockCopy(src,index,SupportedMCSSet,0,SUPPORTED_MCS_SET_LEN);
				// BitConverter reads bytes 10 and 11 in the platform's byte order, which is
				// little-endian on common hardware, and the mask keeps 10 bits (0..1023). For
				// example, bytes 0x2C and 0x01 give 300.
				HighestSupportedDataRate = (ushort)(BitConverter.ToUInt16(SupportedMCSSet,10) & 0x3FF);


				if((SupportedMCSSet[12]& 0x01) != 0)
				{
					Tx_MCS_Set_Defined = true;
				}
				else
				{
					Tx_MCS_Set_Defined = false;
				}

				// The stream count and the unequal-modulation flag are decoded only when bit 0 of
				// byte 12 is set. Otherwise both are reset, so values from an earlier load do not
				// survive. For example, byte 12 = 0x1D gives TxMaxSpatialStreams (0x0C)>>2 = 3 and
				// sets Tx_Unequal_Modulation to true.
				if(Tx_MCS_Set_Defined)
				{
					TxMaxSpatialStreams = (ushort)((SupportedMCSSet[12] & 0x0C) >> 2);

					if((SupportedMCSSet[12]& 0x10) != 0)
					{
						Tx_Unequal_Modulation = true;
					}
					else
					{
						Tx_Unequal_Modulation = false;
					}
				}
				else
				{
					TxMaxSpatialStreams = 0;
					Tx_Unequal_Modulation = false;
				}				
			}

			// HT Extended Capabilities

			public static ushort HT_Extended_Capabilities
			{
				get 
				{
					return _HT_Extended_Capabilities;
				}

				set
				{
					_HT_Extended_Capabilities = value;
					PCO = Toolbox.ReturnBool(_HT_Extended_Capabilities,0x0001);

					ushort temp=0;
					
					// Two-bit code in bits 1-2, kept as 0..3 (none, 400 us, 1.5 ms, 5 ms) for
					// HTData.GetPCOTransitionTimeText. The default branch cannot be reached
					// because temp is always 0..3.
					temp = (ushort)((_HT_Extended_Capabilities & 0x0006) >> 1);
					switch( temp) 
					{
						case 0x00:
							PCO_Transition_Time = 0;
						break;

						case 0x01:
							PCO_Transition_Time = 1;
							break;
						
						case 0x02:
							PCO_Transition_Time = 2;
							break;
						
						case 0x03:
							PCO_Transition_Time = 3;
							break;

						default:
							PCO_Transition_Time = 0;
							break;
					}

					// Bits 8-9 give a code of 0..3. Bits 3-7 and 12-15 are not decoded.
					MCS_Feedback = (byte)((_HT_Extended_Capabilities & 0x0300) >> 8);
					HTC_Support = Toolbox.ReturnBool(_HT_Extended_Capabilities,0x0400);
					RD_Responder = Toolbox.ReturnBool(_HT_Extended_Capabilities,0x0800);
				}
			}

			private static ushort _HT_Extended_Capabilities =0;
			public static bool   PCO = false;
			public static ushort PCO_Transition_Time = 0;
			public static byte   MCS_Feedback = 0;
			public static bool   HTC_Support = false;
			public static bool   RD_Responder = false;


			// Transmit Beamforming Capabilities

			public static uint TxBF_Capabilities
			{
				get 
				{
					return _TxBF_Capabilities;
				}

				set
				{
					_TxBF_Capabilities = value;

					// The single-bit flags come from bits 0-5 and 8-10 by mask. The remaining
					// groups go through Toolbox.BitsToUInt16 with the arguments shown, and the
					// results are stored as ushort codes.
					TBC_ITR = Toolbox.ReturnBool(_TxBF_Capabilities,0x00000001);
					TBC_RSS = Toolbox.ReturnBool(_TxBF_Capabilities,0x00000002);
					TBC_TSS = Toolbox.ReturnBool(_TxBF_Capabilities,0x00000004);
					TBC_RN = Toolbox.ReturnBool(_TxBF_Capabilities,0x00000008);  
					TBC_TN = Toolbox.ReturnBool(_TxBF_Capabilities,0x00000010);  
					TBC_IT = Toolbox.ReturnBool(_TxBF_Capabilities,0x00000020);         
					TBC_ECT = Toolbox.ReturnBool(_TxBF_Capabilities,0x00000100); 
					TBC_ENBFMC = Toolbox.ReturnBool(_TxBF_Capabilities,0x00000200);  
					TBC_ECBFMC = Toolbox.ReturnBool(_TxBF_Capabilities,0x00000400);   
					TBC_Cal=Toolbox.BitsToUInt16(_TxBF_Capabilities,6,2);
					TBC_ETCF = Toolbox.BitsToUInt16(_TxBF_Capabilities,11,2);         
					TBC_ENBFM = Toolbox.BitsToUInt16(_TxBF_Capabilities,13,2);        
					TBC_ECBFM = Toolbox.BitsToUInt16(_TxBF_Capabilities,15,2);        
					TBC_MG =	Toolbox.BitsToUInt16(_TxBF_Capabilities,17,2);         
					TBC_CSI_NBAS = Toolbox.BitsToUInt16(_TxBF_Capabilities,19,2);     
					TBC_NBFM_NBAS = Toolbox.BitsToUInt16(_TxBF_Capabilities,21,2);    
					TBC_CBFM_NBAS = Toolbox.BitsToUInt16(_TxBF_Capabilities,23,2);    
					TBC_CSI_Max_Rows = Toolbox.BitsToUInt16(_TxBF_Capabilities,25,2); 
					TBC_CEC = Toolbox.BitsToUInt16(_TxBF_Capabilities,27,2);          

				}
			}
			private static uint _TxBF_Capabilities = 0;
			public static bool TBC_ITR = false;
			public static bool TBC_RSS = false;
			public static bool TBC_TSS = false;
			public static bool TBC_RN = false;
			public static bool TBC_TN = false;
			public static bool TBC_IT = false;
			public static bool TBC_ECT = false;
			public static bool TBC_ENBFMC = false;
			public static bool TBC_ECBFMC = false;
			public static ushort TBC_Cal = 0;
			public static ushort TBC_ETCF = 0;
			public static ushort TBC_ENBFM = 0;
			public static ushort TBC_ECBFM = 0;
			public static ushort TBC_MG = 0;
			public static ushort TBC_CSI_NBAS = 0;
			public static ushort TBC_NBFM_NBAS = 0;
			public static ushort TBC_CBFM_NBAS = 0;
			public static ushort TBC_CSI_Max_Rows = 0;
			public static ushort TBC_CEC = 0;



			// ASEL Capabilities

			public static byte ASEL_Capabilities
			{
				get 
				{
					return _ASEL_Capabilities;
				}

				set
				{
					_ASEL_Capabilities = value;

					// Bits 0-6 each map to one flag, and bit 7 is not decoded.
					Antenna_Selection=Toolbox.ReturnBool(_ASEL_Capabilities,0x01);
					TACBO_Explicit_CSI_Feedback = Toolbox.ReturnBool(_ASEL_Capabilities,0x02); 
					TACBO_Antenna_Indices_Feedback = Toolbox.ReturnBool(_ASEL_Capabilities,0x04);
					Explicit_CSI_Feedback = Toolbox.ReturnBool(_ASEL_Capabilities,0x08);    
					Antenna_Indices_Feedback = Toolbox.ReturnBool(_ASEL_Capabilities,0x10); 
					Rx_ASEL = Toolbox.ReturnBool(_ASEL_Capabilities,0x20);   
					Xmit_Sounding_PPDU = Toolbox.ReturnBool(_ASEL_Capabilities,0x40); 
				}
			}
			private static byte _ASEL_Capabilities=0;
			public static bool Antenna_Selection=false;
			public static bool TACBO_Explicit_CSI_Feedback=false;
			public static bool TACBO_Antenna_Indices_Feedback=false;
			public static bool Explicit_CSI_Feedback=false;
			public static bool Antenna_Indices_Feedback=false;
			public static bool Rx_ASEL=false;
			public static bool Xmit_Sounding_PPDU=false;
		}
}
