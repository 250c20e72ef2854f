/*
 * A fixed-size Windows Forms window for editing a robot motion script and posing a model. Its
 * buttons either append MOVE, WAIT and SPEED lines to the script box or forward to handlers on the
 * RoboNova object, and sixteen sliders send joint values and trims to it. The constructor stores
 * the Framework and registers a message filter. setRottenmeyer must run next, because nearly every
 * handler dereferences parent. ScriptChanged is set by any edit of the script box and cleared when
 * a script is loaded or assigned; OnClosing reads it to offer a save.
 */
namespace Microsoft.Samples.DirectX.UtilityToolkit {
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Microsoft.DirectX;
    using Microsoft.DirectX.Direct3D;

    public partial class GraphicsWindow : System.Windows.Forms.Form
	{

    private System.Windows.Forms.TextBox textBox1;
    /// <summary>
    /// Assigned only in setRottenmeyer; until then it is null and any handler that uses it throws.
    /// </summary>
    public RoboNova.RoboNova parent;

    private System.Windows.Forms.TextBox textBox2;
    private System.Windows.Forms.Splitter splitter1;
    public System.Windows.Forms.PictureBox pictureBox1;
    private System.Windows.Forms.PictureBox pictureBox2;
    private System.Windows.Forms.PictureBox pictureBox3;
    private System.Windows.Forms.Button newfileButton;
    private System.Windows.Forms.Button openfileButton;
    private System.Windows.Forms.Button saveButton;
    private System.Windows.Forms.Button saveasButton;
    private System.Windows.Forms.Button internetButton;
    private System.Windows.Forms.Button startButton;
    private System.Windows.Forms.Button stopButton;
    private System.Windows.Forms.Button waitButton;
    private System.Windows.Forms.Button ptpOnButton;
    private System.Windows.Forms.Button ptpOffButton;
    private System.Windows.Forms.Button SpeedButton;
    private System.Windows.Forms.Button moveButton;
    private System.Windows.Forms.NumericUpDown waitNumericUpDown;
    private System.Windows.Forms.NumericUpDown speedNumericUpDown2;
    private RoboNova.MySlider mySlider1;
    private RoboNova.MySlider mySlider2;
    private RoboNova.MySlider mySlider3;
    private RoboNova.MySlider mySlider4;
    private RoboNova.MySlider mySlider5;
    private RoboNova.MySlider mySlider6;
    private RoboNova.MySlider mySlider7;
    private RoboNova.MySlider mySlider8;
    private RoboNova.MySlider mySlider9;
    private RoboNova.MySlider mySlider10;
    private RoboNova.MySlider mySlider11;
    private RoboNova.MySlider mySlider12;
    private RoboNova.MySlider mySlider13;
    private RoboNova.MySlider mySlider14;
    private RoboNova.MySlider mySlider15;
    private RoboNova.MySlider mySlider16;
    private System.Windows.Forms.Button button1;
    private System.Windows.Forms.Button button2;
    private System.Windows.Forms.Button button3;
    public bool isFocused = true;
    
    private Framework frame;
    /// <summary>
    /// True after any TextChanged on textBox1; reset by parent_FileOpen and the Script setter, read
    /// by OnClosing.
    /// </summary>
    public bool ScriptChanged = false;
    /// <summary>
    /// Constructor
    /// </summary>

    public GraphicsWindow(Framework f){
        frame = f;

        // Keeps the window from shrinking below the framework's minimum size.
        MinimumSize = Framework.MinWindowSize;


        // Required for Windows Form Designer support
        InitializeComponent();
        // Registers an application-wide filter built around this window; Path is the method that
        // passes such messages to parent.
        System.Windows.Forms.Application.AddMessageFilter(new PathFilter(this));

        Click += new EventHandler(this.GraphicsWindow_Click);
        // Every edit, whether typed or appended by a button, marks the script as changed.
        textBox1.TextChanged += new EventHandler(textBox1_TextChanged);

        // Slider 1's ValueChanged is hooked here, while sliders 2–16 are hooked in
        // InitializeComponent, so each of the sixteen reaches mySlider_ValueChanged once.
        mySlider1.ValueChanged += new EventHandler(mySlider_ValueChanged);

    }
    /// <summary>
    /// Connects the parent's file-open and status events to this window and routes pictureBox1
    /// mouse input to the parent. Calling it twice subscribes everything twice, so each event would
    /// then be handled twice.
    /// </summary>
    public void setRottenmeyer(RoboNova.RoboNova rotten){

        parent=rotten;
        parent.FileOpen += new EventHandler(parent_FileOpen);

        parent.ShowStatus += new EventHandler(parent_ShowStatus);
        pictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(rotten.OnMouseDown);
        pictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(rotten.OnMouseMove);
        pictureBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(rotten.OnMouseUp);
    }

