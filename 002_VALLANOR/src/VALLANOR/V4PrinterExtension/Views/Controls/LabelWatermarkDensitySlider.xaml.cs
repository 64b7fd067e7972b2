/*
 * Code-behind for a slider whose up and down buttons step DensitySlider.Value by Interval, whose
 * getter always returns 5, and pass each result through Clamp with bounds 0 and 255.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VALLANOR.V4DriverCommonLib.Util;

namespace VALLANOR.V4PrinterExtension.Views.Controls
{
	public partial class LabelWatermarkDensitySlider
	{
		public double Interval { get { return 5d; } set { ; } }

		public LabelWatermarkDensitySlider()
		{
			InitializeComponent();
		}

		private void upButton_Click(object sender, EventArgs e)
		{
			DensitySlider.Value = addInterval(DensitySlider.Value, false);
		}

		private void downButton_Click(object sender, EventArgs e)
		{
			DensitySlider.Value = addInterval(DensitySlider.Value, true);
		}

		/// <summary>
		/// Snaps x down to a multiple of the interval. A downward click keeps that snapped value if
		/// it differs from x; otherwise a full step is applied. For example, 12 gives 15 up or 10
		/// down, and 10 gives 15 or 5.
		/// </summary>
		private double addInterval(double x, bool negative)
		{
			var interval = Interval;
			var mod = x - x % interval;

			if ((!negative && mod > x) || (negative && mod < x))
				return mod.Clamp(0d, 255d);

			mod += (negative ? -interval : interval);

			return mod.Clamp(0d, 255d);
		}
	}
}
