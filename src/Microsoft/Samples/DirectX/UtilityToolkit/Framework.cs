/*
 * Creates a Windows Forms window and a Direct3D device on it, then drives frames from a timer
 * until the window closes. Callers set the callbacks and call Initialize, CreateWindow and
 * CreateDevice before MainLoop. CreateDevice raises DeviceCreated and then DeviceReset, and
 * MainLoop raises DeviceLost and then Disposing once the window has closed. Each tick reads one
 * shared Stopwatch, updates the frame rate, and passes the time to the IFrameworkCallback's move
 * and render methods and then to the trim setting screen if it is shown. PathFilter and
 * WindowsProcedure pass window messages on to GraphicsWindow and to the WndProcCallback.
 */
namespace Microsoft.Samples.DirectX.UtilityToolkit
{
	using System;
	using System.Diagnostics;
	using System.Drawing;
	using System.Windows.Forms;
	using Microsoft.DirectX.Direct3D;

	/// <summary>
	/// Window procedure callback delegate
	/// </summary>
	public delegate IntPtr WndProcCallback(IntPtr hWnd, NativeMethods.WindowMessage msg, IntPtr wParam, IntPtr lParam, ref bool noFurtherProcessing);

	/// <summary>
	/// デバイスイベントの引数
	/// </summary>
	public class DeviceEventArgs : EventArgs
	{
		public Device Device;
		public SurfaceDescription BackBufferDescription;

		public DeviceEventArgs(Device device, SurfaceDescription backBufferDescription)
		{
			this.Device = device;
			this.BackBufferDescription = backBufferDescription;
		}
	}

	/// <summary>
	/// デバイス生成の設定。IDeviceCreation.ModifyDeviceSettingsが書き換える
	/// </summary>
	public class DeviceSettings
	{
		public DeviceType DeviceType;
		public CreateFlags BehaviorFlags;
		public PresentParameters presentParams;
	}

	/// <summary>
	/// アプリケーション全体のメッセージをGraphicsWindow.Pathに渡して、そのまま通すフィルタ
	/// </summary>
	public class PathFilter : IMessageFilter
	{
		private GraphicsWindow window;

		public PathFilter(GraphicsWindow window)
		{
			this.window = window;
		}

		/// <summary>
		/// Returning false lets every message go on to its normal target after Path has seen it;
		/// returning true would swallow the message for the whole application.
		/// </summary>
		public bool PreFilterMessage(ref Message m)
		{
			window.Path(ref m);
			return false;
		}
	}

	/// <summary>
	/// ウィンドウとデバイスを作り、デバイスのイベントを起こし、フレームを回すフレームワーク
	/// </summary>
	public class Framework : IDisposable
	{
		public static readonly Size MinWindowSize = new Size(200, 200);

		public event DeviceEventHandler DeviceCreated;
		public event DeviceEventHandler DeviceReset;
		public event EventHandler DeviceLost;
		public event EventHandler Disposing;

		private WndProcCallback wndProc;
		private IFrameworkCallback callback;
		private GraphicsWindow window;
		private Device device;
		private DeviceSettings settings;
		private SurfaceDescription backBuffer;
		private TrimSetting trimSetting;
		/// <summary>
		/// Started when the Framework is built, so every time passed to the callbacks counts from
		/// construction rather than from MainLoop.
		/// </summary>
		private Stopwatch clock = Stopwatch.StartNew();
		private double lastTime;
		private double statsTime;
		private int statsFrames;
		private float framesPerSecond;
		private int exitCode = 0;
		private bool showMessageBoxOnError;
		// Render3DEnvironmentはファイルダイアログ中に別スレッドからも呼ばれる
		private object renderLock = new object();

		public void SetWndProcCallback(WndProcCallback callback)
		{
			this.wndProc = callback;
		}

		public void SetCallbackInterface(IFrameworkCallback callback)
		{
			this.callback = callback;
		}

		/// <summary>
		/// フルスクリーン用の設定。ウィンドウモードだけなので使わない
		/// </summary>
		public void SetCursorSettings(bool showCursorWhenFullScreen, bool clipCursorWhenFullScreen)
		{
		}

		/// <summary>
		/// showMessageBoxOnError: メインループ中のエラーをメッセージボックスで知らせて続ける。
		/// コマンドラインとホットキーは使わない
		/// </summary>
		public void Initialize(bool parseCommandLine, bool handleDefaultHotkeys, bool showMessageBoxOnError)
		{
			this.showMessageBoxOnError = showMessageBoxOnError;
		}

		/// <summary>
		/// CreateDevice hands this window to the Device, so this must run first; otherwise the
		/// device is built with a null window.
		/// </summary>
		public void CreateWindow(string title)
		{
			window = new GraphicsWindow(this);
			window.Text = title;
			// どのコントロールにフォーカスがあってもキーがフォームに届くように
			window.KeyPreview = true;
			// 設計どおりの大きさで出す(拡大するとスライダーの値がずれる)
			window.AutoScale = false;
		}

		public Form Window
		{
			get { return window; }
		}

		public Form WindowForm
		{
			get { return window; }
		}

		public Device Device
		{
			get { return device; }
		}

		public SurfaceDescription BackBufferSurfaceDescription
		{
			get { return backBuffer; }
		}

		public int ExitCode
		{
			get { return exitCode; }
		}

		public string FrameStats
		{
			// For example, 59.87 fps at 640 by 480 gives "59.87 fps (640x480)"; the rate stays
			// 0.00 until the first full second of frames has passed.
			get { return framesPerSecond.ToString("F2") + " fps (" + backBuffer.Width + "x" + backBuffer.Height + ")"; }
		}

