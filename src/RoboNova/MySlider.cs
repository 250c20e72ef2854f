/*
 * Provides a control for entering a command value from 10 to 190, either by dragging a self-drawn
 * thumb image or by typing into a text box. The nested Slider keeps the thumb's pixel position and
 * its value in step, clamping each to its limits, and raises its own ValueChanged on every change.
 * The control passes that on to the text box and to its own ValueChanged. The static
 * EnableAllSlider flag is shared by every instance and blocks mouse and typed input while false.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RoboNova
{
	// ユーザーインターフェイス
	// スライダー と　テキストボックスによる　指令値入力
	// スライダーはボリューム値（１９０～１０）
	public class MySlider : System.Windows.Forms.UserControl
	{
	
		private System.Windows.Forms.TextBox valueTextBox;
		public event System.EventHandler ValueChanged;
		public event TrimChangedEventHandler  TrimChanged;
		public static bool EnableAllSlider = true;
		private System.ComponentModel.Container components = null;

		private int id;
		public int ID
		{
			get{ return id; }
			set{ id = value; }
		}
		/// <summary>
		/// True from a mouse-down on the thumb until the next mouse-up; while it is set, mouse
		/// moves drag the thumb.
		/// </summary>
		private bool pickingSlider = false;
		public int Value
		{
			get{ return slider.Value; }
			set
			{
				// Goes through Slider.Value, which clamps the value and raises ValueChanged, so
				// the text box and any listeners update too.
				slider.Value = value;
				Refresh();
			}
		}
		// selfmade  slider
		#region Slider
		private Slider slider;
		private class Slider
		{
			private int x;
			public event System.EventHandler ValueChanged;
			public int X
			{
				get{ 
					return x; 
				}
				set
				{
					x = value;
					// Clamping also snaps the value to its bound. Inside the track the pixel
					// offset maps linearly: with limits 10..120 and 10..190, x = 65 gives 55 * 180
					// / 110 + 10 = 100.
					if(minX > x)
					{
						x = minX;
						sliderValue = minVal;
					}
					else if( maxX < x)
					{
						x = maxX;
						sliderValue = maxVal;
					}
					else
						sliderValue = (int)((x - minX)*valRange/range + minVal);
					if( ValueChanged != null )
						ValueChanged( this, EventArgs.Empty);
				}
			}
			
			private int y;
			public int Y
			{
				get{ return y;}
				set{y=value;}
			}	

			private int width;
			public int Width
			{
				get{ return width; }
				set{ width = value; }
			}
			private int height;
			public int Height
			{
				get{ return height; }
			}
			private Image image;
			public Image Image
			{
				get{ return image;}
				set{ image = value; }
			}

			private int sliderValue;
			public int Value
			{
				get{ return sliderValue; }
				set
				{
					sliderValue = value;
					if( sliderValue < minVal  )
					{
						sliderValue = minVal;
						x = minX;
					}
					else if( sliderValue > maxVal )
					{
						sliderValue = maxVal;
						x = maxX;
					}
					else 
						x = (int)((sliderValue - minVal)*range/valRange + minVal);
					if( ValueChanged != null )
						ValueChanged( this, EventArgs.Empty );
				}
			}
			private int minX;
			private int maxX;
			private int maxVal;
			private int minVal;
			private float range;
			private float valRange;
			public void SetValueLimit( int min, int max )
			{
				minVal = min;
				maxVal = max;
				valRange = maxVal - minVal;
				// Reassigning X reruns its setter, so the value is recomputed against the new
				// limits and ValueChanged fires.
				X = X;	// recalculation
			}
			public void SetLimit( int minX, int maxX ) 
			{
				this.minX = minX; 
				this.maxX = maxX;
				range = maxX - minX;
				X = X;	// recalculation
			}
			public Slider()
			{
				width = 3;
				height = 10;
				SetValueLimit( 10, 190 );
				SetLimit( 10, 120 );
			}
			// Selfmade Control need Event Driven-Desin ( call it! )
			public bool Contains( int mouseX, int mouseY )
			{
				if( mouseX >= x - 1 && mouseX <= x + width + 1 &&
					mouseY >= y && mouseY <= y+height )
					return true;
				else
					return false;
			}
			public void Paint( Graphics g )
			{
				g.DrawImage( image, x, y, width, height );
			}
		}
		#endregion
		public MySlider()
		{
			slider = new Slider();
			slider.Y = 10;
			slider.Image = ResourceSucker.getBMP( "slider.bmp" );
			slider.ValueChanged += new EventHandler(slider_ValueChanged);
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			valueTextBox.KeyDown += new KeyEventHandler(valueTextBox_KeyDown);
			// Set only after InitializeComponent, because the ValueChanged handler writes to
			// valueTextBox, which exists only from then on.
			slider.Value = 100;
		}

		// スライダーのvalue変更時
		private void slider_ValueChanged( object sender, EventArgs e)
		{
			valueTextBox.Text = slider.Value.ToString();
			if( ValueChanged != null )
				ValueChanged( this, e );
		}
		// テキストボックスの変更時
		private void valueTextBox_KeyDown( object sender, KeyEventArgs e )
		{
			if( e.KeyData == Keys.Enter )
			{
				if( !EnableAllSlider )
				{
					valueTextBox.Text = slider.Value.ToString();
					return;
				}
				int res;
				try
				{
					res = Convert.ToInt32(valueTextBox.Text);
					// In-range input first raises TrimChanged with res minus the still unchanged
					// Value, so typing 105 over 100 reports 5. Any other input, including
					// non-numeric text caught below, just restores the current value.
					if( res >= 10 && res <= 190 )
					{
						// Trimの時の処理
						if( TrimChanged != null )
							TrimChanged( this, new TrimChangedEventArgs( ID, res-Value) );
						slider.Value = res;
						Refresh();
					}
					else
						valueTextBox.Text = slider.Value.ToString();
				}
				catch
				{
					valueTextBox.Text = slider.Value.ToString();
				}
			}
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e) 
		{
			if( !EnableAllSlider )
				return;

			if( slider.Contains(e.X, e.Y) )
			{
				pickingSlider = true;
			}
			else if( e.Y < slider.Y+slider.Height+3  && e.Y > slider.Y -3)
			{
				// A click off the thumb but within three pixels of its rows moves the value one
				// step toward the side clicked; other clicks go to the base handler.
				if( slider.X > e.X )
				{
					slider.Value -= 1;
				}
				else if( slider.X < e.X )
				{
					slider.Value += 1;
				}
				Refresh();
			}
			else
				base.OnMouseDown(e);
		}
		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e) 
		{
			if( !EnableAllSlider )
				return;

			if( pickingSlider )
			{
				slider.X = e.X;
				Refresh();
			}
			else if( slider.Contains(e.X, e.Y) == true )
			{
				Cursor = Cursors.Hand;
			}
			else
			{
				Cursor = Cursors.Default;
				
				base.OnMouseMove(e);
			}
		}
		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e) 
		{
			if( !EnableAllSlider )
				return;
			pickingSlider = false;
			base.OnMouseUp(e);
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint( e );
			slider.Paint( e.Graphics );
		}
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			// The thumb sits at four sevenths of the height, and its track runs from x = 10 to 40
			// pixels short of the right edge, so a width of 113 gives a right limit of 73.
			slider.Y = Height*4/7;
			slider.SetLimit(10, Width-40);
		}
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MySlider));
			this.valueTextBox = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// valueTextBox
			// 
			this.valueTextBox.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.valueTextBox.Location = new System.Drawing.Point(85, 10);
			this.valueTextBox.Name = "valueTextBox";
			this.valueTextBox.Size = new System.Drawing.Size(24, 19);
			this.valueTextBox.TabIndex = 0;
			this.valueTextBox.Text = "0";
			// 
			// MySlider
			// 
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.valueTextBox);
			this.Name = "MySlider";
			this.Size  = new System.Drawing.Size(113, 31);
			this.ResumeLayout(false);

		}
	}
	public delegate void TrimChangedEventHandler( object sender, TrimChangedEventArgs e );
	public class TrimChangedEventArgs : EventArgs
	{
		int id;
		int trimValue;
		public int ID
		{
			get{ return id; }
		}
		public int TrimValue
		{
			get{ return trimValue; }
		}
		public TrimChangedEventArgs( int id, int trimValue )
		{
			this.id = id;
			this.trimValue = trimValue;
		}
	}
}
