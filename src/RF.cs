/*
 * Holds a set of frequency bands measured in 50 kHz steps and tells where a frequency lies
 * relative to them. Load or the copy constructor fills Band, then CombineBands merges bands whose
 * ends meet into CBand, which every query uses. The double overloads convert MHz to steps with
 * StepCount, work in steps, and convert back with MHz.
 */
using System;

namespace Mivavan
{

	public class BandCls
	{
		public uint Start;
		public uint Stop;

		public BandCls()
		{}

	}

	/// <summary>
	/// Summary description for RF.
	/// </summary>
	public class RF
	{

		public const int HIGHER = 1;
		public const int LOWER	= 0;

		/// <summary>
		/// Bands counts the raw bands in Band; CBands counts the merged bands in CBand, which has
		/// ten slots.
		/// </summary>
		public ushort	Bands;
		public BandCls[]	Band;
		//the following combine overlapped bands together
		public ushort	CBands;
		public BandCls[]	CBand;

		public RF(){}

		public RF(RF rf)
		{
			this.Bands	= rf.Bands;
			this.Band = new BandCls[Bands];
			this.CBand = new BandCls[10];
			for(ushort ctr=0;ctr<10;ctr++)
				CBand[ctr] = new BandCls();
			for(ushort ctr=0;ctr<Bands;ctr++)
			{
				this.Band[ctr] = new BandCls();
				this.Band[ctr].Start = rf.Band[ctr].Start;
				this.Band[ctr].Stop	= rf.Band[ctr].Stop;
			}
			CombineBands();
		}

		/// <summary>
		/// Layout: a UInt16 band count, then pairs of UInt32 start and stop values, each multiplied
		/// by 4 into the band array. Reading ends once the offset reaches length, and Bands then
		/// counts only the bands read whole.
		/// </summary>
		public void Load(byte[] data, uint length)
		{
			Bands =  BitConverter.ToUInt16(data,0);
			this.Band = new BandCls[Bands];
			this.CBand = new BandCls[10];
			for(ushort ctr=0;ctr<10;ctr++)
			{
				CBand[ctr] = new BandCls();
			}
			ushort i = 2;
			for(ushort ctr =0;ctr<Bands;ctr++)
			{
				Band[ctr] = new BandCls();
				//watch out for index out of range exceptions!
				Band[ctr].Start = BitConverter.ToUInt32(data,i)*4;
				i+=4;
				if(i>=length)
				{
					Bands = ctr;
					break;
				}
				Band[ctr].Stop = BitConverter.ToUInt32(data,i)*4;
				i+=4;
				if(i>=length)
				{
					Bands = (ushort)(ctr+1);
					break;
				}
			}
			CombineBands();

		}

		private void CombineBands()
		{
			// THIS IS WHERE WE COMBINE Bands THAT TOUCH OR OVERLAP
			short j;
			short k;
			bool combined = false;
			CBands=1;
			// Seeds the merged list with the first band, then joins each later band to any merged
			// band whose stop equals its start or whose start equals its stop; only ends that meet
			// exactly are joined. For [100,200], [200,300], [500,600] this yields [100,300] and
			// [500,600] with CBands 2. A band that joins nothing opens a new slot, and merging
			// stops once CBands reaches ten.
			CBand[CBands-1].Start = Band[0].Start;
			CBand[CBands-1].Stop = Band[0].Stop;
			for(j=1;j<Bands;j++)
			{
				combined = false;
				for(k=0;k<CBands;k++)
				{
					if(Band[j].Start == CBand[k].Stop) 
					{
						CBand[k].Stop = Band[j].Stop;
						combined = true;
					}
									
					if(Band[j].Stop == CBand[k].Start) 
					{
						CBand[k].Start = Band[j].Start;
						combined = true;
					}
				}
				if(combined ==false)
				{
					CBands++;
					if(CBands>=10)
						return;
					CBand[CBands-1].Start = Band[j].Start;
					CBand[CBands-1].Stop = Band[j].Stop;
				}
			}

		}

		public uint StepCount(double frequency)
		{
			// The cast truncates: 2412.03 MHz gives 48240.6, so 48240 steps, which MHz turns back
			// into 2412.0.
			return (uint)(frequency/.05);		//50kHz steps
		}

		public double MHz(uint step_count)
		{
			return step_count*.05;
		}

		public bool InBand(double frequency)
		{
			return InBand(StepCount(frequency));
		}

