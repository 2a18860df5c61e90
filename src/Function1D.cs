/*
 * Defines one-variable functions as a base class that clips input to a [xmin, xmax] domain, with
 * subclasses that supply the formula through evalIntern. Callers use only eval, which checks the
 * domain first and then dispatches to the override.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Text;

namespace Lab1Plot {
	public class Function1D {
		private double _xmin, _xmax;

		protected double xmin { get { return _xmin; } set { _xmin = value; } }
		protected double xmax { get { return _xmax; } set { _xmax = value; } }

		protected double undef ()
		{
			return 0.0;
		}

		/// <summary>
		/// With no bounds given, the domain is the whole finite double range, so eval never clips.
		/// Every subclass here calls this constructor implicitly.
		/// </summary>
		public Function1D ()
		{
			xmin = double.MinValue;
			xmax = double.MaxValue;
		}

		public Function1D (double min, double max)
		{
			xmin = min;
			xmax = max;
		}

		public double eval (double x)
		{
			// Inputs outside the closed domain return undef's 0.0 rather than NaN, so a plot draws
			// them at y = 0. The bounds themselves count as inside.
			if (x < xmin || x > xmax)
				return undef ();
			return evalIntern (x);
		}
		
		protected virtual double evalIntern (double x)
		{
			return 0.0;		
		}
	}

	public class Constant1D : Function1D {
		private double _k;
		public double k { get { return _k; } set { _k = value; } }

		public Constant1D (double k)
		{
			this.k = k;
		}

		protected override double evalIntern (double x)
		{
			return k;
		}
		
		public override string ToString ()
		{
			return "Constant";
		}
	}

	public class Linear1D : Function1D {
		private double _m, _b;
		public double m { get { return _m; } set { _m = value; } }
		public double b { get { return _b; } set { _b = value; } }

		public Linear1D (double m, double b)
		{
			this.m = m;
			this.b = b;
		}

		/// <summary>
		/// Defaults to the identity line y = x, with slope 1 and intercept 0.
		/// </summary>
		public Linear1D () : this (1.0, 0.0)
		{
		}

		protected override double evalIntern (double x)
		{
			return m*x + b;
		}
		
		public override string ToString ()
		{
			return "Linear";
		}
	}

	public class Quadratic1D : Function1D {
		public Quadratic1D ()
		{
		}

		protected override double evalIntern (double x)
		{
			return x*x;
		}
		
		public override string ToString ()
		{
			return "Quadratic";
		}
	}

	public class Sine1D : Function1D {
		public Sine1D ()
		{
		}

		protected override double evalIntern (double x)
		{
			return Math.Sin (x);
		}
		
		public override string ToString ()
		{
			return "Sine";
		}
	}
}
