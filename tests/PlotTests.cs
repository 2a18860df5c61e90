/*
 * Tests the plotting window by building a MainForm, picking its child controls by type and
 * position, and driving them either by setting properties or by invoking protected event handlers
 * through reflection. Each test then checks PlotForm's public fields, or renders PlotForm into an
 * offscreen bitmap and samples pixels for dark ink. Many expectations assume the default view
 * spans -3 to 3 on both axes, so one pixel is 6/width or 6/height units.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Lab1Plot
{
	public class PlotTests
	{
		// The n-th control of a type, in the order MainForm adds them.
		static T find<T> (MainForm form, int n = 0) where T : Control
		{
			// ElementAt throws when the form holds n or fewer controls of type T, so a changed
			// layout fails loudly rather than testing the wrong control.
			return form.Controls.OfType<T> ().ElementAt (n);
		}

		// Calls a protected handler (OnClick, OnMouseDown, OnMouseMove) as the user's action would.
		static void call (Control c, string handler, EventArgs e)
		{
			// NonPublic finds protected handlers inherited from Control; a misspelt name makes
			// GetMethod return null, so Invoke then throws.
			c.GetType ().GetMethod (handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke (c, new object[] { e });
		}

		static void mouse (PlotForm p, string handler, MouseButtons button, int x, int y)
		{
			// One click and a wheel delta of 0, as a plain press or move would report.
			call (p, handler, new MouseEventArgs (button, 1, x, y, 0));
		}

		static Bitmap draw (PlotForm p)
		{
			// The bitmap matches the form's size, and plot draws straight into it, so no shown
			// window or paint message is needed.
			Bitmap b = new Bitmap (p.Size.Width, p.Size.Height);
			using (Graphics g = Graphics.FromImage (b))
				p.plot (g);
			return b;
		}

		static bool dark (Bitmap b, int x, int y)
		{
			Color c = b.GetPixel (x, y);
			// All three channels must be below 128, so black counts as dark, but a pure red curve
			// (255, 0, 0) does not.
			return c.R < 128 && c.G < 128 && c.B < 128;
		}

		[Fact]
		public void startPlotsConstantInRedWithAxes ()
		{
			using (MainForm form = new MainForm ()) {
				PlotForm p = find<PlotForm> (form);
				Assert.Equal ("Plot!", form.Text);
				Assert.Equal ("Constant", p.func.ToString ());
				Assert.Equal (0.5, p.func.eval (2.0));
				Assert.Equal (Color.Red.ToArgb (), p.plotColor.ToArgb ());
				Assert.True (p.showAxes);
				Assert.Equal (20, p.nticksx);
				Assert.Equal (20, p.nticksy);
			}
		}

		[Fact]
		public void functionsListSetsTheFunction ()
		{
			using (MainForm form = new MainForm ()) {
				PlotForm p = find<PlotForm> (form);
				ComboBox funcs = find<ComboBox> (form, 0);
				// Indexed by SelectedIndex: sine, constant, 2.0 for x, and 4.0 for x squared, all
				// evaluated at 2.0.
				double[] expected = { 0.5, 2.0, 4.0, Math.Sin (2.0) };
				// Index 0 comes last so that selecting it is a real change from 3, whatever the
				// list started on.
				foreach (int i in new[] { 1, 2, 3, 0 }) {
					funcs.SelectedIndex = i;
					Assert.Equal (expected[i], p.func.eval (2.0), 6);
				}
			}
		}

		[Fact]
		public void colorsListSetsTheCurveColor ()
		{
			using (MainForm form = new MainForm ()) {
				PlotForm p = find<PlotForm> (form);
				ComboBox colors = find<ComboBox> (form, 1);
				Color[] expected = { Color.Black, Color.Red, Color.Blue, Color.Green };
				for (int i = 0; i < 4; i++) {
					colors.SelectedIndex = i;
					Assert.Equal (expected[i].ToArgb (), p.plotColor.ToArgb ());
				}
			}
		}

		[Fact]
		public void axesCheckBoxHidesAndShowsTheAxes ()
		{
			using (MainForm form = new MainForm ()) {
				PlotForm p = find<PlotForm> (form);
				CheckBox axes = find<CheckBox> (form, 0);
				// (35, 5) is a spot covered by the default axes.
				Assert.True (dark (draw (p), 35, 5));
				call (axes, "OnClick", EventArgs.Empty);
				Assert.False (p.showAxes);
				Assert.False (dark (draw (p), 35, 5));
				call (axes, "OnClick", EventArgs.Empty);
				Assert.True (dark (draw (p), 35, 5));
			}
		}

		[Fact]
		public void numTicksSetsTheTicksOfBothAxes ()
		{
			using (MainForm form = new MainForm ()) {
				PlotForm p = find<PlotForm> (form);
				// Setting Value raises the track bar's change event without user input.
				find<TrackBar> (form).Value = 3;
				Assert.Equal (3, p.nticksx);
				Assert.Equal (3, p.nticksy);
			}
		}

		[Fact]
		public void resetRangeBringsBackTheDefaultView ()
		{
			using (MainForm form = new MainForm ()) {
				PlotForm p = find<PlotForm> (form);
				// Pan, then move the axes, so the reset has to undo both the range and the axis
				// position.
				mouse (p, "OnMouseDown", MouseButtons.Left, 100, 100);
				mouse (p, "OnMouseMove", MouseButtons.Left, 150, 120);
				mouse (p, "OnMouseMove", MouseButtons.Middle, 200, 100);
				form.Show (); // PerformClick acts only on a button that is shown.
				find<Button> (form).PerformClick ();
				Assert.Equal (new[] { -3.0, 3.0, -3.0, 3.0 }, new[] { p.xmin, p.xmax, p.ymin, p.ymax });
				Bitmap b = draw (p);
				Assert.True (dark (b, 35, 5));
				Assert.True (dark (b, 5, p.Size.Height - 30));
				// The axes moved to x = 200 must be gone again.
				Assert.False (dark (b, 200, 5));
			}
		}

		[Fact]
		public void valuePairMarksTheValueUnderTheMouse ()
		{
			using (MainForm form = new MainForm ()) {
				PlotForm p = find<PlotForm> (form);
				find<ComboBox> (form, 0).SelectedIndex = 2;
				mouse (p, "OnMouseMove", MouseButtons.None, 300, 0);
				// The ring's right edge at (x, x*x), 5 pixels right of its centre.
				int w = p.Size.Width, h = p.Size.Height;
				// Worked example: with w = 600, mouse x 300 gives x = 0 and sy = h/2; scanning 304
				// to 306 tolerates rounding.
				double x = 300.0/w*6.0 - 3.0;
				int sy = (int)(h - (x*x + 3.0)/6.0*h);
				Func<Bitmap, bool> ring = b => Enumerable.Range (304, 3).Any (sx => dark (b, sx, sy));
				Assert.True (ring (draw (p)));
				// The second check box hides the marker.
				call (find<CheckBox> (form, 1), "OnClick", EventArgs.Empty);
				Assert.False (ring (draw (p)));
			}
		}

		[Fact]
		public void leftDragPansByTheDistanceDragged ()
		{
			using (MainForm form = new MainForm ()) {
				PlotForm p = find<PlotForm> (form);
				mouse (p, "OnMouseDown", MouseButtons.Left, 100, 100);
				mouse (p, "OnMouseMove", MouseButtons.Left, 150, 140);
				// Dragging 50 pixels right moves the range left; with w = 600, dx = -0.5. Dragging
				// down raises the y range.
				double dx = -50.0/p.Size.Width*6.0, dy = 40.0/p.Size.Height*6.0;
				Assert.Equal (-3.0 + dx, p.xmin, 6);
				Assert.Equal (3.0 + dx, p.xmax, 6);
				Assert.Equal (-3.0 + dy, p.ymin, 6);
				Assert.Equal (3.0 + dy, p.ymax, 6);
			}
		}

		[Fact]
		public void rightDragDownWidensAndUpNarrows ()
		{
			using (MainForm form = new MainForm ()) {
				PlotForm p = find<PlotForm> (form);
				mouse (p, "OnMouseDown", MouseButtons.Right, 100, 100);
				mouse (p, "OnMouseMove", MouseButtons.Right, 100, 150);
				double wide = p.xmax - p.xmin;
				Assert.True (wide > 6.0);
				Assert.Equal (wide, p.ymax - p.ymin, 6);
				// Zooming stays centred on 0 and keeps both axes equally wide.
				Assert.Equal (0.0, p.xmin + p.xmax, 6);
				mouse (p, "OnMouseMove", MouseButtons.Right, 100, 50);
				Assert.True (p.xmax - p.xmin < wide);
				Assert.True (p.ymax - p.ymin < wide);
			}
		}

		[Fact]
		public void middleDragMovesTheAxesToTheMouse ()
		{
			using (MainForm form = new MainForm ()) {
				PlotForm p = find<PlotForm> (form);
				mouse (p, "OnMouseDown", MouseButtons.Middle, 100, 100);
				mouse (p, "OnMouseMove", MouseButtons.Middle, 200, 100);
				Bitmap b = draw (p);
				Assert.True (dark (b, 200, 5));
				Assert.True (dark (b, 5, 100));
				Assert.False (dark (b, 35, 5));
				// A middle drag moves only the drawn axes, not the range.
				Assert.Equal (new[] { -3.0, 3.0, -3.0, 3.0 }, new[] { p.xmin, p.xmax, p.ymin, p.ymax });
			}
		}
	}
}
