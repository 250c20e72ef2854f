/*
 * Runs the program's real Main through reflection while a Forms timer, ticking inside Main's
 * message loop, drives the window in two steps. The first tick records the startup state and
 * starts a two-move script. The second records the result after playback, then closes the window
 * twice: once refused, once confirmed with a save. Main returns only after the second close, so
 * its assertions run last.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Button = System.Windows.Forms.Button;
using Control = System.Windows.Forms.Control;
using Microsoft.Samples.DirectX.UtilityToolkit;
using Xunit;

namespace RoboNova.Tests
{
	public class StartTests
	{
		// Main opens the window and runs frames; closing it asks first,
		// offers to save a changed script, and the process ends with 0.
		[Fact]
		public void MainOpensTheWindowRunsFramesAndEndsWithZeroAfterTheCloseIsConfirmed()
		{
			Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
			string file = System.IO.Path.GetTempFileName();
			GraphicsWindow window = null;
			string seen = null;
			int step = 0;
			Timer timer = new Timer();
			timer.Interval = 300;
			timer.Tick += delegate
			{
				// Snapshot of the title, script box, status box, mesh part count and every slider
				// value as Main left them.
				if (step == 0)
				{
					foreach (Form f in Application.OpenForms)
						window = f as GraphicsWindow ?? window;
					seen = window.Text + "|" + Field<TextBox>(window, "textBox1").Text + "|" + Field<TextBox>(window, "textBox2").Text + "|" + window.parent.Mesh.data.count;
					foreach (Control c in window.Controls)
						if (c is MySlider)
							seen += "," + ((MySlider)c).Value;
					Field<TextBox>(window, "textBox1").Text = "MOVE G24,110" + Rest + "SPEED 1\r\nMOVE G24,130" + Rest;
					Field<Button>(window, "startButton").PerformClick();
					// 1.5 s gives the SPEED 1 move time to finish before the second tick.
					timer.Interval = 1500;
				}
				else
				{
					timer.Dispose();
					seen += "|" + window.parent.MotionEdit.Playing + "," + window.parent.Mesh.getAngles()[0];
					// No keeps the window open; Yes closes it, and Yes again saves the changed script.
					App.Answer("No");
					window.Close();
					seen += "|" + window.Visible;
					// With CurrentFile set, confirming the save writes to this temp file.
					typeof(RoboNova).GetField("CurrentFile", App.Any).SetValue(null, file);
					App.Answer("Yes");
					App.Answer("Yes");
					window.Close();
				}
				step++;
			};
			timer.Start();
			object code = typeof(RoboNova).GetMethod("Main", App.Any).Invoke(null, null);
			// Expected: empty script, "Hello!!" status, 16 parts, sixteen sliders at 100, playback
			// over at angle 30, and the window still visible after the refused close.
			Assert.Equal("RZ-1||Hello!!|16" + string.Concat(System.Linq.Enumerable.Repeat(",100", 16)) + "|False,30|True", seen);
			Assert.Equal(0, code);
			// Two header lines plus three script lines put the last MOVE at index 4. TrimEnd drops
			// the line break that ReadAllLines removes.
			Assert.Equal("MOVE G24,130" + Rest.TrimEnd(), System.IO.File.ReadAllLines(file)[4]);
			System.IO.File.Delete(file);
		}

		/// <summary>
		/// The 23 channels after the first, each at 100, ending with a line break.
		/// </summary>
		const string Rest = ",100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,\r\n";

		static T Field<T>(GraphicsWindow window, string name)
		{
			return (T)typeof(GraphicsWindow).GetField(name, App.Any).GetValue(window);
		}
	}
}
