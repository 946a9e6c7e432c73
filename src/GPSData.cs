/*
 * Holds one GPS fix and timing record decoded from a byte buffer, plus a calendar date and time of
 * day derived from it. Load walks a fixed layout starting at offset 4 and reads multi-byte fields
 * big-endian through the Flip helpers. Once the week and millisecond fields are read, it calls
 * UpdateDate and UpdateTime. Status bits then set the two lock flags. The copy constructor
 * duplicates every public field of another instance.
 */
using System;

namespace Mivavan
{
	public class GPSData
	{
		// From LOC_ATTR_STRUCT
		public byte LatitudeSign;									// 0 - North, 1 - South
		/// <summary>
		/// Unsigned magnitude, with the hemisphere carried by LatitudeSign; 2^30 converts to 45.0
		/// degrees in Load.
		/// </summary>
		public uint Latitude;										// 90.0 / 2^31
		public double LatDegrees;

		/// <summary>
		/// Signed, so negative raw values give negative degrees: -2^30 converts to -90.0.
		/// </summary>
		public int Longitude;										// 180.0 / 2^31
		public double LonDegrees;

		public byte AltitudeDirection;
		public uint Altitude;

		public byte SemiMajorUncertaintyValue;
		public byte SemiMinorUncertaintyValue;
		public byte MajorAxisOrientation;

		public byte AltitudeUncertaintyValue;
		public byte Confidence;										// percent

		public uint Speed;
		public uint Bearing;

		// From MSR_TIME_TAG_RAW_STRUCT
		public ushort Week;											// since 22 Aug. 1999
		public uint Milliseconds;									// since beginning of week
		public ushort Microseconds;		
		public ushort Nanoseconds;

		// From MSR_TIME_TAG_AUX_STRUCT
		public byte VisSats;
		public byte TrkSats;
		public ushort Dop;
		
		public ushort Status;
		public bool Lock2D;
		public bool Lock3D;

		// Derived so that a time of day is available
		public byte Hour;
		public byte Minute;
		public byte Second;
		public int Month;
		public int Day;
		public int Year;

		private DateTime RefDate;

		public double WeekSeconds;
		public double SubWeekSeconds;

		public GPSData(GPSData sd)
		{
			RefDate = new DateTime(1999, 8, 22, 0, 0, 0); // Reference date
			LatitudeSign = sd.LatitudeSign;
			Latitude = sd.Latitude;
			LatDegrees = sd.LatDegrees;
			Longitude = sd.Longitude;
			LonDegrees = sd.LonDegrees;
			AltitudeDirection = sd.AltitudeDirection;
			Altitude = sd.Altitude;
			SemiMajorUncertaintyValue = sd.SemiMajorUncertaintyValue;
			SemiMinorUncertaintyValue = sd.SemiMinorUncertaintyValue;
			MajorAxisOrientation = sd.MajorAxisOrientation;
			AltitudeUncertaintyValue = sd.AltitudeUncertaintyValue;
			Confidence = sd.Confidence;
			Speed = sd.Speed;
			Bearing = sd.Bearing;
			Week = sd.Week;
			Milliseconds = sd.Milliseconds;
			Microseconds = sd.Microseconds;
			Nanoseconds = sd.Nanoseconds;
			VisSats = sd.VisSats;
			TrkSats = sd.TrkSats;
			Dop = sd.Dop;
			Status = sd.Status;
			Lock2D = sd.Lock2D;
			Lock3D = sd.Lock3D;
			Hour = sd.Hour;
			Minute = sd.Minute;
			Second = sd.Second;
			Month = sd.Month;
			Day = sd.Day;
			Year = sd.Year;
			WeekSeconds = sd.WeekSeconds;
			SubWeekSeconds = sd.SubWeekSeconds;
		}

		public GPSData()
		{
		}

