/*
 * Builds the main window: a plot area above a block of controls that pick the function, the line
 * color, axis display, tick count, range reset and value-pair display. Each control's event
 * handler copies its setting into the shared PlotForm and then calls Refresh, so the plot repaints
 * with the new setting. The form keeps no plotting state of its own; PlotForm holds all of it, and
 * Main runs this form as the application.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;

namespace Lab1Plot
{
	public class MainForm : Form
	{
		private PlotForm _plotform;
		private ComboBox _funcCombo;
		private ComboBox _plotColorCombo;
		private CheckBox _axesCheckbox;
		private TrackBar _nticksTbar;
		private Button _resetRangeButton;
		private CheckBox _valuePairCheckbox;

		public MainForm ()
		{
			int borderPad = 20;
			int plotSize = 400;
			// The width leaves borderPad on both sides of the 400-pixel plot (400 + 2*20 = 440),
			// and the extra height below holds the controls.
			ClientSize = new Size (plotSize + 2*borderPad, 600);

			// Setup Plot Form.
			_plotform = new PlotForm ();
			_plotform.Parent = this;
			_plotform.Location = new Point (borderPad, borderPad);
			_plotform.BorderStyle = BorderStyle.FixedSingle;
			Controls.Add (_plotform);

			// Settup Choose Function Form.
			Label funcLabel = new Label ();
			funcLabel.Text = "Functions: ";
			funcLabel.Parent = this;
			// Controls stack below the plot starting at plotSize + 2*borderPad = 440, with later
			// rows shifted down by offy, axesOffy and offy2.
			funcLabel.Location = new Point (borderPad, plotSize + 2*borderPad);

			int offy = 24;
			int axesOffy = 32;

			// Function Combo.
			_funcCombo = new ComboBox();
			_funcCombo.Parent = this;
			_funcCombo.Location = new Point (borderPad, plotSize + 2*borderPad + offy);
			_funcCombo.Size = new Size (180, 20);
			_funcCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			// The items are function objects, not strings. The drop-down shows each one through
			// its ToString, and funcSelectionChanged casts SelectedItem back to Function1D.
			_funcCombo.Items.Add (new Constant1D (0.5));
			_funcCombo.Items.Add (new Linear1D ());
			_funcCombo.Items.Add (new Quadratic1D ());
			_funcCombo.Items.Add (new Sine1D ());
			_funcCombo.SelectedIndexChanged += new EventHandler (funcSelectionChanged);
			// The handler is attached before the index is set, so selecting index 0 fires it and
			// replaces PlotForm's default Sine1D with the constant 0.5 at startup.
			_funcCombo.SelectedIndex = 0;

			// Settup Plot Color Form.
			int colorOffx = 220;
			Label plotColorLabel = new Label ();
			plotColorLabel.Text = "Colors: ";
			plotColorLabel.Parent = this;
			plotColorLabel.Location = new Point (borderPad + colorOffx, plotSize + 2*borderPad);

			_plotColorCombo = new ComboBox();
			_plotColorCombo.Parent = this;
			_plotColorCombo.Location = new Point (borderPad + colorOffx, plotSize + 2*borderPad + offy);
			_plotColorCombo.Size = new Size (180, 20);
			_plotColorCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			_plotColorCombo.Items.Add ("Black");
			_plotColorCombo.Items.Add ("Red");
			_plotColorCombo.Items.Add ("Blue");
			_plotColorCombo.Items.Add ("Green");
			_plotColorCombo.SelectedIndexChanged += new EventHandler (plotColorSelectionChanged);
			// Index 1 is "Red", and the handler is already attached, so the plot starts red
			// instead of the pen's initial black.
			_plotColorCombo.SelectedIndex = 1;

			// Show Axes Checkbutton.
			_axesCheckbox = new CheckBox ();
			_axesCheckbox.Parent = this;
			_axesCheckbox.Size = new Size (50, 30);
			_axesCheckbox.Text = "Axes";
			_axesCheckbox.Location = new Point (borderPad, plotSize + 2*borderPad + offy + axesOffy);
			_axesCheckbox.Click += new EventHandler (showAxesChanged);
			// The handler listens to Click, and setting Checked in code raises no Click, so the
			// plot's showAxes keeps its own default of true until the user clicks.
			_axesCheckbox.Checked = true;

			// Number of ticks.
			int nticksOffx = 60;
			Label nticksLabel = new Label ();
			nticksLabel.Text = "Num Ticks:";
			nticksLabel.Size = new Size (80, 30);
			nticksLabel.Parent = this;
			nticksLabel.Location = new Point (borderPad + nticksOffx, plotSize + 2*borderPad + offy + axesOffy);
			nticksLabel.TextAlign = ContentAlignment.MiddleCenter;

			_nticksTbar = new TrackBar ();
			_nticksTbar.Parent = this;
			_nticksTbar.Minimum = 3;
			_nticksTbar.Maximum = 40;
			_nticksTbar.Size = new Size (270, 30);
			_nticksTbar.Location = new Point (borderPad + nticksOffx + 80, plotSize + 2*borderPad + offy + axesOffy);
			// Value is set before the ValueChanged handler is attached, so the 20 here matches
			// PlotForm's own default tick count without raising an event.
			_nticksTbar.Value = 20;
			_nticksTbar.ValueChanged += new EventHandler (nticksChanged);

			// Reset range button.
			int offy2 = 45;
			_resetRangeButton = new Button ();
			_resetRangeButton.Parent = this;
			_resetRangeButton.Text = "Rest Range";
			_resetRangeButton.Click += new EventHandler (resetRangeClicked);
			_resetRangeButton.Location = new Point (borderPad, plotSize + 2*borderPad + offy + axesOffy + offy2);
			
			// Show Value Pair Checkbutton.
			_valuePairCheckbox = new CheckBox ();
			_valuePairCheckbox.Parent = this;
			_valuePairCheckbox.Size = new Size (120, 30);
			_valuePairCheckbox.Text = "Value Pair";
			_valuePairCheckbox.Location = new Point (borderPad + 100, plotSize + 2*borderPad + offy + axesOffy + offy2);
			_valuePairCheckbox.Click += new EventHandler (showValuePairChanged);
			_valuePairCheckbox.Checked = true;

			Text = "Plot!";
		}

		private void showValuePairChanged (object sender, EventArgs e)
		{
			CheckBox vp = (CheckBox)sender;
			_plotform.showValuePair = vp.Checked;
			_plotform.Refresh ();
		}

		private void resetRangeClicked (object sender, EventArgs e)
		{
			_plotform.setToDefaultRange ();
			_plotform.Refresh ();
		}

		private void nticksChanged (object sender, EventArgs e)
		{
			TrackBar tbar = (TrackBar)sender;
			// This one slider drives both axes, so through it x and y get the same tick count,
			// between 3 and 40.
			_plotform.nticksx = _plotform.nticksy = tbar.Value;
			_plotform.Refresh ();
		}

		private void showAxesChanged (object sender, EventArgs e)
		{
			CheckBox cbox = (CheckBox)sender;
			_plotform.showAxes = cbox.Checked;
			_plotform.Refresh ();
		}

		private void funcSelectionChanged (object sender, EventArgs e)
		{
			ComboBox cb = (ComboBox)sender;
			_plotform.func = (Function1D)cb.SelectedItem;
			_plotform.Refresh ();
		}

		private void plotColorSelectionChanged (object sender, EventArgs e)
		{
			ComboBox cb = (ComboBox)sender;
			string cs = (string)cb.SelectedItem;
			// Maps the item text to a color. The default branch catches only text that is not in
			// the list, and it falls back to red.
			switch (cs)
			{
				case "Black": _plotform.plotColor = Color.Black; break;
				case "Red": _plotform.plotColor = Color.Red; break;
				case "Blue": _plotform.plotColor = Color.Blue; break;
				case "Green": _plotform.plotColor = Color.Green; break;
				default: _plotform.plotColor = Color.Red; break;
			}
			_plotform.Refresh ();
		}

		public static void Main ()
		{
			Application.Run (new MainForm ());
		}
	}
}
