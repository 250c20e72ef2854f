/*
 * Drives the shown window through its controls, through mouse and key handlers invoked by
 * reflection, and through rendered frames. The tests cover playback, sliders and trim, joint
 * transforms, the floor and camera buttons, view dragging, the trim screen and picking. Each test
 * builds and disposes its own App. Joint angles read as offsets from 100, so slider value 130 is
 * angle 30.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.Samples.DirectX.UtilityToolkit;
using Xunit;
using Control = System.Windows.Forms.Control;

namespace RoboNova.Tests
{
	public class ModelJobTests
	{
		/// <summary>
		/// Channel 13 drives part 7: a ch13 of 80 shows up as Slider(7) = 80 and Angle(7) = -20.
		/// </summary>
		static string Move(int ch0, int ch13)
		{
			string s = "MOVE G24,";
			for (int i = 0; i < 24; i++)
				s += (i == 0 ? ch0 : i == 13 ? ch13 : 100) + ",";
			return s + "\r\n";
		}

		/// <summary>
		/// Exceptions thrown by the target arrive wrapped in TargetInvocationException.
		/// </summary>
		static void Call(object target, Type type, string method, params object[] args)
		{
			type.GetMethod(method, App.Any).Invoke(target, args);
		}

		[Fact]
		public void StartCompilesThenPlaysFromTheFirstMoveToTheLastAndShowsItOnTheSliders()
		{
			using (App app = new App())
			{
				app.Script = Move(110, 100) + "SPEED 1\r\n" + Move(130, 80) + "WAIT 200\r\n";
				app.Frames(0.05);
				app.Click("startButton");
				// Sliders are locked while playback runs and unlocked once it ends.
				Assert.False(MySlider.EnableAllSlider);
				Assert.Contains("compile start\r\ncompile ok", app.Status);
				// Start applies the first MOVE's pose at once: 110 - 100 = 10.
				Assert.Equal(10, app.Angle(0));
				app.Frames(0.2);
				// At SPEED 1 the second move is still under way after 0.2 s; the range allows for
				// the frame count varying with timing.
				Assert.InRange(app.Angle(0), 11, 29);
				app.Frames(1.0);
				Assert.False(app.Robo.MotionEdit.Playing);
				Assert.Equal(30, app.Angle(0));
				Assert.Equal(-20, app.Angle(7));
				Assert.Equal(130, app.Slider(0).Value);
				Assert.Equal(80, app.Slider(7).Value);
				Assert.True(MySlider.EnableAllSlider);
			}
		}

		[Fact]
		public void StartListsEachScriptErrorThenFailed()
		{
			using (App app = new App())
			{
				app.Script = Move(100, 100) + "SPEED 2\r\nJUMP\r\nWAIT x\r\n" + Move(60, 100);
				app.Click("startButton");
				// Error lines count from zero: JUMP is index 2 and "WAIT x" index 3. Every error
				// is listed before "failed".
				Assert.EndsWith("compile start\r\nline:2 such command does not exist\r\nline:3 error occurred on WAIT\r\nfailed", app.Status);
				Assert.False(app.Robo.MotionEdit.Playing);
			}
		}

		[Fact]
		public void StopEndsPlaybackAndShowsTheCurrentPoseOnTheSliders()
		{
			using (App app = new App())
			{
				app.Script = Move(100, 100) + "SPEED 9\r\n" + Move(190, 100);
				app.Click("startButton");
				app.Frames(0.5);
				app.Click("stopButton");
				Assert.False(app.Robo.MotionEdit.Playing);
				int angle = app.Angle(0);
				Assert.InRange(angle, 1, 89);
				// The slider shows the stopped pose as angle + 100.
				Assert.Equal(angle + 100, app.Slider(0).Value);
			}
		}

		[Fact]
		public void SlidersTurnTheirJointAndATypedValueChangesTheTrimInstead()
		{
			using (App app = new App())
			{
				MySlider slider = app.Slider(7);
				Call(slider, typeof(MySlider), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 60, 20, 0));
				Call(slider, typeof(MySlider), "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 60, 20, 0));
				// A click at x = 60 leaves angle 1. A press at 43 dragged to 200 reaches the 90
				// limit.
				Assert.Equal(1, app.Angle(7));
				Call(slider, typeof(MySlider), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 43, 20, 0));
				Call(slider, typeof(MySlider), "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 200, 20, 0));
				Call(slider, typeof(MySlider), "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 200, 20, 0));
				Assert.Equal(90, app.Angle(7));

				TextBox box = (TextBox)typeof(MySlider).GetField("valueTextBox", App.Any).GetValue(slider);
				// A typed value changes the trim by typed minus current value: 175 - 190 = -15.
				// Trim stores this as 100 - 15 = 85, and the joint angle stays at 90.
				box.Text = "175";
				Call(box, typeof(Control), "OnKeyDown", new KeyEventArgs(Keys.Enter));
				Assert.Equal(90, app.Angle(7));
				Assert.Equal(85, app.Robo.MotionEdit.Trim[13]);
				app.Click("moveButton");
				// The slider now shows 175, so the MOVE line carries it.
				Assert.Contains(",175,", app.Script);

				MySlider.EnableAllSlider = false;
				// With sliders disabled, a press leaves the angle unchanged.
				Call(slider, typeof(MySlider), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 20, 20, 0));
				Assert.Equal(90, app.Angle(7));
			}
		}

		[Fact]
		public void AJointTurnsTheMeshesBelowItAboutItsMotor()
		{
			using (App app = new App())
			{
				ManageMesh.PartsData.part knee = app.Robo.Mesh.data.parts[8];
				ManageMesh.DerivedFrame shin = (ManageMesh.DerivedFrame)knee.acces.FrameFirstChild;
				ManageMesh.DerivedFrame thigh = (ManageMesh.DerivedFrame)app.Robo.Mesh.data.parts[7].acces.FrameFirstChild;
				app.Framework.Render3DEnvironment();
				Matrix thighBefore = thigh.bi.combinedMatrix;
				Matrix shinBefore = shin.bi.combinedMatrix;
				// Slider 160 turns the knee by 60 degrees. The thigh, above it, must not move, and
				// the motor centre stays fixed.
				app.Slider(8).Value = 160;
				app.Framework.Render3DEnvironment();
				Assert.Equal(thighBefore, thigh.bi.combinedMatrix);
				Assert.NotEqual(shinBefore, shin.bi.combinedMatrix);
				Near(knee.acces.center, Point(knee.acces.center, shin.bi.combinedMatrix));
				Vector3 foot = knee.acces.center - new Vector3(0, 4, 0);
				// A point 4 units below the centre swings to (0, -4·cos60, -4·sin60) = (0, -2,
				// -3.4641) relative to the centre.
				Near(knee.acces.center + new Vector3(0, -2, -3.4641f), Point(foot, shin.bi.combinedMatrix));
			}
		}

		/// <summary>
		/// Transforms a row vector by a DirectX row-major matrix, including the translation row
		/// M41..M43. There is no w divide.
		/// </summary>
		static Vector3 Point(Vector3 p, Matrix m)
		{
			return new Vector3(p.X * m.M11 + p.Y * m.M21 + p.Z * m.M31 + m.M41,
				p.X * m.M12 + p.Y * m.M22 + p.Z * m.M32 + m.M42,
				p.X * m.M13 + p.Y * m.M23 + p.Z * m.M33 + m.M43);
		}

		/// <summary>
		/// Passes when the two points are less than 0.001 apart.
		/// </summary>
		static void Near(Vector3 expected, Vector3 actual)
		{
			Assert.True((expected - actual).Length() < 1e-3f, expected.X + "," + expected.Y + "," + expected.Z + " != " + actual.X + "," + actual.Y + "," + actual.Z);
		}

		[Fact]
		public void FloorButtonsStandTheModelOnTheChosenSole()
		{
			using (App app = new App())
			{
				MyCamera.myCamera camera = (MyCamera.myCamera)typeof(RoboNova).GetField("camera", App.Any).GetValue(app.Robo);
				app.Slider(8).Value = 140;
				for (int root = 0; root < 2; root++)
				{
					app.Click(root == 0 ? "button1" : "button2");
					app.Framework.Render3DEnvironment();
					app.Framework.Render3DEnvironment();
					ManageMesh.PartsData.Root floor = app.Robo.Mesh.data.root[root];
					Matrix sole = floor.rootFrame.bi.combinedMatrix;
					// The chosen sole, seen through the device view, must sit where that root's
					// StartFloor sits in the camera's own view, even with the knee bent.
					Near(Point(floor.StartFloor, camera.ViewMatrix), Point(new Vector3(sole.M41, sole.M42, sole.M43), app.Framework.Device.Transform.View));
				}
				app.Click("button3");
				app.Framework.Render3DEnvironment();
				// button3 returns the device view to the camera's matrix.
				Assert.Equal(camera.ViewMatrix, app.Framework.Device.Transform.View);
			}
		}

		[Fact]
		public void LeftDragInTheViewTurnsTheViewMatrix()
		{
			using (App app = new App())
			{
				app.Click("button3");
				app.Framework.Render3DEnvironment();
				ManageMesh.myMesh mesh = app.Robo.Mesh;
				// The default view places the eye 2.6 radii in front of the mesh centre, along -Z,
				// looking at the centre with Y up.
				Matrix lookAt = Matrix.LookAtLH(mesh.Center + new Vector3(0, 0, -mesh.Radius * 2.6f), mesh.Center, new Vector3(0, 1, 0));
				Assert.Equal(lookAt, app.Framework.Device.Transform.View);

				PictureBox view = app.Window.pictureBox1;
				Call(view, typeof(Control), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 150, 200, 0));
				Call(view, typeof(Control), "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 220, 170, 0));
				Call(view, typeof(Control), "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 220, 170, 0));
				app.Framework.Render3DEnvironment();
				Matrix turned = app.Framework.Device.Transform.View;
				Assert.NotEqual(lookAt, turned);
				// A move with no button held leaves the turned view unchanged.
				Call(view, typeof(Control), "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 10, 10, 0));
				app.Framework.Render3DEnvironment();
				Assert.Equal(turned, app.Framework.Device.Transform.View);
			}
		}

		[Fact]
		public void KeyOpensTheTrimScreenWhoseButtonsWriteTheChannelMapBack()
		{
			using (App app = new App())
			{
				// The key press as the script box receives it; the form previews it.
				TextBox box = app.Get<TextBox>("textBox1");
				Message key = Message.Create(box.Handle, (int)NativeMethods.WindowMessage.KeyDown, (IntPtr)Keys.F2, IntPtr.Zero);
				Call(box, typeof(TextBox), "WndProc", key);
				TrimSetting trim = (TrimSetting)typeof(Framework).GetField("trimSetting", App.Any).GetValue(app.Framework);
				Assert.Equal(app.Robo.names, (string[])typeof(TrimSetting).GetField("names", App.Any).GetValue(trim));
				Microsoft.Samples.DirectX.UtilityToolkit.ComboBox[] combos = (Microsoft.Samples.DirectX.UtilityToolkit.ComboBox[])typeof(TrimSetting).GetField("partsnames", App.Any).GetValue(trim);
				// Channel 13 starts mapped to part 7 and channel 3 to no part (-1).
				Assert.Equal(7, combos[13].GetSelectedData());
				Assert.Equal(-1, combos[3].GetSelectedData());
				app.Framework.Render3DEnvironment();

				combos[13].SetSelected(16);
				combos[3].SetSelected(7);
				Call(trim, typeof(TrimSetting), "setTrim_Click", null, EventArgs.Empty);
				// Selection index 16 is written back as -1, and index 7 as 7.
				Assert.Equal(-1, app.Robo.Mesh.data.taiou[13]);
				Assert.Equal(7, app.Robo.Mesh.data.taiou[3]);

				app.Robo.MotionEdit.Trim[13] = 85;
				Call(trim, typeof(TrimSetting), "getTrim_Click", null, EventArgs.Empty);
				Call(trim, typeof(TrimSetting), "getTrim_Click", null, EventArgs.Empty);
				Microsoft.Samples.DirectX.UtilityToolkit.EditBox[] boxes = (Microsoft.Samples.DirectX.UtilityToolkit.EditBox[])typeof(TrimSetting).GetField("angles", App.Any).GetValue(trim);
				// Trim 85 appears as its offset from 100, "-15"; an untouched channel shows "0".
				Assert.Equal("-15", boxes[13].Text);
				Assert.Equal("0", boxes[3].Text);

				Call(trim, typeof(TrimSetting), "EndSetting_Click", null, EventArgs.Empty);
				// Ending the screen clears the framework's reference to it.
				Assert.Null(typeof(Framework).GetField("trimSetting", App.Any).GetValue(app.Framework));
			}
		}

		[Fact]
		public void RayThroughAMotorSelectsItsPart()
		{
			using (App app = new App())
			{
				app.Framework.Render3DEnvironment();
				ManageMesh.myMesh mesh = app.Robo.Mesh;
				Vector3 elbow = mesh.data.parts[2].acces.center;
				// A ray from 50 units in front, pointing along +Z, hits the motor: the call
				// returns 1 and selects that part.
				Assert.Equal(1, mesh.JointSelect(elbow + new Vector3(0, 0, -50), new Vector3(0, 0, 1)));
				Assert.Equal(2, mesh.SelectedNumber);
				Assert.Equal("R-Elbow", mesh.SelectedName);
				Vector3 knee = mesh.data.parts[13].acces.center;
				Assert.Equal(1, mesh.JointSelect(knee + new Vector3(0, 0, -50), new Vector3(0, 0, 1)));
				Assert.Equal(13, mesh.SelectedNumber);
				Assert.Equal(0, mesh.data.parts[2].motor.state & 1);
				// Bit 0 of the motor state marks the selection, so it moves from part 2 to part
				// 13.
				Assert.Equal(1, mesh.data.parts[13].motor.state & 1);
				// A ray 30 units to the side misses: the call returns 0 and the selection stays.
				Assert.Equal(0, mesh.JointSelect(knee + new Vector3(30, 0, -50), new Vector3(0, 0, 1)));
				Assert.Equal(13, mesh.SelectedNumber);
			}
		}
	}
}
