/*
 * Ties a slider and a number edit box, laid over a background image, into one control for a joint
 * angle, and keeps the slider value and the box text in step. setLocationAndSize places all three
 * from one rectangle, and setValueRange sets the range and centres the slider. Moving the slider
 * rewrites the text and raises ValueChanged. Typed input is checked and, when accepted, raises
 * TrimChanged before the slider moves. back, slide and angle must already be assigned before any
 * of these members runs.
 */
using System;
using System.Drawing;
using Microsoft.Samples.DirectX.UtilityToolkit;
using System.Runtime.CompilerServices;

namespace Microsoft.Samples.DirectX.UtilityToolkit
{
	class JointInfo
	{
		private string tname;
		private EditBox angle;
		private Image back;
		private int x;
		private int y;
		private int width;
		private int height;
		private Slider slide;
		private int sliderX;
		private int sliderY;
		private int sliderW;
		private int sliderH;
		private int textX;
		private int textY;
		private int fontSize;
		private Rectangle rect;
		private Dialog parent;

		public int ID;

		public int Value
		{
			get
			{
				return slide.Value;
			}
			set
			{
				slide.Value = value;
				angle.Text = value.ToString();
			}
		}
		public event EventHandler ValueChanged;
		public event EventHandler TrimChanged;

		//---------------------------------------------------------------
		//Methods

		public void setLocationAndSize(int x, int y, int w, int h)
		{
			this.x = x;
			this.y = y;
			this.height = h;
			this.width = w;
			
			back.SetLocation(x, y);
			back.SetSize(width, height);
			sliderX = x + w/15;
			sliderY = y + h / 2;
			sliderW = (w*11)/18;
			sliderH = h / 3;
			slide.SetLocation(sliderX, sliderY);
			slide.SetSize(sliderW, sliderH);
			// Worked layout for w = 180, h = 30: the slider sits at (x+12, y+15) and is 110×10;
			// fontSize is 17, so the box sits at x+147-8 = x+139, y+9, and is 25×17.
			textX = x + (w * 29) / 36 + 2;
			textY = y + h / 3 - 1;
			fontSize = h / 2 + 2;
			textX -= (fontSize / 2);
			angle.SetLocation(textX, textY);
			angle.SetSize(fontSize * 3 / 2, fontSize);
		}

		/// <summary>
		/// Takes max first; setValueRange(190, 10) gives the range 10..190 and starts the slider at
		/// 100.
		/// </summary>
		public void setValueRange(int max, int min)
		{
			slide.SetRange(min, max);
			slide.Value = (min + max) / 2;
			angle.Text = slide.Value.ToString();
		}

		
		//-----------------------------------------------------------------------
		/// イベント追加
		private void slide_ValueChanged(object sender, EventArgs e)
		{
			angle.Text = slide.Value.ToString();
			// Trigger the event for external classes
			if (ValueChanged != null)
				ValueChanged(this, EventArgs.Empty);
            
		}

		private void angle_Enter(object sender, EventArgs e)
		{
			try
			{
				int angles = Convert.ToInt32(angle.Text);
				if (angles >= 10 && angles <= 190)
				{
					if (TrimChanged != null)
						TrimChanged(new int[2] { angles - slide.Value, ID }, EventArgs.Empty);
					slide.Value = angles;
				}
				else
				{
					angle.Text = slide.Value.ToString();
				}
			}
			catch
			{
				angle.Text = slide.Value.ToString();
			}
		}
	}
}
