/*
 * Runs a DirectX viewer and motion-script editor for a jointed robot mesh. Main wires the class
 * into the sample Framework's device events and main loop, and public *_Click handlers edit,
 * compile, play, open and save the script. OnCreateDevice loads the mesh and places the camera,
 * OnResetDevice builds size-dependent sprites, projection and dialog layout, and OnLostDevice
 * disposes them. Each frame, OnFrameMove moves the camera and, while NovaEditer plays, feeds its
 * angles to the mesh, and OnFrameRender draws through the picture dialog into the window's picture
 * box. Joint angles pass between sliders, script lines and mesh by adding or subtracting
 * NovaEditer's per-channel Trim.
 */
namespace RoboNova
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using Microsoft.DirectX;
	using Microsoft.DirectX.Direct3D;
	using Microsoft.Samples.DirectX.UtilityToolkit;
	using Lorvitia;

	/// <summary>
	/// RZ-X1アプリケーションクラス
	/// </summary>
	public class RoboNova :  IFrameworkCallback, IDeviceCreation
	{
		private const int ToggleFullscreen = 1;
		private const int ToggleReference  = 3;
		private const int ChangeDevice     = 4;	

		/// <summary>
		/// Form command IDs.
		/// </summary>
		public const int New    = 0;
		/// <summary>
		/// Command IDs run consecutively from New = 0 to Down2 = 18, so each value stands for one
		/// command.
		/// </summary>
		public const int Open   = 1;
		public const int Save   = 2;
		public const int SaveAs = 3;
		public const int IE 	= 4;
		public const int Help 	= 5;
		public const int Start 	= 6;
		public const int Stop 	= 7;
		public const int Wait 	= 8;
		public const int On 	= 9;
		public const int Off	= 10;
		public const int Speed	= 11;
		public const int Insert	= 12;
		public const int Wait2 	= 13;
		public const int Speed2	= 14;
		public const int Up1	= 15;
		public const int Up2	= 16;
		public const int Down1  = 17;
		public const int Down2	= 18;
		
		/// <summary>
		/// Button state sent as wParam with each mouse-move message to the camera: 2 while the left
		/// or right button is down, zero after release, the same value for either button.
		/// </summary>
		private IntPtr wParam = System.IntPtr.Zero;

		// global variables
		private Framework sampleFramework    = null; // The framework instance
		private Microsoft.DirectX.Direct3D.Font statsFont = null; // Font for displaying stats
		/// <summary>
		/// Recreated in every OnResetDevice and disposed and nulled in OnLostDevice, so it is null
		/// between a lost device and the next reset.
		/// </summary>
		private Sprite textSprite            = null; // Sprite for drawing text
		private MyCamera.myCamera camera     = new MyCamera.myCamera();     // A model viewing camera
		/// <summary>
		/// Null until OnCreateDevice runs, so Mesh, names, Bond and every handler that touches the
		/// mesh need the device to exist first.
		/// </summary>
		private ManageMesh.myMesh mesh;                // A mesh object representing the RoboNova
		private PictureDialog picd;                    // 画像ボタンダイアログ
		/// <summary>
		/// Static, so all instances share it; null means the script has no file yet, which sends
		/// save and new through save-as.
		/// </summary>
		private static string CurrentFile;             // 現在編集中のファイル名
		
		private Dialog commands = null;
		private Dialog selects  = null;
		private Dialog editer   = null;

		/// <summary>
		/// Starts at 1000, but OnCreateDevice replaces it with the mesh radius, and OnResetDevice
		/// scales it into the near and far clip distances.
		/// </summary>
		private float range = 1000f;
		private bool Syncro = false;
		private float recommandTime = 0f;
		private Vector3 temp1 = Vector3.Empty;

		/// <summary>
		/// The constructor's dialog is replaced by a fresh one before each save prompt.
		/// </summary>
		private SwitchRefDialog dia;
		/// <summary>
		/// Background thread that runs RenderLoop while a modal file dialog blocks the calling
		/// thread; the handler that starts it also joins it.
		/// </summary>
		private System.Threading.Thread th;
		/// <summary>
		/// Shared between the UI thread and RenderLoop; RenderLoop exits at its next check after
		/// this turns false.
		/// </summary>
		private bool loop;
		
		private int[] Joint = new int[]{50, 53, 56, 59, 62, 65, 68, 71,
										74, 77, 80, 83, 86, 89, 92, 95, 98};
		
		/// <summary>
		/// One per slider, 16, as in motionEdit_ModelMoved and resetModel.
		/// </summary>
		private JointInfo[] info = new JointInfo[16];

		/// <summary>
		/// Built in each OnResetDevice from sousa.bmp at full back-buffer size and disposed in
		/// OnLostDevice.
		/// </summary>
		private DrawImage logo2;
		
		/// <summary>
		/// Created in the constructor; it supplies playback state, Trim offsets, Wait and Speed,
		/// and compiles, reads and writes scripts.
		/// </summary>
		private Lorvitia.NovaEditer motionEdit;

		/// <summary>
		/// Default extensions, filters and titles for all four dialogs are set in OnResetDevice,
		/// not in the constructor.
		/// </summary>
		public OpenFileDialog openFileDialog1;      //スクリプトテキストのオープン
		public SaveFileDialog saveFileDialog1;      //スクリプトテキストの保存
		public OpenFileDialog openFileDialog2;      //ホームポジションファイルのオープン
		public SaveFileDialog saveFileDialog2;      //ホームポジションファイルの保存
	
		private StaticText waitT;
		private StaticText speedT;
		
		/// <summary>
		/// Back-buffer size captured in each OnResetDevice; the toWindow methods scale a 1024 by
		/// 768 layout to it.
		/// </summary>
		private int drawWidth;
		private int drawHeight;

		/// <summary>
		/// Builds only device-independent objects; the mesh, font, sprites and layout wait for the
		/// device callbacks that Main attaches.
		/// </summary>
		public RoboNova(Framework f)
		{
			this.sampleFramework = f;
			this.picd = new PictureDialog(sampleFramework);
			motionEdit = new NovaEditer();
			// The ModelMoved handler reads the mesh, so it must not fire before OnCreateDevice has
			// loaded it.
			motionEdit.ModelMoved += new EventHandler(this.motionEdit_ModelMoved);
			this.openFileDialog1 = new OpenFileDialog();
			this.saveFileDialog1 = new SaveFileDialog();
			this.openFileDialog2 = new OpenFileDialog();
			this.saveFileDialog2 = new SaveFileDialog();
			dia = new SwitchRefDialog("ファイル保存の確認","現在開いているスクリプトを保存しますか？");
		}

		public void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left)
			{
				// lParam packs X in the low 16 bits and Y shifted into the upper bits, like a
				// Win32 mouse message: X 300, Y 200 gives 300 | (200 << 16) = 13107500.
				camera.HandleMessages(IntPtr.Zero, NativeMethods.WindowMessage.LeftButtonDown, IntPtr.Zero, (IntPtr)((e.X & 0xFFFF) | (e.Y << 16)));
				// Remembered so later OnMouseMove calls tell the camera a button is held.
				wParam = (IntPtr)2;
			}
			else if(e.Button == MouseButtons.Right)
			{
				camera.HandleMessages(IntPtr.Zero, NativeMethods.WindowMessage.RightButtonDown, IntPtr.Zero, (IntPtr)((e.X & 0xFFFF) | (e.Y << 16)));
				wParam = (IntPtr)2;
			}
		}



		public void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Uses the packed-coordinate layout of OnMouseDown and passes whatever button state
			// that method stored.
			camera.HandleMessages(IntPtr.Zero, NativeMethods.WindowMessage.MouseMove, wParam, (IntPtr)((e.X & 0xFFFF) | (e.Y << 16)));
		}
		public void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left)
			{
				camera.HandleMessages(IntPtr.Zero, NativeMethods.WindowMessage.LeftButtonUp, IntPtr.Zero, (IntPtr)((e.X & 0xFFFF) | (e.Y << 16)));
				// Clearing the state on release makes later moves plain hovers for the camera.
				wParam = IntPtr.Zero;
			}
			else if(e.Button == MouseButtons.Right)
			{
				camera.HandleMessages(IntPtr.Zero, NativeMethods.WindowMessage.RightButtonUp, IntPtr.Zero, (IntPtr)((e.X & 0xFFFF) | (e.Y << 16)));
				wParam = IntPtr.Zero;
			}
		}
		
		/// <summary>
		/// 描画するメッシュ
		/// </summary>
		public ManageMesh.myMesh Mesh
		{
			get { return mesh; }
		}
		
		/// <summary>
		/// Raised with a status message string as the sender and EventArgs.Empty, so subscribers
		/// read the text from sender.
		/// </summary>
		public event System.EventHandler ShowStatus;

		///<summary>
		///入力したMotionEditのインスタンスを取得
		///</summary>
		public Lorvitia.NovaEditer MotionEdit
		{
			get { return this.motionEdit; }
		}
		
		public string[] names
		{
			get
			{
				// One name for each mesh part, in the order of mesh.data.parts; a count of zero
				// yields an empty array.
				string[] re = new string[mesh.data.count];
				for(int i=0 ; i<mesh.data.count ; i++)
				{
					re[i] = mesh.data.parts[i].name;
				}
				return re;
			}
		}

		public int[] Bond
		{
			// Both accessors pass the array reference, so edits through the returned array reach
			// the mesh directly.
			get{ return this.mesh.data.taiou;}
			set
			{
				this.mesh.data.taiou = value;
			}
		}
		
		/// <summary>
		/// 対応するデバイスが有るかどうかのコールバック
		/// </summary>
		/// <param name="caps"></param>
		/// <param name="AdapterFormat"></param>
		/// <param name="backBufferFormat"></param>
		/// <param name="windowed"></param>
		/// <returns></returns>
		public bool IsDeviceAcceptable(Caps  caps, Format adapterFormat, Format backBufferFormat, bool windowed)
		{
			// Rejects an adapter and back-buffer format pair when textures in that format cannot
			// be blended after the pixel shader on this device.
			if(!Manager.CheckDeviceFormat(caps.AdapterOrdinal, caps.DeviceType, adapterFormat, Usage.QueryPostPixelShaderBlending, ResourceType.Textures, backBufferFormat))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Device生成時のもろもろの設定
		/// </summary>
		/// <param name="settings"></param>
		/// <param name="caps"></param>
		public void ModifyDeviceSettings(DeviceSettings settings, Caps caps)
		{
			// A new PresentParameters replaces whatever the framework filled in, so only the
			// values set below apply.
			settings.presentParams = new PresentParameters();
			settings.presentParams.SwapEffect = SwapEffect.Discard;
			settings.presentParams.Windowed = true;

			settings.presentParams.EnableAutoDepthStencil = true;
			settings.presentParams.AutoDepthStencilFormat = DepthFormat.D16;

			settings.DeviceType = DeviceType.Hardware;
			settings.BehaviorFlags = Microsoft.DirectX.Direct3D.CreateFlags.SoftwareVertexProcessing;
			// The back buffer is set to 316 by 394 here; OnResetDevice reads the real size from
			// the event instead of assuming it.
			settings.presentParams.BackBufferWidth = 316;
			settings.presentParams.BackBufferHeight = 394;

			if (settings.DeviceType == DeviceType.Reference)
				Utility.DisplaySwitchingToRefWarning(sampleFramework, "EmptyProject");
		}

		/// <summary>
		/// デバイス生成のときのコールバック
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnCreateDevice(object sender, DeviceEventArgs e)
		{
			statsFont = ResourceCache.GetGlobalInstance().CreateFont(e.Device,
					15, 0, FontWeight.Bold, 1, false, CharacterSet.Default, Precision.Default, FontQuality.Default,
					PitchAndFamily.DefaultPitch, "Arial");

			(sampleFramework.WindowForm as GraphicsWindow).setRottenmeyer(this);
			// The relative path resolves against the current working directory, so the Media
			// folder must be there.
			this.mesh = new ManageMesh.myMesh(e.Device, "Media\\robonova012.x");  //　メッシュをここで作る

			// The eye sits 2.6 radii in front of the mesh centre along -Z and looks at the centre;
			// radius 10 with centre (0,5,0) gives eye (0,5,-26).
			Vector3 cntPos = new Vector3(0.0f, 0.0f , -mesh.Radius*2.6f);
			cntPos = cntPos + mesh.Center;
			// Stored for OnResetDevice: with radius 10 the clip planes become 11 and 41, and the
			// mesh, 16 to 36 from the eye, lies between them.
			this.range = mesh.Radius;

			this.picd.setMesh(this.mesh);

			// When the camera reports an angle change, the handler copies the selected part's
			// angle into the matching slider info.
			this.camera.AngleChanged += new EventHandler(this.camera_AngleChanged);
			this.camera.SetViewParameters(cntPos, this.mesh.Center);

		}
	

		/// <summary>
		/// デバイスリセットに際しての初期設定
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnResetDevice(object sender, DeviceEventArgs e)
		{
			// The size comes from the actual back buffer, so all scaling below follows what the
			// device really created.
			SurfaceDescription surfaceDesc = e.BackBufferDescription;
			this.drawHeight = surfaceDesc.Height;
			this.drawWidth = surfaceDesc.Width;
			
			this.textSprite = new Sprite(e.Device);
			// Device resources recreated after every reset, to pair with the disposal in
			// OnLostDevice.
			this.logo2 = new DrawImage(e.Device, "sousa.bmp", 0 , 0 ,surfaceDesc.Width , surfaceDesc.Height);
			
			float aspectRatio = (float)surfaceDesc.Width / (float)surfaceDesc.Height;
			// 45-degree field of view; a 316 by 394 buffer gives an aspect of about 0.80, and the
			// clip planes span 1.1 to 4.1 mesh radii.
			camera.SetProjectionParameters((float)Math.PI / 4, aspectRatio, this.range*1.1f, this.range*4.1f);
			this.camera.SetWindow(surfaceDesc.Width, surfaceDesc.Height);
			
			e.Device.RenderState.ZBufferEnable = true;
            e.Device.RenderState.Ambient = System.Drawing.Color.White;
			e.Device.RenderState.Lighting = false;
			// The floor is rebuilt on each reset, after the depth and lighting states are set.
			this.mesh.MakeFloor(e.Device);
			
			e.Device.SetDialogBoxesEnabled(true);
			// Position and size come from a 1024 by 768 layout (left 220, top 155, 420 wide and
			// high) scaled to the real buffer.
			this.picd.setLocation( this.toWindowPositionX(220) , this.toWindowPositionY(155));
			this.picd.setSize( this.toWindowPositionX(420) , this.toWindowSizeY(420));
			this.picd.Reset(e.Device);
			// The camera gets the dialog's rectangle only after setLocation, setSize and Reset
			// have run, so it sees the final values.
			this.camera.informDrawrect( picd.posX, picd.posY, picd.Width, picd.Height);
			
			// ファイル保存ダイアログの情報
			this.openFileDialog1.DefaultExt = "rsf";
			// Filter strings alternate display text and pattern, separated by '|'; the second pair
			// lets any file be chosen.
			this.openFileDialog1.Filter = "ロボスクリプト(*.rsf)|*.rsf|すべてのファイル|*.*";
			this.openFileDialog1.Title = "MotionFileOpen";
			this.saveFileDialog1.DefaultExt = "rsf";
			this.saveFileDialog1.Filter = "ロボットスクリプト(*.rsf)|*.rsf|すべてのファイル|*.*";
			this.saveFileDialog1.Title = "MotionFileSave";
			this.openFileDialog2.DefaultExt = "kpd";
			this.openFileDialog2.Filter = "ホームポジション(*.kpd)|*.kpd|すべてのファイル|*.*";
			this.openFileDialog2.Title = "HomepositionOpen";
			this.saveFileDialog2.DefaultExt = "kpd";
			this.saveFileDialog2.Filter = "ホームポジション(*.kpd)|*.kpd|すべてのファイル|*.*";
			this.saveFileDialog2.Title = "HomepositionSave";
		}

		/// <summary>
		/// デバイスロストに際しての破棄処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnLostDevice(object sender, System.EventArgs e)
		{
			// Only the sprite is nulled; logo2 is replaced on reset, and picd stays referenced
			// because OnResetDevice calls Reset on the same instance.
			if(this.textSprite != null)
			{
				this.textSprite.Dispose();
				this.textSprite = null;
			}
			
			if(this.logo2 != null)
				this.logo2.Dispose();

			if(this.picd != null)
				this.picd.Dispose();
		}

		/// <summary>
		/// デバイス破棄のときのコールバック
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnDestroyDevice(object sender, System.EventArgs e)
		{
		}

		// フレーム移動時のコールバック
		public void OnFrameMove(Device device, double appTime, float elapsedTime)
		{
			camera.FrameMove(elapsedTime);
			// While playing, onPlay advances by the frame's elapsed time, and the angles it
			// returns go straight to the mesh.
			if(this.motionEdit.Playing)
				this.mesh.UpdateAngle(this.motionEdit.onPlay(elapsedTime));
		}

		// フレーム描画時のコールバック
		public void OnFrameRender(Device device, double appTime, float elapsedTime)
		{
			bool IsSceneBegun = false;
			
			// All visible drawing happens here, in the picture dialog's own render with the
			// camera, before the outer scene.
			this.picd.Render(device, this.camera );

			// This begin/end pair draws nothing; the flag makes EndScene run only when BeginScene
			// succeeded.
			try
			{
				device.BeginScene();
				IsSceneBegun = true;
			}
			finally
			{
				if (IsSceneBegun == true)
					device.EndScene();
			}

			// Presents into the picture box of the framework window cast to GraphicsWindow, not
			// into the window itself.
			device.Present((sampleFramework.WindowForm as GraphicsWindow).pictureBox1);
		}



		/// <summary>
		/// Renders stats using the Direct3D font interface
		/// </summary>
		private void RenderText()
		{
			TextHelper txtHelper = new TextHelper(this.statsFont, this.textSprite, 15);

			// Output statistics
			txtHelper.Begin();
			txtHelper.SetInsertionPoint(5, 40);
			txtHelper.SetForegroundColor(Color.Yellow);
			txtHelper.DrawTextLine(sampleFramework.FrameStats);
			txtHelper.DrawTextLine(sampleFramework.DeviceStats);
			txtHelper.End();
		}


		/// <summary>
		/// Handle keyboard input
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnKeyEvent(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Check for key presses
			if(e.KeyData == Keys.F2)
				sampleFramework.ShowTrimSetting(true, this);

		}

		// The window procedure
		public System.IntPtr OnMsgProc(System.IntPtr hWnd, NativeMethods.WindowMessage msg, 
			IntPtr wParam, IntPtr lParam, ref bool noFurtherProcessing)
		{
			// Returns zero and leaves noFurtherProcessing untouched, so every message goes on to
			// the framework's own handling.
			return System.IntPtr.Zero;
		}

		///<summary>
		///応用プログラムの初期化
		///</summary>
		public void InitializeApplication()
		{
		}


		public int toWindowPositionX(int x)
		{
			// Multiplies before dividing, so integer rounding happens once: with a 316-wide
			// buffer, 220 becomes 69520 / 1024 = 67.
			return (x*this.drawWidth)/1024;
		}

		public int toWindowPositionY(int y)
		{
			// Same scaling against 768: with a 394-high buffer, 155 becomes 61070 / 768 = 79.
			return (y*this.drawHeight)/768;
		}

		public int toWindowSizeY(int height)
		{
			// Same arithmetic as toWindowPositionY: 420 on a 394-high buffer becomes 215.
			return (height*(this.drawHeight))/768;
		}

		///<summary>
		///フォームから呼ばれる新規作成のコールバックメソッド
		///</summary>
		public void newfile_Click(object sender, System.EventArgs e)
		{
			motionEdit.stop();
			// Without a file name the user is offered save-as, otherwise an overwrite; a declined
			// or cancelled save still lets the script be cleared below.
			if((sampleFramework.WindowForm as GraphicsWindow).ScriptChanged)
			{
				if(CurrentFile == null)
				{
					dia = new SwitchRefDialog("ファイルの保存", "現在編集中のスクリプトを保存しますか？");
					DialogResult di = dia.ShowDialog();
					if(di == DialogResult.OK)
						savefileas_Click(sender, e);
				}
				else
				{
					dia = new SwitchRefDialog("上書き保存", "現在編集中のスクリプトを上書き保存しますか？");
					DialogResult di = dia.ShowDialog();
					if(di == DialogResult.OK)
						savefile_Click(sender, e);
				}
			}
			(sampleFramework.WindowForm as GraphicsWindow).Script = null;
			// resetModel does nothing while motionEdit reports Playing, which is why playback was
			// stopped first.
			this.resetModel();
			if(ShowStatus != null)
				ShowStatus.Invoke("create new file", EventArgs.Empty);
			// Cleared last, so the next save goes through save-as.
			CurrentFile = null;
		}
		
		///<summary>
		/// スクリプトファイルを保存するコールバック
		///</summary>
		private void MakeSaveFileDialog()
		{
			DialogResult dr;
			dr = saveFileDialog1.ShowDialog();
			// Cancelling leaves CurrentFile, the changed flag and the status as they were.
			if(dr == DialogResult.OK)
			{
				motionEdit.WriteString(saveFileDialog1.FileName, (sampleFramework.WindowForm as GraphicsWindow).Script);
				// The chosen name becomes the target of later overwrites through savefile_Click.
				CurrentFile = saveFileDialog1.FileName;
				(sampleFramework.WindowForm as GraphicsWindow).ScriptChanged = false;
				if(ShowStatus != null)
					ShowStatus.Invoke("save " + CurrentFile, EventArgs.Empty);
			}
		}

		//フォームから呼ばれる新規保存のコールバックメソッド
		public void savefileas_Click(object sender, System.EventArgs e)
		{
			motionEdit.stop();
			// Any earlier render thread is aborted before the field points to a new one.
			if(th != null)
				th.Abort();
			th = new System.Threading.Thread(new System.Threading.ThreadStart(this.RenderLoop));
			// Set before the thread starts, so a dialog that closes first still ends the loop.
			this.loop = true;
			// RenderLoop keeps the scene drawing while MakeSaveFileDialog blocks this thread in a
			// modal dialog.
			th.Start();
			try
			{
				this.MakeSaveFileDialog();
			}
			finally
			{
				// Must come after the dialog closes and before Join, otherwise Join waits for a loop
				// that never ends. It also runs when the file cannot be written.
				this.loop = false;
				th.Join();
			}
		}

		//フォームから呼ばれる上書き保存のコールバックメソッド
		public void savefile_Click(object sender, System.EventArgs e)
		{
			motionEdit.stop();
			// An unchanged script is never written; one without a file name goes through save-as,
			// which starts its own render thread.
			if((sampleFramework.WindowForm as GraphicsWindow).ScriptChanged)
			{
				if(CurrentFile != null)
				{
					motionEdit.WriteString(CurrentFile , (sampleFramework.WindowForm as GraphicsWindow).Script);
					(sampleFramework.WindowForm as GraphicsWindow).ScriptChanged = false;
					if(ShowStatus != null)
						ShowStatus.Invoke("save " + CurrentFile, EventArgs.Empty);
				}
				else
				{
					savefileas_Click(sender, e);
				}
			}
		}

		private void MakeOpenFileDialog()
		{

			DialogResult dr;
			dr = this.openFileDialog1.ShowDialog();
			if(dr == DialogResult.OK)
			{
				// The file is read only when FileOpen has subscribers, and its lines reach them as
				// the event's sender.
				if(FileOpen != null)
				{
					string[] s = (string[])motionEdit.ReadFile(this.openFileDialog1.FileName);
					if(FileOpen != null)
						this.FileOpen(s,EventArgs.Empty);
				}
				// CurrentFile is set even when no subscriber took the file contents.
				CurrentFile = this.openFileDialog1.FileName;
				if(ShowStatus != null)
					ShowStatus.Invoke("open " + CurrentFile, EventArgs.Empty);
			}
		}

		private void RenderLoop()
		{
			// Redraws about ten times a second until loop turns false; the pass already running
			// finishes before Join returns.
			while(loop == true)
			{
				sampleFramework.Render3DEnvironment();
				System.Threading.Thread.Sleep(100);
			}
		}

		///<summary>
		///新規のファイルを開くときのイベントハンドラを追加するメソッド
		///</summary>
		public event System.EventHandler FileOpen;

		///<summary>
		///フォームから呼ばれる新規開くのコールバックメソッド
		///</summary>
		public void open_Click(object sender, System.EventArgs e)
		{
			motionEdit.stop();
			// An overwrite save is offered first; it may go through save-as, whose render thread
			// is joined before this method starts its own.
			if((sampleFramework.WindowForm as GraphicsWindow).ScriptChanged)
			{
				dia = new SwitchRefDialog("上書き保存","現在編集中のスクリプトを上書き保存しますか？");
				DialogResult di = dia.ShowDialog();
				if(di == DialogResult.OK)
					savefile_Click(sender, e);
			}
			if(th != null)
				th.Abort();
			th = new System.Threading.Thread(new System.Threading.ThreadStart(this.RenderLoop));
			this.loop = true;
			th.Start();
			try
			{
				this.MakeOpenFileDialog();
			}
			finally
			{
				this.loop = false;
				th.Join();
			}
		}

	
		private void motionEdit_ModelMoved(object sender, EventArgs e)
		{
			// Sets MySlider's static EnableAllSlider flag before any slider value is written.
			MySlider.EnableAllSlider = true;
			int[] a = this.mesh.getAngles();
			for(int i=0 ; i<16 ; i++)
			{
				// Slider i shows the angle of part i's channel plus that channel's trim: channel 5
				// with angle -10 and trim 110 shows 100.
				int id = mesh.data.parts[i].CH;
				(sampleFramework.WindowForm as GraphicsWindow).SetValueOfSlider(i , a[id] + motionEdit.Trim[id]);
			}
		}

		private void JointAngleChanged(object sender, EventArgs e)
		{
			JointInfo info = sender as JointInfo;
			if( info.ID != -1)
			{
				this.mesh.setAngle(info.ID, info.Value - this.motionEdit.Trim[mesh.data.parts[info.ID].CH]);
				this.mesh.SelectParts(info.ID);
			}
		}

		/// <summary>
		/// 指定した関節を指定した角度に動かす。
		/// </summary>
		/// <param name="jointIndex">動かす関節</param>
		/// <param name="angle"></param>
		public void MoveJoint(int jointIndex, int angle)
		{
			if( jointIndex != -1)
			{
				// Inverse of the slider mapping: angle 120 with trim 100 stores 20 in the mesh;
				// index -1 changes nothing.
				this.mesh.setAngle(jointIndex, angle - this.motionEdit.Trim[mesh.data.parts[jointIndex].CH]);
				this.mesh.SelectParts(jointIndex);
			}
		}

		private int WaitTime
		{
			// Scales motionEdit.Wait by 1000 for the WAIT line, so Wait 3 writes WAIT 3000.
			get{ return motionEdit.Wait*1000;}
		}

		private void wait_Click(object sender , EventArgs e)
		{
			string s = "WAIT " + this.WaitTime.ToString() + "\r\n";
			(sampleFramework.WindowForm as GraphicsWindow).AppendScript = s;
		}

		public void on_Click(object sender , EventArgs e)
		{
			// Fixed script lines that end in CRLF, like every line appended here.
			string s = "PTP ALLON" + "\r\n";
			(sampleFramework.WindowForm as GraphicsWindow).AppendScript = s;
		}

		public void off_Click(object sender , EventArgs e)
		{
			string s = "PTP ALLOFF" + "\r\n";
			(sampleFramework.WindowForm as GraphicsWindow).AppendScript = s;
		}
		
		private int MoveSpeed
		{
			get{ return motionEdit.Speed;}
		}

		private void speed_Click(object sender , EventArgs e)
		{
			string s = "SPEED " + this.MoveSpeed.ToString() + "\r\n";
			(sampleFramework.WindowForm as GraphicsWindow).AppendScript = s;
		}

		public void insert_Click(object sender , EventArgs e)
		{
			// 24 values follow in channel order, each an angle plus the trim at the same index and
			// each followed by a comma; all angles 0 with trims 100 gives MOVE G24,100,...,100,
			// and then CRLF.
			string s = "MOVE G24," ;
			int[] a = mesh.getAngles();
			for(int i=0 ; i<24 ; i++)
			{
				s = s + (a[i] + motionEdit.Trim[i]) + ",";
			}
			s = s + "\r\n";
			(sampleFramework.WindowForm as GraphicsWindow).AppendScript = s;
		}

				//IEを起動
		public void ie_Click(object sender, System.EventArgs e)
		{
			System.Diagnostics.Process.Start( "http://www.robot-shop.example" );
			// Activation of the form is requested again right after the process starts.
			sampleFramework.WindowForm.Activate();
		}

		public void help_Click(object sender, System.EventArgs e)
		{
		}
		
		///<summary>
		///動作開始
		///</summary>
		public void start_Click(object sender, System.EventArgs e)
		{
			// Set back to false when StructScript throws CompileFailedException, so the error lines are
			// followed by "failed".
			bool res = false;
			//コンパイルはmotionEdit内部で
			try
			{
				this.ShowStatus.Invoke("compile start", EventArgs.Empty);
				// StructScript compiles the window's script text and reports success through res;
				// a CompileFailedException carries error lines instead.
				this.motionEdit.StructScript((sampleFramework.WindowForm as GraphicsWindow).Script , out res);
			}
			catch(CompileFailedException cfe)
			{
				res = false;
				if( ShowStatus != null)
				{
					// Each error line becomes its own status message before the final "failed".
					foreach(string s in cfe.Error)
					{
						ShowStatus.Invoke(s , EventArgs.Empty);
					}
				}
			}
			if(res)
			{
				ShowStatus.Invoke("compile ok" , EventArgs.Empty);
				// On success, playback starts and the mesh jumps to the compiled start pose before
				// OnFrameMove advances it.
				motionEdit.start();
				this.mesh.setPose(this.motionEdit.StartPose);
			}
			else
				ShowStatus.Invoke("failed" , EventArgs.Empty);
		}

		///<summary>
		///動作終了
		///</summary>
		public void stop_Click(object sender, System.EventArgs e)
		{
			motionEdit.stop();
		}

		private void camera_AngleChanged(object sender, EventArgs e)
		{
			// Only the first info entry whose ID equals the selected part is updated; +100 puts
			// angle 0 at 100, the value resetModel gives every slider.
			int c = this.mesh.SelectedNumber;
			for(int i = 0 ; i<info.Length ; i++)
			{
				if(c == info[i].ID)
				{
					info[i].Value = this.mesh.SelectedAngle + 100;
					return;
				}
			}
		}

		///<summary>
		///モデルのリセット
		///</summary>
		public void resetModel()
		{
			// Skipped while playing; otherwise all 24 channel angles become zero and the 16
			// sliders show 100, with no trims added.
			if(!this.motionEdit.Playing)
			{
				int[] angle = new int[24];
				this.mesh.setPose(angle);
				for(int i = 0 ; i<16 ; i++)
				{
					(sampleFramework.WindowForm as GraphicsWindow).SetValueOfSlider(i , 100);
				}
			}
		}

		private void up1_Click(object sender , EventArgs e)
		{
			// Wait changes by one and the label is refreshed from the new value; up2 and down2 do
			// the same for Speed.
			this.motionEdit.Wait += 1;
			this.waitT.SetText(this.motionEdit.Wait.ToString());
		}
		private void up2_Click(object sender , EventArgs e)
		{
			this.motionEdit.Speed += 1;
			this.speedT.SetText(this.motionEdit.Speed.ToString());
		}
		private void down1_Click(object sender , EventArgs e)
		{
			this.motionEdit.Wait -= 1;
			this.waitT.SetText(this.motionEdit.Wait.ToString());
		}
		private void down2_Click(object sender , EventArgs e)
		{
			this.motionEdit.Speed -= 1;
			this.speedT.SetText(this.motionEdit.Speed.ToString());
		}

		///<summary>
		///フォームからキーダウンでこのオブジェクトのメソッドを動かすフック
		///</summary>
		public bool HackKeyDown()
		{
			//何もない	
			return false;
		}

		///<summary>
		///フォームから終了時に作成マネージドオブジェクトのメソッドを動かすフック？
		///</summary>
		public void releaseHack()
		{
			//何もなし
		}


		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static int Main()
		{
			// Visual styles are enabled before any window is created.
			Application.EnableVisualStyles();

			// The using block disposes the framework on every return, including the failure path.
			using (Framework sampleFramework = new Framework())
			{
				RoboNova myApp = new RoboNova(sampleFramework);
				// All device and window handlers are attached before Initialize and CreateDevice
				// run.
				sampleFramework.DeviceCreated += new DeviceEventHandler(myApp.OnCreateDevice);
				sampleFramework.DeviceReset += new DeviceEventHandler(myApp.OnResetDevice);
				sampleFramework.Disposing += new EventHandler(myApp.OnDestroyDevice);
				sampleFramework.DeviceLost += new EventHandler(myApp.OnLostDevice);

				sampleFramework.SetWndProcCallback( new WndProcCallback(myApp.OnMsgProc));
				sampleFramework.SetCallbackInterface(myApp);

				// Any exception leaves through the catch, which returns ExitCode, or 1 when
				// ExitCode is 0, so a failure never reports success.
				try
				{
					sampleFramework.SetCursorSettings(true, true);
					sampleFramework.Initialize(true, true, true);
					sampleFramework.CreateWindow("RZ-1");
					sampleFramework.Window.KeyDown += new System.Windows.Forms.KeyEventHandler(myApp.OnKeyEvent);
					// Adapter 0, windowed, 1024 by 768, with myApp supplying the IDeviceCreation
					// callbacks.
					sampleFramework.CreateDevice(0, true, 1024, 768, myApp);

					myApp.InitializeApplication();
					sampleFramework.MainLoop();
				}
				catch
				{
					// Returning to the caller with failure
					return ((sampleFramework.ExitCode == 0) ? 1 : sampleFramework.ExitCode);
				}

				return sampleFramework.ExitCode;
			}
		}

		private void groundRe_Click(object sender, EventArgs e)
		{
			// The three ground handlers differ only in the value they store in mesh.Root: -1, 0
			// and 1.
			this.mesh.Root = -1;
		}
		private void groundRi_Click(object sender, EventArgs e)
		{
			this.mesh.Root = 0;
		}
		private void groundLe_Click(object sender, EventArgs e)
		{
			this.mesh.Root = 1;
		}
	}
}