		/// <summary>
		/// Offsets are fixed, so data needs at least 49 bytes. A shorter buffer throws partway
		/// through and the empty catch swallows it: fields read before that point hold new values
		/// and the rest keep their earlier ones.
		/// </summary>
		public void Load(byte[] data, uint length)
		{
			try
			{
				int pos = 4;
				LatitudeSign = data[pos];
				pos++;
				Latitude = FlipUInt32(data, pos);
				pos += 4;
				LatDegrees = (double)Latitude*90.0/Math.Pow(2,31);

				Longitude = FlipInt32(data, pos);
				pos += 4;
				LonDegrees = (double)Longitude/Math.Pow(2,31)*180.0;

				AltitudeDirection = data[pos];
				pos++;
				Altitude = FlipUInt32(data, pos);
				pos += 4;

				SemiMajorUncertaintyValue = data[pos];
				pos++;
				SemiMinorUncertaintyValue = data[pos];
				pos++;
				MajorAxisOrientation = data[pos];
				pos++;

				AltitudeUncertaintyValue = data[pos];
				pos++;

				Confidence = data[pos];
				pos++;
				
				// Speed and Bearing are stepped over, so Load never sets them.
				pos += 3;  // skip speed
				pos += 3;  // skip bearing

				Week = FlipUInt16(data, pos);
				pos += 2;
				Milliseconds = FlipUInt32(data, pos);
				pos += 4;
				Microseconds  = FlipUInt16(data, pos);
				pos += 2;
				Nanoseconds = FlipUInt16(data, pos);
				pos += 2;

				// Both read Week and Milliseconds, so they must run after those reads.
				UpdateDate();
				UpdateTime();

				VisSats = data[pos];
				pos++;
				TrkSats = data[pos];
				pos++;

				// Unlike the other multi-byte fields this one is not flipped, so it is read in the
				// host's byte order.
				Dop = BitConverter.ToUInt16(data, pos);
				pos += 2;

				pos += 4;

				Status = FlipUInt16(data, pos);
				pos += 2;
				// Each bit is tested on its own, so Lock2D and Lock3D can both be true.
				if((Status & 0x80) != 0)
				{
					Lock3D = true;
				}
				else
				{
					Lock3D = false;
				}
				if((Status & 0x40) != 0)
				{
					Lock2D = true;
				}
				else
				{
					Lock2D = false;
				}
			}
			catch{}
		}

		private void UpdateDate()
		{
			// The product is formed in int before it is stored as a double; Week 1 gives 604800
			// seconds.
			WeekSeconds = Week*7*24*60*60;
			DateTime sysDate = new DateTime(1999, 8, 22);
			sysDate = sysDate.AddSeconds(WeekSeconds);
			// Integer division drops the sub-second part: 90,061,999 ms gives 90061 s.
			SubWeekSeconds = Milliseconds/1000;
			sysDate = sysDate.AddSeconds(SubWeekSeconds);
			Month = sysDate.Month;
			Day = sysDate.Day;
			Year = sysDate.Year;
		}

		private void UpdateTime()
		{
			// Milliseconds counts from the start of the week, so the modulo strips whole days. For
			// 90,061,000 ms this gives 25 % 24 = 1 hour, 1501 % 60 = 1 minute and 90061 % 60 = 1
			// second.
			Hour = (byte)((Milliseconds/3600000) % 24);
			Minute = (byte)((Milliseconds/60000) % 60);
			Second = (byte)((Milliseconds/1000) % 60);
		}

		/// <summary>
		/// Reversing the bytes lets BitConverter read a big-endian field on a little-endian host;
		/// bytes 00 00 01 00 give 256.
		/// </summary>
		private uint FlipUInt32(byte[] data, int pos)
		{
			byte[] b = new byte[4];
			b[0] = data[pos+3];
			b[1] = data[pos+2];
			b[2] = data[pos+1];
			b[3] = data[pos];

			return(BitConverter.ToUInt32(b, 0));
		}

		/// <summary>
		/// Same reversal with a signed result, so a leading byte of 0x80 or more gives a negative
		/// value.
		/// </summary>
		private int FlipInt32(byte[] data, int pos)
		{
			byte[] b = new byte[4];
			b[0] = data[pos+3];
			b[1] = data[pos+2];
			b[2] = data[pos+1];
			b[3] = data[pos];

			return(BitConverter.ToInt32(b, 0));
		}

		private ushort FlipUInt16(byte[] data, int pos)
		{
			byte[] b = new byte[2];
			b[0] = data[pos+1];
			b[1] = data[pos];

			return(BitConverter.ToUInt16(b, 0));
		}
	}
}
