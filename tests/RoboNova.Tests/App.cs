/*
 * Assembles a RoboNova instance on a Framework and shows its window, so tests can drive the real
 * form. The device, reset, dispose, lost and key handlers are private methods of RoboNova, so they
 * are found by name and bound through reflection. The constructor's order matters: the window must
 * exist before its KeyDown is hooked, and the device must exist before InitializeApplication.
 * Click, Frames and Answer pump the message loop so that form events and rendering run on the test
 * thread. Dispose stops playback before it tears down the window, the framework and the temp
 * directory.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Button = System.Windows.Forms.Button;
using Control = System.Windows.Forms.Control;
using Microsoft.Samples.DirectX.UtilityToolkit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace RoboNova.Tests
{
	/// <summary>The program put together the way Main does it, with its window shown.</summary>
	public class App : IDisposable
	{
		/// <summary>
		/// Covers public and private, instance and static members, so one lookup finds any field or
		/// method whatever its access.
		/// </summary>
		public const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
		public Framework Framework = new Framework();
		public RoboNova Robo;
		public GraphicsWindow Window;
		/// <summary>
		/// A GUID formatted without hyphens keeps each App's folder unique. The constructor creates
		/// it and Dispose deletes it recursively.
		/// </summary>
		public string Dir = Path.Combine(Path.GetTempPath(), "robonova-test-" + Guid.NewGuid().ToString("N"));

		public App()
		{
			// Relative paths the program opens then resolve against the test output folder.
			Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
			Directory.CreateDirectory(Dir);
			// CurrentFile is static and outlives each App, so it is cleared here; otherwise a file
			// chosen in one test would carry into the next.
			typeof(RoboNova).GetField("CurrentFile", Any).SetValue(null, null);
			// Also static; a test that turned sliders off would otherwise leave them off for later
			// tests.
			MySlider.EnableAllSlider = true;
			Robo = new RoboNova(Framework);
			Framework.DeviceCreated += (DeviceEventHandler)Handler(typeof(DeviceEventHandler), "OnCreateDevice");
			Framework.DeviceReset += (DeviceEventHandler)Handler(typeof(DeviceEventHandler), "OnResetDevice");
			Framework.Disposing += (EventHandler)Handler(typeof(EventHandler), "OnDestroyDevice");
			Framework.DeviceLost += (EventHandler)Handler(typeof(EventHandler), "OnLostDevice");
			Framework.SetWndProcCallback(new WndProcCallback(Robo.OnMsgProc));
			Framework.SetCallbackInterface(Robo);
			Framework.SetCursorSettings(true, true);
			Framework.Initialize(true, true, true);
			Framework.CreateWindow("RZ-1");
			Framework.Window.KeyDown += (KeyEventHandler)Handler(typeof(KeyEventHandler), "OnKeyEvent");
			Framework.CreateDevice(0, true, 1024, 768, Robo);
			Robo.InitializeApplication();
			Window = (GraphicsWindow)Framework.WindowForm;
			Window.Show();
			Application.DoEvents();
		}

		/// <summary>
		/// If no method of that name exists, GetMethod returns null and CreateDelegate throws.
		/// </summary>
		Delegate Handler(Type type, string name)
		{
			return Delegate.CreateDelegate(type, Robo, typeof(RoboNova).GetMethod(name, Any));
		}

		/// <summary>
		/// A missing field name or a wrong T makes this throw.
		/// </summary>
		public T Get<T>(string field)
		{
			return (T)typeof(GraphicsWindow).GetField(field, Any).GetValue(Window);
		}

		/// <summary>
		/// DoEvents runs the messages the click handler posted before the caller asserts.
		/// </summary>
		public void Click(string button)
		{
			Get<Button>(button).PerformClick();
			Application.DoEvents();
		}

		public string Script
		{
			get { return Get<TextBox>("textBox1").Text; }
			set { Get<TextBox>("textBox1").Text = value; }
		}

		public string Status
		{
			get { return Get<TextBox>("textBox2").Text; }
		}

		public string LastStatus
		{
			get { string[] lines = Get<TextBox>("textBox2").Lines; return lines[lines.Length - 1]; }
		}

		public static string CurrentFile
		{
			get { return (string)typeof(RoboNova).GetField("CurrentFile", Any).GetValue(null); }
		}

		/// <summary>The slider that carries a part index (sliders are laid out out of ID order).</summary>
		public MySlider Slider(int id)
		{
			// Only top-level controls are scanned, and the first slider with a matching ID wins.
			// Null means there is no such slider.
			foreach (Control c in Window.Controls)
				if (c is MySlider && ((MySlider)c).ID == id)
					return (MySlider)c;
			return null;
		}

		public int Angle(int part)
		{
			// CastToInt rounds ties toward zero, so 2.5 reads as 2 and 2.6 as 3.
			return Robo.Mesh.CastToInt(Robo.Mesh.data.parts[part].acces.Angle);
		}

		/// <summary>Runs frames the way the main loop does, for the given time.</summary>
		public void Frames(double seconds)
		{
			// The loop runs on wall-clock time, so the frame count depends on machine speed;
			// callers check ranges rather than exact mid-motion angles.
			DateTime end = DateTime.Now.AddSeconds(seconds);
			while (DateTime.Now < end)
			{
				Framework.Render3DEnvironment();
				Application.DoEvents();
				System.Threading.Thread.Sleep(15);
			}
		}

		/// <summary>
		/// Answers the next modal dialog as a user would: typed is put into its text field (a file
		/// dialog's name box) and the button with the given text is clicked.
		/// </summary>
		public static void Answer(string button, string typed = null, FileDialog fileDialog = null)
		{
			// A Forms timer ticks only while a message loop runs, such as a modal dialog's. Call
			// this before the action that opens the dialog.
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					// Forms already answered are skipped, so two Answer calls made in a row reply
					// to two successive dialogs.
					if (!form.Modal || !form.Visible || answered.Contains(form))
						continue;
					Button target = null;
					// File dialogs are filled through their private name box and open/save button;
					// the button text is not used on this path.
					if (fileDialog != null)
					{
						((System.Windows.Forms.ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Any).GetValue(fileDialog)).Text = typed;
						target = (Button)typeof(FileDialog).GetField("openSaveButton", Any).GetValue(fileDialog);
					}
					else
						target = Find(form, button);
					if (target == null)
						continue;
					// The timer is disposed before the click so it cannot fire again inside a
					// dialog opened by that click.
					timer.Dispose();
					answered.Add(form);
					target.PerformClick();
					return;
				}
			};
			timer.Start();
		}

		static System.Collections.ArrayList answered = new System.Collections.ArrayList();

		static Button Find(Control parent, string text)
		{
			foreach (Control c in parent.Controls)
			{
				if (c is Button && c.Text == text)
					return (Button)c;
				Button inner = Find(c, text);
				if (inner != null)
					return inner;
			}
			return null;
		}

		/// <summary>
		/// Playback is switched off before the window goes, so no frame touches disposed objects.
		/// </summary>
		public void Dispose()
		{
			Robo.MotionEdit.Playing = false;
			Window.Dispose();
			Framework.Dispose();
			Directory.Delete(Dir, true);
		}
	}
}
