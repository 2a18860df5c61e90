/*
 * Draws a function plot in a picture box and lets the mouse pan, zoom, move the axes and read off
 * values. The plot window [xmin, xmax] × [ymin, ymax] and the screen are linked by plotToScreen
 * and screenToPlot. OnPaint calls plot, which clears the box, draws the ticks and the value pair
 * if enabled, samples the function at a fixed number of steps and joins the samples with lines.
 * The mouse handlers and MainForm change the shared range and display fields, then call Refresh to
 * repaint.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

namespace Lab1Plot
{
	public class PlotForm : PictureBox
	{
		// Mapping from plot to screen coordinates.
		private double _xmin, _xmax, _ymin, _ymax;

		// Number of tick marks along axes.
		private int _nticksx, _nticksy;

		// Function to plot.
		private Function1D _func;

		// Display axes?
		private bool _showAxes;

		// Show value pair?
		private bool _showValuePair;

		// X location of value pair.
		private int _valuePairX;

		// Drawing axes.
		private int _axesCenterX, _axesCenterY;

		// Previous mouse position.
		private float _prevMx, _prevMy;

		// Plotting steps.
		private float[] _fx;
		/// <summary>
		/// _x and _fx hold the sampled points, and their length must equal _nsteps; the steps
		/// setter keeps this by reallocating both arrays.
		/// </summary>
		private float[] _x;
		private int _nsteps;

		// Drawing variables.
		private Graphics _graphics;
		private SolidBrush _tickBrush;
		private SolidBrush _plotBrush;
		private Pen _plotPen;
		private Pen _tickPen;
		private Font _font;
		
		public double xmin { get { return _xmin; } set { _xmin = value; } }
		public double xmax { get { return _xmax; } set { _xmax = value; } }
		public double ymin { get { return _ymin; } set { _ymin = value; } }
		public double ymax { get { return _ymax; } set { _ymax = value; } }

		public int nticksx { get { return _nticksx; } set { _nticksx = value; } }
		public int nticksy { get { return _nticksy; } set { _nticksy = value; } }

		public Function1D func { get { return _func; } set { _func = value; } }

		public bool showAxes { get { return _showAxes; } set { _showAxes = value; } }
		public bool showValuePair { get { return _showValuePair; } set { _showValuePair = value; } }

		public PlotForm ()
		{
			// Configure Graphics Window.
			ClientSize = new Size (400, 400);
			BackColor = Color.White;

			// Setup internal graphics variables.
			_graphics = CreateGraphics ();
			_tickBrush = new SolidBrush(Color.Black);
			_plotBrush = new SolidBrush(Color.Black);
			_plotPen = new Pen(_plotBrush, 2.0f);
			_tickPen = new Pen(_tickBrush, 1.0f);
			// Called here and from MainForm's reset button. Besides the range, it also moves the
			// axes origin back near the bottom-left corner, 35 pixels in and 30 up.
			setToDefaultRange();

			// Initialize mouse position.
			_prevMx = 0.0f;
			_prevMy = 0.0f;

			// Rough plotting steps.
			steps = 150;
			nticksx = 20;
			nticksy = 20;
			showAxes = true;
			showValuePair = true;
			_valuePairX = -1;
			_font = new Font("Arial", 8.0f);

			// Defaults.
			func = new Sine1D();
		}

		public void setToDefaultRange ()
		{
			_axesCenterX = 35;
			_axesCenterY = Size.Height - 30;
			xmin = -3.0; ymin = -3.0;
			xmax = 3.0; ymax = 3.0;
		}

		/// <summary>
		/// Setting steps allocates fresh, zeroed sample arrays of that length, and plot refills
		/// them on the next paint.
		/// </summary>
		public int steps
		{ 
			get { return _nsteps; }
			set
			{
				_nsteps = value;
				_fx = new float[_nsteps];
				_x = new float[_nsteps];
			}
		}

		/// <summary>
		/// The pen was built from the brush but keeps its own color, so both are set to keep them
		/// matching.
		/// </summary>
		public Color plotColor
		{
			get { return _plotBrush.Color; }
			set
			{
				_plotBrush.Color = value;
				_plotPen.Color = value;
			}
		}

		/* Screen is in integer values starting at (0, 0) as top left go to width
		 * and height as bottom right. Convert these values to be mapped to
		 * the plotting window [xmin ... xmax], [ymin ... ymax]. */
		void screenToPlot (float sx, float sy, out float x, out float y)
		{
			int w = Size.Width; 
			int h = Size.Height; 
			x = (float)(((double)sx/w) * (xmax - xmin) + xmin);
			y = (float)(((double)(h - sy)/w) * (ymax - ymin) + ymin);
		}

		void plotToScreen (float x, float y, out float sx, out float sy)
		{
			int w = Size.Width;
			int h = Size.Height;
			// A linear map: xmin goes to 0 and xmax to the width, and y is flipped because screen
			// y grows downward. With range [-3, 3] and a 400-pixel box, the point (0, 1.5) maps to
			// (200, 400 - 0.75*400 = 100).
			sx = (float)(((x - xmin)/(xmax - xmin))*w);
			sy = (float)(h - ((y - ymin)/(ymax - ymin))*h);
		}

		public void plot (Graphics g)
		{
			g.Clear(Color.White);
			
			if (showAxes) drawTicks (g);
			// The value pair shows only after the mouse has moved over the box, because
			// _valuePairX starts at -1.
			if (showValuePair && _valuePairX >= 0 && _valuePairX < Size.Width) drawValuePair (g);

			// Samples are evenly spaced with both ends included. With the default 150 steps over
			// [-3, 3], d = 6/149 ≈ 0.0403.
			double d = (xmax - xmin)/(steps - 1);

			// With no function set, the arrays keep their previous samples, so the last curve is
			// drawn again.
			if (func != null) {
				for (int i = 0; i < steps; i++) {
					_x[i] = (float)(i*d + xmin);
					_fx[i] = (float)func.eval (_x[i]);
				}
			}

			for (int i = 0; i < steps - 1; i++)
			{
				float sx, sy, tx, ty;
				plotToScreen (_x[i], _fx[i], out sx, out sy);
				plotToScreen (_x[i+1], _fx[i+1], out tx, out ty);
				g.DrawLine (_plotPen, sx, sy, tx, ty);
			}
		}

		protected void drawTicks (Graphics g)
		{
			int w = Size.Width;
			int h = Size.Height;
			int tickLength = 4;

			// Draw main axes.
			g.DrawLine (_tickPen, 0, _axesCenterY, w, _axesCenterY);
			g.DrawLine (_tickPen, _axesCenterX, 0, _axesCenterX, h);

			// Drawing strings.
			StringFormat strFormat = new StringFormat();
			strFormat.Alignment = StringAlignment.Center;
			// Pixels being drawn on --- simple offset.
			int fw = 20; // Pixels offset.
			int fh = 8; // Pixels offset.

			// Draw X axis ticks and labels.
			for (int x = -nticksx; x < nticksx; ++x) {
				// Mapping of plot values to screen values.
				float xt = (float)x/(nticksx - 1);
				// Ticks run from -nticksx to nticksx - 1, spaced w/(nticksx - 1) pixels apart from
				// the axes origin, so many of them fall outside the box. With 20 ticks and width
				// 400, tick 5 lies at 35 + 5/19*400 ≈ 140.
				Point tickPos = new Point((int)(xt*(double)w + _axesCenterX), _axesCenterY - tickLength);
				g.DrawLine (_tickPen, tickPos.X, _axesCenterY - tickLength, tickPos.X, _axesCenterY + tickLength);
				
				// Only every fifth tick gets a label. The text is the plot coordinate of the
				// tick's screen position, placed in a box centered below it.
				if ((x%5) == 0) {
					Rectangle rect = new Rectangle(new Point(tickPos.X - fw, tickPos.Y - fh + 15), new Size(fw*2, fh*2));
					float xtp, ytp;
					screenToPlot (tickPos.X, tickPos.Y, out xtp, out ytp);
					g.DrawString (string.Format("{0:0.00}", xtp), _font, _tickBrush, rect, strFormat);
				}
			}

			// Draw Y axis ticks and labels.
			for (int y = -nticksy; y < nticksy; ++y) {
				float yt = (float)y/(nticksy - 1);
				Point tickPos = new Point(_axesCenterX, (int)(yt*(double)h + _axesCenterY));
				g.DrawLine (_tickPen, _axesCenterX - tickLength, tickPos.Y, _axesCenterX + tickLength, tickPos.Y);
				
				if ((y%5) == 0) {
					// Adjust drawing location to center around tick point.
					Rectangle rect = new Rectangle(new Point(tickPos.X - fw*2, tickPos.Y - fh + 2), new Size(fw*2, fh*2));
					float xtp, ytp;
					screenToPlot (tickPos.X, tickPos.Y, out xtp, out ytp);
					g.DrawString (string.Format("{0:0.00}", ytp), _font, _tickBrush, rect, strFormat);
				}				
			}
		}

		protected void drawValuePair (Graphics g)
		{
			StringFormat strFormat = new StringFormat();
			strFormat.Alignment = StringAlignment.Center;

			// Get x value.
			float x, fx;
			// Only the x of the mouse column is used; the y from screenToPlot is overwritten by
			// the function's value at that x.
			screenToPlot (_valuePairX, 0, out x, out fx);
			fx = (float)func.eval (x);

			// Find plot location.
			float sx, sy;
			plotToScreen (x, fx, out sx, out sy);
			g.DrawEllipse (_tickPen, sx - 5, sy - 5, 10, 10);
			
			// Drawing loation.
			int fw = 40; // Pixels offset.
			int fh = 8; // Pixels offset.
			Rectangle rect = new Rectangle(new Point((int)sx, (int)sy - 15), new Size(fw*2, fh*2));
			g.DrawString (string.Format("({0:0.00},{1:0.00})", x, fx), _font, _tickBrush, rect, strFormat);
		}

		protected override void OnMouseDown (MouseEventArgs e)
		{
			base.OnMouseDown (e);
			if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right) {
				_prevMx = e.X;
				_prevMy = e.Y;
			}
		}

		protected override void OnMouseUp (MouseEventArgs e)
		{
			base.OnMouseUp (e);
		}

		protected override void OnMouseMove (MouseEventArgs e)
		{
			base.OnMouseMove (e);
			float mx = e.X;
			float my = e.Y;

			/* Translation. */
			if (e.Button == MouseButtons.Left) {
				// Panning shifts the range by the drag's fraction of the box size. Dragging 100
				// pixels left on a 400-pixel box with a 6-wide range adds 1.5 to xmin and xmax, so
				// the view moves right. The y shift is negated because screen y grows downward.
				double dx = (_prevMx - mx)/(double)Size.Width*(xmax - xmin);
				xmin += dx;
				xmax += dx;
				double dy = -(_prevMy - my)/(double)Size.Height*(ymax - ymin);
				ymin += dy;
				ymax += dy;
				_prevMx = mx;
				_prevMy = my;
				Refresh ();
			}
			/* Zooming. */
			else if (e.Button == MouseButtons.Right) {
				double st = 0.8;
				// Zooming scales each range by its own size. Dragging down gives dy > 0 and widens
				// both ranges, which zooms out. Dragging down 50 pixels on a 400-pixel box gives
				// dy = 0.1, so a 6-wide x range grows by 0.6 on each side, to 7.2.
				double dy = -(_prevMy - my)/(double)Size.Height*st;
				double ddx = dy*(xmax - xmin); 
				double ddy = dy*(ymax - ymin); 
				xmin -= ddx; xmax += ddx;
				ymin -= ddy; ymax += ddy;
				_prevMx = mx;
				_prevMy = my;
				Refresh();
			} else if (e.Button == MouseButtons.Middle) {
				// Redefine axes center.
				_axesCenterX = (int)mx;
				_axesCenterY = (int)my;
				Refresh ();
			} else if (showValuePair) {
				_valuePairX = (int)mx;
				Refresh ();
			}
		}

		protected override void OnPaint (PaintEventArgs e)
		{
			base.OnPaint (e);
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			plot (e.Graphics);
		}
	}
}