		public bool InBand(uint frequency)
		{
			bool retval=false;
			for(ushort ctr=0;ctr<CBands;ctr++)
			{
				if((frequency >= CBand[ctr].Start) &&
					(frequency <= CBand[ctr].Stop))
				{
					retval = true;
					break;
				}
			}
			return retval;
		}

		public bool InMargins(uint frequency, uint lmargin, uint rmargin)
		{
			bool retval=false;
			for(ushort ctr=0;ctr<CBands;ctr++)
			{
				// Like InBand, but each band is shrunk by lmargin at its start and rmargin at its
				// stop.
				if((frequency >= CBand[ctr].Start+lmargin) &&
					(frequency <= CBand[ctr].Stop-rmargin))
				{
					retval = true;
					break;
				}
			}
			return retval;
		}

		public int BandNumber(double f)
		{
			uint Hz50k = StepCount(f);
			for(int ctr=0;ctr<CBands;ctr++)
			{
				if((Hz50k >= CBand[ctr].Start) && 
					(Hz50k <= CBand[ctr].Stop))
				{
				
					return ctr;
				}
			}
			return -1;
		}

		public bool SameBand(double f1, double f2)
		{
			int b1 = BandNumber(f1);
			int b2 = BandNumber(f2);
			if((b1==b2) && b1!=-1)
				return true;
			else
				return false;
		}

		public double LeftRail(double f)
		{
			// Both rails use the merged band that holds f, so f must lie in some band.
			int b = BandNumber(f);
			return(MHz(CBand[b].Start));
		}

		public double RightRail(double f)
		{
			int b = BandNumber(f);
			return(MHz(CBand[b].Stop));
		}

		public double Normalize(double frequency, double margin)
		{
			return(MHz(Normalize(StepCount(frequency), StepCount(margin))));
		}

		public uint Normalize(uint f, uint margin)
		{
			int temp;
			// The uint difference wraps, and the int cast turns it back into a signed distance, so
			// Abs gives the gap on either side of an edge.
			int shortest_dist = Math.Abs((int)(f - CBand[0].Start));
			uint NormVal = CBand[0].Start+margin;
			temp = Math.Abs((int)(f - CBand[0].Stop));
			if(temp<shortest_dist)
			{
				shortest_dist = temp;
				NormVal = CBand[0].Stop-margin;
			}
			for(ushort ctr=1;ctr<CBands;ctr++)
			{
				temp = Math.Abs((int)(f - CBand[ctr].Start));
				if(temp<shortest_dist)
				{
					shortest_dist = temp;
					NormVal = CBand[ctr].Start+margin;
				}
				temp = Math.Abs((int)(f - CBand[ctr].Stop));
				if(temp<shortest_dist)
				{
					shortest_dist = temp;
					NormVal = CBand[ctr].Stop-margin;
				}
			}
			// Keeps f only when it is in a band and at least margin from the nearest edge;
			// otherwise returns that edge moved margin inward. With band [2000,2100] and margin
			// 10, f 2050 stays, while f 2005 is 5 from the start and becomes 2010.
			if(InBand(f) && ((uint)(shortest_dist)>=margin))
				return f;
			else
				return NormVal;
        
		}

		public double Normalize(double frequency, double lmargin, double rmargin)
		{
			return(MHz(Normalize(StepCount(frequency), StepCount(lmargin), StepCount(rmargin))));
		}

		public uint Normalize(uint f, uint lmargin, uint rmargin)
		{
			// Frequencies already inside some band's margins are returned unchanged. Otherwise the
			// nearest edge is chosen as below, moved inward by lmargin for a start or rmargin for
			// a stop.
			if(InMargins(f,lmargin,rmargin))
				return f;
			int temp;
			int shortest_dist = Math.Abs((int)(f - CBand[0].Start));
			uint NormVal = CBand[0].Start+lmargin;
			temp = Math.Abs((int)(f - CBand[0].Stop));
			if(temp<shortest_dist)
			{
				shortest_dist = temp;
				NormVal = CBand[0].Stop-rmargin;
			}
			for(ushort ctr=1;ctr<CBands;ctr++)
			{
				temp = Math.Abs((int)(f - CBand[ctr].Start));
				if(temp<shortest_dist)
				{
					shortest_dist = temp;
					NormVal = CBand[ctr].Start+lmargin;
				}
				temp = Math.Abs((int)(f - CBand[ctr].Stop));
				if(temp<shortest_dist)
				{
					shortest_dist = temp;
					NormVal = CBand[ctr].Stop-rmargin;
				}
			}
			return NormVal;
        
		}

	}// end class RF
}
