/*
 * Checks that each command button appends one script line built from its inputs, in click order,
 * and that the script is marked as changed.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.DirectX;
using Xunit;

namespace RoboNova.Tests
{
	public class EditJobTests
	{
		/// <summary>
		/// Twenty-four channels at 100, each followed by a comma. Substring(4) drops the first
		/// "100," so that slider 0's 120 can take its place.
		/// </summary>
		const string Home = "100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,";

		[Fact]
		public void CommandButtonsAppendTheirLines()
		{
			using (App app = new App())
			{
				app.Get<NumericUpDown>("waitNumericUpDown").Value = 3;
				app.Get<NumericUpDown>("speedNumericUpDown2").Value = 4;
				app.Click("waitButton");
				app.Click("SpeedButton");
				app.Click("ptpOnButton");
				app.Click("ptpOffButton");
				app.Slider(0).Value = 120;
				app.Click("moveButton");
				// A wait of 3 is written in thousandths, as WAIT 3000.
				Assert.Equal("WAIT 3000\r\nSPEED 4\r\nPTP ALLON\r\nPTP ALLOFF\r\nMOVE G24,120," + Home.Substring(4) + "\r\n", app.Script);
				Assert.True(app.Window.ScriptChanged);
			}
		}
	}
}
