using System;

namespace Mivavan
{
	/// <summary>
	/// A mutable complex number: a multipath tap (re, im) and the sums CFR builds from them.
	/// </summary>
	public struct Complex
	{
		public double re;
		public double im;

		public Complex(double re, double im)
		{
			this.re = re;
			this.im = im;
		}

		public double Mag
		{
			get { return Math.Sqrt(re * re + im * im); }
		}

		public double MagSq
		{
			get { return re * re + im * im; }
		}

		public double Arg
		{
			get { return Math.Atan2(im, re); }
		}

		public static Complex operator *(Complex a, Complex b)
		{
			return new Complex(a.re * b.re - a.im * b.im, a.re * b.im + a.im * b.re);
		}

		public static Complex operator +(Complex a, Complex b)
		{
			return new Complex(a.re + b.re, a.im + b.im);
		}
	}
}