    /// <summary>
    /// The sender carries the opened file's lines as a string array. Assigning them raises
    /// TextChanged, so the flag is cleared only afterwards.
    /// </summary>
    private void parent_FileOpen(Object sender, EventArgs e) {
        textBox1.Lines = (string[])sender;
        ScriptChanged = false;
    }

    
    /// <summary>
    /// Answering No to the first exit prompt cancels the close. Answering Yes closes, and if the
    /// script changed, a second prompt can save it first through the parent's save handler.
    /// </summary>
    protected override void OnClosing(CancelEventArgs e){
        if(MessageBox.Show("本当に終了してよろしいですか？",
                "終了の確認",
                MessageBoxButtons.YesNo, 
                MessageBoxIcon.Exclamation)==DialogResult.Yes){
                if(ScriptChanged
                    && MessageBox.Show("終了前にスクリプトを上書き保存しますか？",
                        "上書きの確認",
                        MessageBoxButtons.YesNo, 
                        MessageBoxIcon.Exclamation)==DialogResult.Yes){
                    parent.savefile_Click(null, EventArgs.Empty);
                }
            }else{
                e.Cancel=true;
            }
    }
    protected override void WndProc(ref Message m)
    {
        // The framework sees every message before the default form processing runs.
        frame.WindowsProcedure(ref m);
        base.WndProc(ref m);
    }

    public void Path(ref Message m)
    {
        bool noFurtherProcessing = false;
        
        // Passes the raw message fields to the parent's message handler.
        parent.OnMsgProc(m.HWnd, (NativeMethods.WindowMessage)m.Msg, m.WParam, m.LParam, ref noFurtherProcessing);
    }

