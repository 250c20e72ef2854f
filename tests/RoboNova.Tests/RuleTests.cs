/*
 * Unit tests that need no window: the NovaEditer parser and player, slider text entry, joint angle
 * limits, camera eye movement and CastToInt rounding. Script lines are passed as arrays, and error
 * line numbers count from zero.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Lorvitia;
using ManageMesh;
using Xunit;

namespace RoboNova.Tests
{
	public class RuleTests
	{
		static string Move(int ch0)
		{
			return "MOVE G24," + ch0 + ",100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,";
		}

		[Fact]
		public void StructScriptListsEachErrorWithItsLineNumber()
		{
			string[] script = {
				"# comment", "", Move(191), Move(9), "MOVE G24,100",
				"WAIT 0", "WAIT x", "SPEED 0", "SPEED x", "PTP FAST", "JUMP 1", "PTP", "MOVE", Move(100) };
			bool ok;
			CompileFailedException e = Assert.Throws<CompileFailedException>(() => new NovaEditer().StructScript(script, out ok));
			Assert.Equal(new string[] {
				"line:2 unavailable value on MOVE G24", "line:3 unavailable value on MOVE G24", "line:4 error occurred on MOVE G24",
				"line:5 unavailable value on WAIT", "line:6 error occurred on WAIT",
				"line:7 unavailable value on SPEED", "line:8 error occurred on SPEED",
				"line:9 unavailable value on PTP", "line:10 such command does not exist",
				"line:11 unavailable value on PTP", "line:12 such command does not exist" }, e.Error.ToArray());
		}

		[Fact]
		public void StructScriptNeedsAMoveAfterTheStartPose()
		{
			bool ok;
			NovaEditer editer = new NovaEditer();
			// A lone start pose compiles (true) but sets ok false, since there is no following
			// move; lowercase ptp allon is accepted.
			Assert.True(editer.StructScript(new string[] { "# only a pose", "", Move(120), "ptp allon" }, out ok));
			Assert.False(ok);
			editer.StructScript(new string[] { Move(120), "WAIT 500" }, out ok);
			Assert.True(ok);
			editer.Trim[0] = 105;
			// StartPose subtracts the trim offset: (120 - 100) - (105 - 100) = 15.
			Assert.Equal(15, editer.StartPose[0]);
		}

		static float Play(NovaEditer editer, float seconds, float[] angle)
		{
			// The 1e-4 margin stops float rounding in the 0.01 steps from adding an extra step at
			// the end.
			for (float t = 0; t < seconds - 1e-4f; t += 0.01f)
				foreach (MoveFragment fragment in editer.onPlay(0.01f))
					angle[fragment.CH] += fragment.Delta;
			return angle[0];
		}

		[Fact]
		public void MovesTakeHalfASecondPerSpeedStepWaitsHoldAndPtpReachesTheSameTarget()
		{
			bool ok;
			NovaEditer editer = new NovaEditer();
			// At SPEED 2 a move takes 1 s: 0→40 is 20 at 0.5 s and 40 at 1 s. WAIT 1000 then holds
			// 40. PTP ALLON returns to 0 non-linearly, at 36.5..39.9 after 0.1 s and about 20
			// after 0.5 s.
			editer.StructScript(new string[] { Move(100), "SPEED 2", Move(140), "WAIT 1000", "PTP ALLON", Move(100) }, out ok);
			editer.start();
			float[] angle = new float[24];
			Assert.Equal(20, Play(editer, 0.5f, angle), 2);
			Assert.Equal(40, Play(editer, 0.5f, angle), 2);
			Assert.Equal(40, Play(editer, 1.0f, angle), 2);
			Assert.InRange(Play(editer, 0.1f, angle), 36.5f, 39.9f);
			Assert.Equal(20, Play(editer, 0.4f, angle), 1);
			Play(editer, 0.6f, angle);
			Assert.Equal(0, angle[0], 2);
			Assert.False(editer.Playing);
			// A restart replays the whole script: after 2 s (move plus wait) the angle is 40, and
			// 1 s later it is back at 0.
			editer.start();
			Assert.Equal(40, Play(editer, 2.0f, angle), 2);
			Assert.Equal(0, Play(editer, 1.0f, angle), 2);
		}

		[Fact]
		public void ReadFileRefusesAnythingButRsf()
		{
			Assert.Throws<NotSapportedException>(() => new NovaEditer().ReadFile("walk.txt"));
		}

		[Fact]
		public void SliderBoxAcceptsTenToOneNinetyAndRestoresAnythingElse()
		{
			MySlider slider = new MySlider();
			ArrayList trims = new ArrayList();
			slider.TrimChanged += delegate(object sender, TrimChangedEventArgs e) { trims.Add(e.TrimValue); };
			TextBox box = (TextBox)typeof(MySlider).GetField("valueTextBox", App.Any).GetValue(slider);
			// 9, 191 and "abc" are refused and the text is restored. 10 gives 10 - 100 = -90; then
			// 190 gives 190 - 10 = 180.
			foreach (string typed in new string[] { "9", "191", "abc", "10", "190" })
			{
				box.Text = typed;
				typeof(Control).GetMethod("OnKeyDown", App.Any).Invoke(box, new object[] { new KeyEventArgs(Keys.Enter) });
			}
			Assert.Equal(new object[] { -90, 180 }, trims.ToArray());
			Assert.Equal("190", box.Text);
			// While sliders are disabled, typed text is ignored and restored.
			MySlider.EnableAllSlider = false;
			box.Text = "50";
			typeof(Control).GetMethod("OnKeyDown", App.Any).Invoke(box, new object[] { new KeyEventArgs(Keys.Enter) });
			MySlider.EnableAllSlider = true;
			Assert.Equal("190", box.Text);
			Assert.Equal(190, slider.Value);
		}

		[Fact]
		public void JointAnglesAreKeptWithinTheirLimitsAroundTheDefault()
		{
			DerivedFrame frame = new DerivedFrame();
			// Default limits are ±90 around default 0, so 100 clamps to 90. With default 30 and
			// limits of ±45, Angle reads relative to the default (0), 60 clamps to 45, and
			// AngleState is 30 + 45 = 75.
			frame.Angle = 100;
			Assert.Equal(90, frame.Angle, 3);
			frame.DefaultAngle = 30;
			frame.MinAngle = -45;
			frame.MaxAngle = 45;
			Assert.Equal(0, frame.Angle, 3);
			frame.Angle = 60;
			Assert.Equal(45, frame.Angle, 3);
			Assert.Equal(75, frame.AngleState, 3);
			frame.Angle = -50;
			Assert.Equal(-45, frame.Angle, 3);
		}

		[Fact]
		public void ChangingOnlyTheEyeDistanceMovesTheEyeAlongItsLine()
		{
			MyCamera.myCamera camera = new MyCamera.myCamera();
			camera.SetViewParameters(new Microsoft.DirectX.Vector3(0, 2, -25), Microsoft.DirectX.Vector3.Empty);
			// Only the distance changes: (0,2,-25) scaled by 1.5 along its line to the origin
			// gives (0,3,-37.5).
			camera.ChangeViewParameters(new Microsoft.DirectX.Vector3(0, 3, -37.5f));
			Microsoft.DirectX.Vector3 eye = camera.EyePosition;
			Assert.Equal(0, eye.X, 3);
			Assert.Equal(3, eye.Y, 3);
			Assert.Equal(-37.5f, eye.Z, 3);
		}

		[Fact]
		public void CastToIntRoundsAwayFromZeroOnlyPastOneHalf()
		{
			// The constructor is skipped; CastToInt uses no instance state here. Ties at .5 round
			// toward zero.
			myMesh mesh = (myMesh)FormatterServices.GetUninitializedObject(typeof(myMesh));
			Assert.Equal(new int[] { 3, -3, 2, -2, 0 }, new int[] {
				mesh.CastToInt(2.6f), mesh.CastToInt(-2.6f), mesh.CastToInt(2.5f), mesh.CastToInt(-2.5f), mesh.CastToInt(0.4f) });
		}
	}
}
