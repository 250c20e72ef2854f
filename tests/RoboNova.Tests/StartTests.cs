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
		// J1 and J16: Main opens the window as the program starts; closing it asks first and
		// the process ends with 0.
		[Fact]
		public void MainOpensTheWindowAndEndsWithZeroAfterTheCloseIsConfirmed()
		{
			Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
			GraphicsWindow window = null;
			string seen = null;
			Timer timer = new Timer();
			timer.Interval = 300;
			timer.Tick += delegate
			{
				timer.Dispose();
				foreach (Form f in Application.OpenForms)
					window = f as GraphicsWindow ?? window;
				seen = window.Text + "|" + Field<TextBox>(window, "textBox1").Text + "|" + Field<TextBox>(window, "textBox2").Text + "|" + window.parent.Mesh.data.count;
				foreach (Control c in window.Controls)
					if (c is MySlider)
						seen += "," + ((MySlider)c).Value;
				// No keeps the window open; Yes closes it.
				App.Answer("No");
				window.Close();
				seen += "|" + window.Visible;
				App.Answer("Yes");
				window.Close();
			};
			timer.Start();
			object code = typeof(RoboNova).GetMethod("Main", App.Any).Invoke(null, null);
			Assert.Equal("RZ-1||Hello!!|16" + string.Concat(System.Linq.Enumerable.Repeat(",100", 16)) + "|True", seen);
			Assert.Equal(0, code);
		}

		static T Field<T>(GraphicsWindow window, string name)
		{
			return (T)typeof(GraphicsWindow).GetField(name, App.Any).GetValue(window);
		}
	}
}
