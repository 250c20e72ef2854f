using System;
using System.IO;
using System.Windows.Forms;
using Button = System.Windows.Forms.Button;
using Control = System.Windows.Forms.Control;
using Xunit;

namespace RoboNova.Tests
{
	public class FileJobTests
	{
		[Fact]
		public void NewStopsPlaybackSavesTheChangedScriptWhenAskedAndClearsTheModel()
		{
			using (App app = new App())
			{
				app.Script = "MOVE G24,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,\r\nMOVE G24,150,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100,\r\n";
				app.Click("startButton");
				app.Frames(0.1);
				Assert.True(app.Robo.MotionEdit.Playing);
				string file = System.IO.Path.Combine(app.Dir, "kept.rsf");
				App.Answer("保存する");
				App.Answer(null, file, app.Robo.saveFileDialog1);
				app.Click("newfileButton");
				Assert.StartsWith("MOVE G24,150,", File.ReadAllLines(file)[3]);
				Assert.False(app.Robo.MotionEdit.Playing);
				Assert.Equal("", app.Script);
				Assert.Equal(0, app.Angle(0));
				Assert.Equal(100, app.Slider(0).Value);
				Assert.Equal("create new file", app.LastStatus);
				Assert.Null(App.CurrentFile);
			}
		}

		[Fact]
		public void OpenAsksToSaveAChangedScriptThenFillsTheScriptFromTheChosenFile()
		{
			using (App app = new App())
			{
				string file = Path.Combine(app.Dir, "walk.rsf");
				File.WriteAllLines(file, new string[] { "header 1", "header 2", "SPEED 3", "WAIT 1000" });
				app.Script = "PTP ALLON";
				App.Answer("保存しない");
				App.Answer(null, file, app.Robo.openFileDialog1);
				app.Click("openfileButton");
				Assert.Equal(new string[] { "SPEED 3", "WAIT 1000" }, app.Get<TextBox>("textBox1").Lines);
				Assert.False(app.Window.ScriptChanged);
				Assert.Equal("open " + file, app.LastStatus);
			}
		}

		[Fact]
		public void OpeningAFileOfAnotherKindFailsAndEndsTheRenderThread()
		{
			using (App app = new App())
			{
				string file = Path.Combine(app.Dir, "walk.txt");
				File.WriteAllLines(file, new string[] { "header 1", "header 2", "SPEED 5" });
				App.Answer(null, file, app.Robo.openFileDialog1);
				Assert.Throws<Lorvitia.NotSapportedException>(() => app.Click("openfileButton"));
				Assert.False(((System.Threading.Thread)typeof(RoboNova).GetField("th", App.Any).GetValue(app.Robo)).IsAlive);
				Assert.Equal("", app.Script);
			}
		}

		[Fact]
		public void SaveAsWritesTheChosenFileAndSaveWritesItAgainOnlyWhenChanged()
		{
			using (App app = new App())
			{
				string file = Path.Combine(app.Dir, "new.rsf");
				app.Script = "SPEED 2";
				App.Answer(null, file, app.Robo.saveFileDialog1);
				app.Click("saveasButton");
				Assert.Equal(new string[] { "This is roboScripts file!", "Do not edit this contents!", "SPEED 2" }, File.ReadAllLines(file));
				Assert.Equal(file, App.CurrentFile);
				Assert.Equal("save " + file, app.LastStatus);

				app.Script = "SPEED 4";
				app.Click("saveButton");
				Assert.Equal("SPEED 4", File.ReadAllLines(file)[2]);

				File.Delete(file);
				app.Click("saveButton");
				Assert.False(File.Exists(file));

				Directory.CreateDirectory(file);
				app.Script = "SPEED 6";
				Assert.ThrowsAny<Exception>(() => app.Click("saveButton"));
				Assert.True(app.Window.ScriptChanged);
			}
		}
	}
}