		public string DeviceStats
		{
			// settings is only set by CreateDevice, so reading this earlier throws a
			// NullReferenceException.
			get { return settings.DeviceType + " " + settings.BehaviorFlags; }
		}

		/// <summary>
		/// The acceptability check uses X8R8G8B8 for both the adapter and the back buffer. The back
		/// buffer description is read back from presentParams after ModifyDeviceSettings, so a size
		/// the callback changes is the size reported. Both events get the same arguments, so a
		/// handler of DeviceReset sees the same description that DeviceCreated saw.
		/// </summary>
		public void CreateDevice(int adapterOrdinal, bool windowed, int suggestedWidth, int suggestedHeight, IDeviceCreation callback)
		{
			Caps caps = Manager.GetDeviceCaps(adapterOrdinal, DeviceType.Hardware);
			if (!callback.IsDeviceAcceptable(caps, Format.X8R8G8B8, Format.X8R8G8B8, windowed))
				throw new NotSupportedException("No acceptable Direct3D device");

			settings = new DeviceSettings();
			settings.DeviceType = DeviceType.Hardware;
			settings.BehaviorFlags = CreateFlags.HardwareVertexProcessing;
			settings.presentParams = new PresentParameters();
			settings.presentParams.Windowed = windowed;
			settings.presentParams.BackBufferWidth = suggestedWidth;
			settings.presentParams.BackBufferHeight = suggestedHeight;
			callback.ModifyDeviceSettings(settings, caps);

			device = new Device(adapterOrdinal, settings.DeviceType, window, settings.BehaviorFlags, settings.presentParams);
			backBuffer.Format = Format.X8R8G8B8;
			backBuffer.Width = settings.presentParams.BackBufferWidth;
			backBuffer.Height = settings.presentParams.BackBufferHeight;

			DeviceEventArgs e = new DeviceEventArgs(device, backBuffer);
			if (DeviceCreated != null)
				DeviceCreated(this, e);
			if (DeviceReset != null)
				DeviceReset(this, e);
		}

		/// <summary>
		/// ウィンドウを表示し、閉じられるまでフレームを回し続ける
		/// </summary>
		public void MainLoop()
		{
			// This is the Windows Forms timer, whose ticks come through the message loop on the
			// window's thread at most about every 15 ms, so frames only run while Application.Run
			// is pumping messages.
			Timer timer = new Timer();
			timer.Interval = 15;
			timer.Tick += new EventHandler(this.timer_Tick);
			timer.Start();
			// When this is set, an exception thrown from a tick shows a message box and the loop
			// goes on, so the next tick tries the frame again.
			if (showMessageBoxOnError)
				Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(this.OnThreadException);
			Application.Run(window);
			timer.Dispose();

			// The device itself is not released here; that happens only in Dispose.
			if (DeviceLost != null)
				DeviceLost(this, EventArgs.Empty);
			if (Disposing != null)
				Disposing(this, EventArgs.Empty);
		}

		private void OnThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
		{
			MessageBox.Show(window, e.Exception.Message, window.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			Render3DEnvironment();
		}

		/// <summary>
		/// 前のフレームからの経過時間で1フレーム動かして描画する
		/// </summary>
		public void Render3DEnvironment()
		{
			lock (renderLock)
			{
				double time = clock.Elapsed.TotalSeconds;
				// lastTime starts at 0, so the first frame's elapsed time is the whole time since
				// construction.
				float elapsedTime = (float)(time - lastTime);
				lastTime = time;

				statsFrames++;
				// Example: 62 frames counted when time reaches 1.03 s after statsTime 0 gives 62 /
				// 1.03, about 60.19 fps, and the count starts again from that time.
				if (time - statsTime >= 1.0)
				{
					framesPerSecond = (float)(statsFrames / (time - statsTime));
					statsTime = time;
					statsFrames = 0;
				}

				// callback must have been set through SetCallbackInterface before the first tick;
				// a null callback throws here on every frame.
				callback.OnFrameMove(device, time, elapsedTime);
				callback.OnFrameRender(device, time, elapsedTime);
				// The field is copied once, so it cannot become null between the check and the
				// call if ShowTrimSetting runs on another thread, since that method does not take
				// renderLock.
				TrimSetting trim = trimSetting;
				if (trim != null)
					trim.OnRender(elapsedTime);
			}
		}

		/// <summary>
		/// トリム・チャンネル設定画面を出す(show)、または消す
		/// </summary>
		public void ShowTrimSetting(bool show, RoboNova.RoboNova app)
		{
			if (show)
			{
				// The screen is prepared by OnResetDevice before it is stored, so a frame never
				// renders a TrimSetting that has not been reset.
				TrimSetting trim = new TrimSetting(this, app);
				trim.OnResetDevice();
				trimSetting = trim;
			}
			else
				trimSetting = null;
		}

		public void WindowsProcedure(ref Message m)
		{
			// The WinForms Message is split into the callback's arguments; without a registered
			// callback the message is dropped here.
			bool noFurtherProcessing = false;
			if (wndProc != null)
				wndProc(m.HWnd, (NativeMethods.WindowMessage)m.Msg, m.WParam, m.LParam, ref noFurtherProcessing);
		}

		public void Dispose()
		{
			// Setting the field to null makes a second Dispose do nothing.
			if (device != null)
			{
				device.Dispose();
				device = null;
			}
		}
	}
}