		/// <summary>
        /// Initialize form window
		/// </summary>
        private void InitializeComponent() {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GraphicsWindow));
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.newfileButton = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.openfileButton = new System.Windows.Forms.Button();
            this.saveButton = new System.Windows.Forms.Button();
            this.saveasButton = new System.Windows.Forms.Button();
            this.internetButton = new System.Windows.Forms.Button();
            this.startButton = new System.Windows.Forms.Button();
            this.stopButton = new System.Windows.Forms.Button();
            this.waitButton = new System.Windows.Forms.Button();
            this.ptpOnButton = new System.Windows.Forms.Button();
            this.ptpOffButton = new System.Windows.Forms.Button();
            this.SpeedButton = new System.Windows.Forms.Button();
            this.moveButton = new System.Windows.Forms.Button();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.waitNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.speedNumericUpDown2 = new System.Windows.Forms.NumericUpDown();
            this.mySlider1 = new RoboNova.MySlider();
            this.mySlider2 = new RoboNova.MySlider();
            this.mySlider3 = new RoboNova.MySlider();
            this.mySlider4 = new RoboNova.MySlider();
            this.mySlider5 = new RoboNova.MySlider();
            this.mySlider6 = new RoboNova.MySlider();
            this.mySlider7 = new RoboNova.MySlider();
            this.mySlider8 = new RoboNova.MySlider();
            this.mySlider9 = new RoboNova.MySlider();
            this.mySlider10 = new RoboNova.MySlider();
            this.mySlider11 = new RoboNova.MySlider();
            this.mySlider12 = new RoboNova.MySlider();
            this.mySlider13 = new RoboNova.MySlider();
            this.mySlider14 = new RoboNova.MySlider();
            this.mySlider15 = new RoboNova.MySlider();
            this.mySlider16 = new RoboNova.MySlider();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.waitNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.speedNumericUpDown2)).BeginInit();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(48, 216);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBox1.Size = new System.Drawing.Size(192, 288);
            this.textBox1.TabIndex = 0;
            this.textBox1.Text = "";
            this.textBox1.WordWrap = false;
            this.textBox1.Click += new System.EventHandler(this.textBox1_Click);
            // 
            // textBox2
            // 
            this.textBox2.Location = new System.Drawing.Point(48, 504);
            this.textBox2.Multiline = true;
            this.textBox2.Name = "textBox2";
            this.textBox2.ReadOnly = true;
            this.textBox2.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBox2.Size = new System.Drawing.Size(192, 64);
            this.textBox2.TabIndex = 1;
            this.textBox2.Text = "Hello!!";
            this.textBox2.WordWrap = false;
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(0, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 746);
            this.splitter1.TabIndex = 2;
            this.splitter1.TabStop = false;
            // 
            // newfileButton
            // 
            this.newfileButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("newfileButton.BackgroundImage")));
            this.newfileButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.newfileButton.Location = new System.Drawing.Point(80, 62);
            this.newfileButton.Name = "newfileButton";
            this.newfileButton.Size = new System.Drawing.Size(98, 36);
            this.newfileButton.TabIndex = 3;
            this.newfileButton.Click += new System.EventHandler(this.newfileButton_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(262, 164);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(316, 394);
            this.pictureBox1.TabIndex = 4;
            this.pictureBox1.TabStop = false;
            // 
            // openfileButton
            // 
            this.openfileButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("openfileButton.BackgroundImage")));
            this.openfileButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.openfileButton.Location = new System.Drawing.Point(184, 62);
            this.openfileButton.Name = "openfileButton";
            this.openfileButton.Size = new System.Drawing.Size(98, 36);
            this.openfileButton.TabIndex = 5;
            this.openfileButton.Click += new System.EventHandler(this.openfileButton_Click);
            // 
            // saveButton
            // 
            this.saveButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("saveButton.BackgroundImage")));
            this.saveButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.saveButton.Location = new System.Drawing.Point(288, 62);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(98, 36);
            this.saveButton.TabIndex = 6;
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // saveasButton
            // 
            this.saveasButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("saveasButton.BackgroundImage")));
            this.saveasButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.saveasButton.Location = new System.Drawing.Point(392, 62);
            this.saveasButton.Name = "saveasButton";
            this.saveasButton.Size = new System.Drawing.Size(98, 36);
            this.saveasButton.TabIndex = 7;
            this.saveasButton.Click += new System.EventHandler(this.saveasButton_Click);
            // 
            // internetButton
            // 
            this.internetButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("internetButton.BackgroundImage")));
            this.internetButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.internetButton.Location = new System.Drawing.Point(496, 62);
            this.internetButton.Name = "internetButton";
            this.internetButton.Size = new System.Drawing.Size(98, 36);
            this.internetButton.TabIndex = 8;
            this.internetButton.Click += new System.EventHandler(this.internetButton_Click);
            // 
            // startButton
            // 
            this.startButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("startButton.BackgroundImage")));
            this.startButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.startButton.Location = new System.Drawing.Point(136, 644);
            this.startButton.Name = "startButton";
            this.startButton.Size = new System.Drawing.Size(76, 32);
            this.startButton.TabIndex = 9;
            this.startButton.Click += new System.EventHandler(this.startButton_Click);
            // 
            // stopButton
            // 
            this.stopButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("stopButton.BackgroundImage")));
            this.stopButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.stopButton.Location = new System.Drawing.Point(218, 644);
            this.stopButton.Name = "stopButton";
            this.stopButton.Size = new System.Drawing.Size(74, 32);
            this.stopButton.TabIndex = 10;
            this.stopButton.Click += new System.EventHandler(this.stopButton_Click);
            // 
            // waitButton
            // 
            this.waitButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("waitButton.BackgroundImage")));
            this.waitButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.waitButton.Location = new System.Drawing.Point(336, 644);
            this.waitButton.Name = "waitButton";
            this.waitButton.Size = new System.Drawing.Size(48, 29);
            this.waitButton.TabIndex = 11;
            this.waitButton.Click += new System.EventHandler(this.waitButton_Click);
            // 
            // ptpOnButton
            // 
            this.ptpOnButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ptpOnButton.BackgroundImage")));
            this.ptpOnButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ptpOnButton.Location = new System.Drawing.Point(456, 644);
            this.ptpOnButton.Name = "ptpOnButton";
            this.ptpOnButton.Size = new System.Drawing.Size(84, 30);
            this.ptpOnButton.TabIndex = 12;
            this.ptpOnButton.Click += new System.EventHandler(this.ptpOnButton_Click);
            // 
            // ptpOffButton
            // 
            this.ptpOffButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ptpOffButton.BackgroundImage")));
            this.ptpOffButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ptpOffButton.Location = new System.Drawing.Point(548, 644);
            this.ptpOffButton.Name = "ptpOffButton";
            this.ptpOffButton.Size = new System.Drawing.Size(84, 30);
            this.ptpOffButton.TabIndex = 13;
            this.ptpOffButton.Click += new System.EventHandler(this.ptpOffButton_Click);
            // 
            // SpeedButton
            // 
            this.SpeedButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("SpeedButton.BackgroundImage")));
            this.SpeedButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.SpeedButton.Location = new System.Drawing.Point(640, 644);
            this.SpeedButton.Name = "SpeedButton";
            this.SpeedButton.Size = new System.Drawing.Size(68, 30);
            this.SpeedButton.TabIndex = 14;
            this.SpeedButton.Click += new System.EventHandler(this.SpeedButton_Click);
            // 
            // moveButton
            // 
            this.moveButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("moveButton.BackgroundImage")));
            this.moveButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.moveButton.Location = new System.Drawing.Point(804, 644);
            this.moveButton.Name = "moveButton";
            this.moveButton.Size = new System.Drawing.Size(100, 30);
            this.moveButton.TabIndex = 15;
            this.moveButton.Click += new System.EventHandler(this.moveButton_Click);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(386, 644);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(64, 28);
            this.pictureBox2.TabIndex = 16;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox3
            // 
            this.pictureBox3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox3.BackgroundImage")));
            this.pictureBox3.Location = new System.Drawing.Point(708, 644);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(86, 30);
            this.pictureBox3.TabIndex = 17;
            this.pictureBox3.TabStop = false;
            // 
            // waitNumericUpDown
            // 
            this.waitNumericUpDown.Location = new System.Drawing.Point(388, 650);
            this.waitNumericUpDown.Maximum = new decimal(new int[] {
                                                                       9,
                                                                       0,
                                                                       0,
                                                                       0});
            this.waitNumericUpDown.Minimum = new decimal(new int[] {
                                                                       1,
                                                                       0,
                                                                       0,
                                                                       0});
            this.waitNumericUpDown.Name = "waitNumericUpDown";
            this.waitNumericUpDown.Size = new System.Drawing.Size(34, 19);
            this.waitNumericUpDown.TabIndex = 18;
            this.waitNumericUpDown.Value = new decimal(new int[] {
                                                                     1,
                                                                     0,
                                                                     0,
                                                                     0});
            // 
            // speedNumericUpDown2
            // 
            this.speedNumericUpDown2.Location = new System.Drawing.Point(744, 650);
            this.speedNumericUpDown2.Maximum = new decimal(new int[] {
                                                                         9,
                                                                         0,
                                                                         0,
                                                                         0});
            this.speedNumericUpDown2.Minimum = new decimal(new int[] {
                                                                         1,
                                                                         0,
                                                                         0,
                                                                         0});
            this.speedNumericUpDown2.Name = "speedNumericUpDown2";
            this.speedNumericUpDown2.Size = new System.Drawing.Size(40, 19);
            this.speedNumericUpDown2.TabIndex = 19;
            this.speedNumericUpDown2.Value = new decimal(new int[] {
                                                                       1,
                                                                       0,
                                                                       0,
                                                                       0});
            // 
            // mySlider1
            // 
            this.mySlider1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mySlider1.BackgroundImage")));
            this.mySlider1.ID = 0;
            this.mySlider1.Location = new System.Drawing.Point(656, 200);
            this.mySlider1.Name = "mySlider1";
            this.mySlider1.Size = new System.Drawing.Size(113, 32);
            this.mySlider1.TabIndex = 20;
            this.mySlider1.Value = 100;
            this.mySlider1.TrimChanged += new RoboNova.TrimChangedEventHandler(this.mySlider_TrimChanged);
            // 
            // mySlider2
            // 
            this.mySlider2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mySlider2.BackgroundImage")));
            this.mySlider2.ID = 3;
            this.mySlider2.Location = new System.Drawing.Point(792, 200);
            this.mySlider2.Name = "mySlider2";
            this.mySlider2.Size = new System.Drawing.Size(113, 32);
            this.mySlider2.TabIndex = 21;
            this.mySlider2.Value = 100;
            this.mySlider2.TrimChanged += new RoboNova.TrimChangedEventHandler(this.mySlider_TrimChanged);
            this.mySlider2.ValueChanged += new EventHandler(this.mySlider_ValueChanged);
            // 
            // mySlider3
            // 
            this.mySlider3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mySlider3.BackgroundImage")));
            this.mySlider3.ID = 1;
            this.mySlider3.Location = new System.Drawing.Point(615, 246);
            this.mySlider3.Name = "mySlider3";
            this.mySlider3.Size = new System.Drawing.Size(113, 32);
            this.mySlider3.TabIndex = 22;
            this.mySlider3.Value = 100;
            this.mySlider3.TrimChanged += new RoboNova.TrimChangedEventHandler(this.mySlider_TrimChanged);
            this.mySlider3.ValueChanged += new EventHandler(this.mySlider_ValueChanged);
            // 
            // mySlider4
            // 
            this.mySlider4.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mySlider4.BackgroundImage")));
            this.mySlider4.ID = 2;
            this.mySlider4.Location = new System.Drawing.Point(590, 290);
            this.mySlider4.Name = "mySlider4";
            this.mySlider4.Size = new System.Drawing.Size(113, 32);
            this.mySlider4.TabIndex = 23;
            this.mySlider4.Value = 100;
            this.mySlider4.TrimChanged += new RoboNova.TrimChangedEventHandler(this.mySlider_TrimChanged);
            this.mySlider4.ValueChanged += new EventHandler(this.mySlider_ValueChanged);
            // 
            // mySlider5
            // 
            this.mySlider5.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mySlider5.BackgroundImage")));
            this.mySlider5.ID = 6;
            this.mySlider5.Location = new System.Drawing.Point(700, 290);
            this.mySlider5.Name = "mySlider5";
            this.mySlider5.Size = new System.Drawing.Size(113, 32);
            this.mySlider5.TabIndex = 24;
            this.mySlider5.Value = 100;
            this.mySlider5.TrimChanged += new RoboNova.TrimChangedEventHandler(this.mySlider_TrimChanged);
            this.mySlider5.ValueChanged += new EventHandler(this.mySlider_ValueChanged);
            // 
            // mySlider6
            // 
            this.mySlider6.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mySlider6.BackgroundImage")));
            this.mySlider6.ID = 11;
            this.mySlider6.Location = new System.Drawing.Point(810, 290);
            this.mySlider6.Name = "mySlider6";
            this.mySlider6.Size = new System.Drawing.Size(113, 32);
            this.mySlider6.TabIndex = 25;
            this.mySlider6.Value = 100;
            this.mySlider6.TrimChanged += new RoboNova.TrimChangedEventHandler(this.mySlider_TrimChanged);
            this.mySlider6.ValueChanged += new EventHandler(this.mySlider_ValueChanged);
            // 
            // mySlider7
            // 
            this.mySlider7.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mySlider7.BackgroundImage")));
            this.mySlider7.ID = 4;
            this.mySlider7.Location = new System.Drawing.Point(857, 246);
            this.mySlider7.Name = "mySlider7";
            this.mySlider7.Size = new System.Drawing.Size(113, 32);
            this.mySlider7.TabIndex = 26;
            this.mySlider7.Value = 100;
            this.mySlider7.TrimChanged += new RoboNova.TrimChangedEventHandler(this.mySlider_TrimChanged);
            this.mySlider7.ValueChanged += new EventHandler(this.mySlider_ValueChanged);
            // 
            // mySlider8
            // 
            this.mySlider8.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mySlider8.BackgroundImage")));
            this.mySlider8.ID = 5;
            this.mySlider8.Location = new System.Drawing.Point(918, 290);
            this.mySlider8.Name = "mySlider8";
            this.mySlider8.Size = new System.Drawing.Size(113, 32);
            this.mySlider8.TabIndex = 27;
            this.mySlider8.Value = 100;
            this.mySlider8.TrimChanged += new RoboNova.TrimChangedEventHandler(this.mySlider_TrimChanged);
            this.mySlider8.ValueChanged += new EventHandler(this.mySlider_ValueChanged);
            // 
            // mySlider9
            // 
            this.mySlider9.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mySlider9.BackgroundImage")));
            this.mySlider9.ID = 7;
            this.mySlider9.Location = new System.Drawing.Point(664, 342);
            this.mySlider9.Name = "mySlider9";
            this.mySlider9.Size = new System.Drawing.Size(113, 32);
            this.mySlider9.TabIndex = 28;
            this.mySlider9.Value = 100;
            this.mySlider9.TrimChanged += new RoboNova.TrimChangedEventHandler(this.mySlider_TrimChanged);
            this.mySlider9.ValueChanged += new EventHandler(this.mySlider_ValueChanged);
            // 
            // mySlider10
            // 
            this.mySlider10.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mySlider10.BackgroundImage")));
            this.mySlider10.ID = 12;
            this.mySlider10.Location = new System.Drawing.Point(800, 342);
            this.mySlider10.Name = "mySlider10";
            this.mySlider10.Size = new System.Drawing.Size(113, 32);
            this.mySlider10.TabIndex = 29;
            this.mySlider10.Value = 100;
            this.mySlider10.TrimChanged += new RoboNova.TrimChangedEventHandler(this.mySlider_TrimChanged);
            this.mySlider10.ValueChanged += new EventHandler(this.mySlider_ValueChanged);
            // 
            // mySlider11
            // 
            this.mySlider11.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mySlider11.BackgroundImage")));
            this.mySlider11.ID = 8;
            this.mySlider11.Location = new System.Drawing.Point(676, 410);
            this.mySlider11.Name = "mySlider11";
            this.mySlider11.Size = new System.Drawing.Size(113, 32);
            this.mySlider11.TabIndex = 30;
            this.mySlider11.Value = 100;
            this.mySlider11.TrimChanged += new RoboNova.TrimChangedEventHandler(this.mySlider_TrimChanged);
            this.mySlider11.ValueChanged += new EventHandler(this.mySlider_ValueChanged);
            // 
            // mySlider12
            // 
            this.mySlider12.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mySlider12.BackgroundImage")));
            this.mySlider12.ID = 13;
            this.mySlider12.Location = new System.Drawing.Point(793, 410);
            this.mySlider12.Name = "mySlider12";
            this.mySlider12.Size = new System.Drawing.Size(113, 32);
            this.mySlider12.TabIndex = 31;
            this.mySlider12.Value = 100;
            this.mySlider12.TrimChanged += new RoboNova.TrimChangedEventHandler(this.mySlider_TrimChanged);
            this.mySlider12.ValueChanged += new EventHandler(this.mySlider_ValueChanged);
            // 
            // mySlider13
            // 
            this.mySlider13.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mySlider13.BackgroundImage")));
            this.mySlider13.ID = 9;
            this.mySlider13.Location = new System.Drawing.Point(676, 478);
            this.mySlider13.Name = "mySlider13";
            this.mySlider13.Size = new System.Drawing.Size(113, 32);
            this.mySlider13.TabIndex = 32;
            this.mySlider13.Value = 100;
            this.mySlider13.TrimChanged += new RoboNova.TrimChangedEventHandler(this.mySlider_TrimChanged);
            this.mySlider13.ValueChanged += new EventHandler(this.mySlider_ValueChanged);
            // 
            // mySlider14
            // 
            this.mySlider14.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mySlider14.BackgroundImage")));
            this.mySlider14.ID = 14;
            this.mySlider14.Location = new System.Drawing.Point(796, 478);
            this.mySlider14.Name = "mySlider14";
            this.mySlider14.Size = new System.Drawing.Size(113, 32);
            this.mySlider14.TabIndex = 33;
            this.mySlider14.Value = 100;
            this.mySlider14.TrimChanged += new RoboNova.TrimChangedEventHandler(this.mySlider_TrimChanged);
            this.mySlider14.ValueChanged += new EventHandler(this.mySlider_ValueChanged);
            // 
            // mySlider15
            // 
            this.mySlider15.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mySlider15.BackgroundImage")));
            this.mySlider15.ID = 10;
            this.mySlider15.Location = new System.Drawing.Point(670, 560);
            this.mySlider15.Name = "mySlider15";
            this.mySlider15.Size = new System.Drawing.Size(113, 32);
            this.mySlider15.TabIndex = 34;
            this.mySlider15.Value = 100;
            this.mySlider15.TrimChanged += new RoboNova.TrimChangedEventHandler(this.mySlider_TrimChanged);
            this.mySlider15.ValueChanged += new EventHandler(this.mySlider_ValueChanged);
            // 
            // mySlider16
            // 
            this.mySlider16.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mySlider16.BackgroundImage")));
            this.mySlider16.ID = 15;
            this.mySlider16.Location = new System.Drawing.Point(802, 560);
            this.mySlider16.Name = "mySlider16";
            this.mySlider16.Size = new System.Drawing.Size(113, 32);
            this.mySlider16.TabIndex = 35;
            this.mySlider16.Value = 100;
            this.mySlider16.TrimChanged += new RoboNova.TrimChangedEventHandler(this.mySlider_TrimChanged);
            this.mySlider16.ValueChanged += new EventHandler(this.mySlider_ValueChanged);
            // 
            // button1
            // 
            this.button1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button1.BackgroundImage")));
            this.button1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.button1.Font = new System.Drawing.Font("ＭＳ ゴシック", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
            this.button1.ForeColor = System.Drawing.Color.White;
            this.button1.Location = new System.Drawing.Point(338, 680);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(60, 28);
            this.button1.TabIndex = 36;
            this.button1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button2.BackgroundImage")));
            this.button2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.button2.Font = new System.Drawing.Font("ＭＳ ゴシック", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
            this.button2.ForeColor = System.Drawing.Color.White;
            this.button2.Location = new System.Drawing.Point(400, 680);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(60, 28);
            this.button2.TabIndex = 37;
            this.button2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button3
            // 
            this.button3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button3.BackgroundImage")));
            this.button3.Cursor = System.Windows.Forms.Cursors.Hand;
            this.button3.Font = new System.Drawing.Font("ＭＳ ゴシック", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
            this.button3.ForeColor = System.Drawing.Color.White;
            this.button3.Location = new System.Drawing.Point(462, 680);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(60, 28);
            this.button3.TabIndex = 38;
            this.button3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // GraphicsWindow
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.BackColor = System.Drawing.Color.Silver;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(1024, 746);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.mySlider16);
            this.Controls.Add(this.mySlider15);
            this.Controls.Add(this.mySlider14);
            this.Controls.Add(this.mySlider13);
            this.Controls.Add(this.mySlider12);
            this.Controls.Add(this.mySlider11);
            this.Controls.Add(this.mySlider10);
            this.Controls.Add(this.mySlider9);
            this.Controls.Add(this.mySlider8);
            this.Controls.Add(this.mySlider7);
            this.Controls.Add(this.mySlider6);
            this.Controls.Add(this.mySlider5);
            this.Controls.Add(this.mySlider4);
            this.Controls.Add(this.mySlider3);
            this.Controls.Add(this.mySlider2);
            this.Controls.Add(this.mySlider1);
            this.Controls.Add(this.speedNumericUpDown2);
            this.Controls.Add(this.waitNumericUpDown);
            this.Controls.Add(this.pictureBox3);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.moveButton);
            this.Controls.Add(this.SpeedButton);
            this.Controls.Add(this.ptpOffButton);
            this.Controls.Add(this.ptpOnButton);
            this.Controls.Add(this.waitButton);
            this.Controls.Add(this.stopButton);
            this.Controls.Add(this.startButton);
            this.Controls.Add(this.internetButton);
            this.Controls.Add(this.saveasButton);
            this.Controls.Add(this.saveButton);
            this.Controls.Add(this.openfileButton);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.newfileButton);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.textBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.Name = "GraphicsWindow";
            ((System.ComponentModel.ISupportInitialize)(this.waitNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.speedNumericUpDown2)).EndInit();
            this.ResumeLayout(false);

        }

        public string AppendScript {
            set {
                // Write-only; the text goes after the current content and raises TextChanged, so
                // it counts as an edit.
                this.textBox1.AppendText(value);
            }
        }

        public string[] Script {
            get {
                // Returns the current text split into lines.
                return textBox1.Lines;
            }
            set {
                // A null value clears the box instead of assigning.
                if(value!=null){
                    textBox1.Lines = value;
                }else
                    textBox1.Clear();
                // Cleared after the assignment, because setting Lines or clearing raises
                // TextChanged and sets the flag.
                ScriptChanged = false;
            }
        }

        private void GraphicsWindow_Click(object sender, EventArgs e) {

        }

        private void textBox1_Click(object sender, EventArgs e) {
            parent.releaseHack();
        }

        private void parent_ShowStatus(Object sender, EventArgs e) {
            // The status text arrives as the sender and must be a string; each one starts on a new
            // line of the read-only box.
            textBox2.AppendText("\r\n"+(string)sender);
        }

        private void menuItem22_Click(object sender, EventArgs e) {
            textBox2.Clear();
        }
        private void textBox1_TextChanged(object sender, EventArgs e) {
            ScriptChanged = true;
        }

        private void newfileButton_Click(object sender, EventArgs e) {
            parent.newfile_Click(sender, e);
        }

        private void openfileButton_Click(object sender, EventArgs e) {
            parent.open_Click(sender, e);
        }

        private void saveButton_Click(object sender, EventArgs e) {
            parent.savefile_Click(sender, e);
        }

        private void saveasButton_Click(object sender, EventArgs e) {
            parent.savefileas_Click(sender, e);
        }

        private void internetButton_Click(object sender, EventArgs e) {
            parent.ie_Click(sender, e);
        }

        private void startButton_Click(object sender, EventArgs e) {
            // Sliders are turned off through the static switch before the parent starts running.
            RoboNova.MySlider.EnableAllSlider = false;
            parent.start_Click(sender, e);
        }

        private void stopButton_Click(object sender, EventArgs e) {
            parent.stop_Click(sender, e);
        }

        private void ptpOnButton_Click(object sender, EventArgs e) {
            parent.on_Click(sender, e);
        }

        private void ptpOffButton_Click(object sender, EventArgs e) {
            parent.off_Click(sender, e);
        }

        private void moveButton_Click(object sender, EventArgs e) {
            // Builds one MOVE line from the model's current angles. For example, angle 100 with
            // trim -5 on channel 0 writes "95,". Every value, including the last, is followed by a
            // comma.
            string line = "MOVE G24,";
            int[] angles = parent.Mesh.getAngles();
            // Reads exactly 24 entries, so getAngles and Trim must each hold at least 24.
            for ( int i=0 ; i<24 ; i++ ) {
                line += (angles[i]+parent.MotionEdit.Trim[i])+",";
            }
            line += "\r\n";
            textBox1.AppendText(line);
        }

        private void waitButton_Click(object sender, EventArgs e) {
            // The spinner's 1–9 range turns into 1000–9000; a value of 3 writes "WAIT 3000".
            this.textBox1.AppendText("WAIT " + (this.waitNumericUpDown.Value*1000).ToString() + "\r\n");
        }

        private void SpeedButton_Click(object sender, EventArgs e) {
            // Writes the spinner's value as is, from 1 to 9.
            this.textBox1.AppendText("SPEED " + this.speedNumericUpDown2.Value.ToString() + "\r\n");
        }

        private void mySlider_ValueChanged(object sender, EventArgs e) {
            RoboNova.MySlider slider = sender as RoboNova.MySlider;
            // Passes the slider's designer-assigned ID, which does not follow the control
            // numbering (mySlider2 has ID 3), together with its value.
            parent.MoveJoint(slider.ID, slider.Value);
        }

        /// <summary>
        /// Trims accumulate on the channel: changes of +3 and then -1 leave +2.
        /// </summary>
        private void mySlider_TrimChanged(object sender, RoboNova.TrimChangedEventArgs e) {
            // The slider's ID is a part index; its channel's trim takes the difference, so the
            // joint stays where it is and later MOVE lines carry the typed value.
            parent.MotionEdit.Trim[parent.Mesh.data.parts[e.ID].CH] += e.TrimValue;
        }

        private void button1_Click(object sender, EventArgs e) {
            // These three buttons set Mesh.Root to 0, 1 or -1 respectively.
            parent.Mesh.Root = 0;
        }

        private void button2_Click(object sender, EventArgs e) {
            parent.Mesh.Root = 1;
        }

        private void button3_Click(object sender, EventArgs e) {
            parent.Mesh.Root = -1;
        }

        /// <summary>
        /// The designer gives the sixteen sliders the IDs 0–15, each used once, so every id in that
        /// range updates exactly one slider; any other id changes nothing.
        /// </summary>
        public void SetValueOfSlider( int id , int value ) {
            if (mySlider1.ID == id) { mySlider1.Value = value; return; }
            if (mySlider2.ID == id) { mySlider2.Value = value; return; }
            if (mySlider3.ID == id) { mySlider3.Value = value; return; }
            if (mySlider4.ID == id) { mySlider4.Value = value; return; }
            if (mySlider5.ID == id) { mySlider5.Value = value; return; }
            if (mySlider6.ID == id) { mySlider6.Value = value; return; }
            if (mySlider7.ID == id) { mySlider7.Value = value; return; }
            if (mySlider8.ID == id) { mySlider8.Value = value; return; }
            if (mySlider9.ID == id) { mySlider9.Value = value; return; }
            if (mySlider10.ID == id) { mySlider10.Value = value; return; }
            if (mySlider11.ID == id) { mySlider11.Value = value; return; }
            if (mySlider12.ID == id) { mySlider12.Value = value; return; }
            if (mySlider13.ID == id) { mySlider13.Value = value; return; }
            if (mySlider14.ID == id) { mySlider14.Value = value; return; }
            if (mySlider15.ID == id) { mySlider15.Value = value; return; }
            if (mySlider16.ID == id) { mySlider16.Value = value; return; }
        }
	}
}
