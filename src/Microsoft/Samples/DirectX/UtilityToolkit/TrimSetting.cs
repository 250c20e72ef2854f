/*
 * A settings screen for 24 channels, laid out as two columns of 12 rows. Each row pairs a combo
 * box that picks the part bound to the channel with a trim edit box and up and down buttons.
 * Control IDs carry the channel number: combo boxes are 0–23, edit boxes 24–47, up buttons 48–71
 * and down buttons 72–95, so each handler finds its channel by subtracting an offset. Trim entries
 * pass through the clamping Value property into values; getTrim_Click loads them from the motion
 * editor, and setTrim_Click writes the chosen parts back to the main application's Bond.
 */
using System;
using Microsoft.Samples.DirectX.UtilityToolkit;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using Device = Microsoft.DirectX.Direct3D.Device;
using RoboNova;

namespace Microsoft.Samples.DirectX.UtilityToolkit
{
	/// <summary>
	/// Summary description for TrimSetting.
	/// </summary>
	public class TrimSetting : SettingsDialog
	{
		RoboNova.RoboNova mainApp;
		string[] names;
		int[] bond;
		EditBox[] angles = new EditBox[24];
		int[] values = new Int32[24];
		Button[] up = new Button[24];
		Button[] down = new Button[24];
		ComboBox[] partsnames = new ComboBox[24];
		int tempValue;

		/// <summary>
		/// Scratch value that clamps every assignment to -20..20; e.g. 25 is stored as 20 and -30
		/// as -20.
		/// </summary>
		int Value
		{
			get
			{
				return tempValue;
			}
			set
			{
				if (value > 20)
				{
					tempValue = 20;
				}
				else if (value < -20)
				{
					tempValue = -20;
				}
				else
					tempValue = value;
			}
		}

		Button setTrim;
		Button getTrim;
		Button EndSetting;
		
		
		public TrimSetting()
		{

		}
		/// <summary>
		/// Construct the Trim Setting dialog
		/// </summary>
		public TrimSetting(Framework sample, RoboNova.RoboNova mainApp)
		{
			// names and bond must be set before CreateControls, which fills the combo boxes and
			// selects their items from them.
			parent = sample;
			this.names = mainApp.names;
			this.bond = mainApp.Bond;
			this.mainApp = mainApp;
			windowWidth = 1024;
			windowHeight = 735;
			CreateControls();
		}

		public void OnCreateDevice(Device d)
		{
		}

		public void Refresh()
		{
		}
	
		public void OnResetDevice()
		{
			Microsoft.DirectX.Direct3D.SurfaceDescription sd = parent.BackBufferSurfaceDescription;
			dialog.SetLocation(0, 0);
			dialog.SetSize( sd.Width, sd.Height );
			dialog.SetBackgroundColors( 
				new ColorValue(98 / 255f, 138 / 255f, 206 / 255f),
				new ColorValue(54 / 255f, 105 / 255f, 192 / 255f),
				new ColorValue(54 / 255f, 105 / 255f, 192 / 255f),
				new ColorValue(10 / 255f, 73 / 255f, 179 / 255f)
				);
            
			Device device = parent.Device;
			// Records solid fill mode in a state block, which is kept in state.
			device.BeginStateBlock();
			device.RenderState.FillMode = FillMode.Solid;
			state = device.EndStateBlock();
		}

		void CreateControls()
		{
			dialog = new Dialog(parent);
			dialog.AddStatic(100, "トリム、パーツの対応の設定", 40, 20, 300, 40);

			//trimの数値は-20～20にする。

			for (int i = 0; i < 12; i++)
			{
				// Rows are 30 pixels apart from y = 70. widthlevel advances along the row, giving
				// x = 20, 55, 155, 185 and 225 for the label, combo box, trim label, edit box and
				// buttons, with the down button 13 pixels below the up button.
				int level = 70 + i * 30;
				int widthlevel = 20;
				dialog.AddStatic(101, "CH" + (i + 1), widthlevel , level, 30, 25);
				partsnames[i] = dialog.AddComboBox(i, widthlevel += 35, level, 90, 25);
				dialog.AddStatic(101, "trim", widthlevel += 100, level, 30, 20);
				angles[i] = dialog.AddEditBox(i + 24, "0", widthlevel += 30, level, 40, 25);
				up[i] = dialog.AddButton(i + 48, "▲", widthlevel += 40, level, 10, 12);
				down[i] = dialog.AddButton(i + 72, "▼", widthlevel, level + 13, 10, 12);
				angles[i].Enter += new EventHandler(Angle_Changed);
				up[i].Click += new EventHandler(Up_Click);
				down[i].Click += new EventHandler(Down_Click);
				setPartsNames(partsnames[i]);
				// -1 in bond means no part. It selects the "nothing" item, which setPartsNames
				// appends after every name, so its index is names.Length.
				if (bond[i] == -1)
				{
					partsnames[i].SetSelected(names.Length);
				}
				else
				{
					partsnames[i].SetSelected(bond[i]);
				}
			}

			for (int i = 12; i < 24; i++)
			{
				int level = 70 + (i - 12) * 30;
				// The right column repeats the layout from x = 400, for channels 13 to 24.
				int widthlevel = 400;
				dialog.AddStatic(101, "CH" + (i + 1), widthlevel, level, 30, 25);
				partsnames[i] = dialog.AddComboBox(i, widthlevel += 35, level, 90, 25);
				dialog.AddStatic(101, "trim", widthlevel += 100, level, 30, 20);
				angles[i] = dialog.AddEditBox(i + 24, "0", widthlevel += 30, level, 40, 25);
				up[i] = dialog.AddButton(i + 48, "▲", widthlevel += 40, level, 10, 12);
				down[i] = dialog.AddButton(i + 72, "▼", widthlevel, level + 13, 10, 12);
				angles[i].Enter += new EventHandler(Angle_Changed);
				up[i].Click += new EventHandler(Up_Click);
				down[i].Click += new EventHandler(Down_Click);
				setPartsNames(partsnames[i]);
				if (bond[i] == -1)
				{
					partsnames[i].SetSelected(names.Length);
				}
				else
				{
					partsnames[i].SetSelected(bond[i]);
				}
			}
			
			setTrim = dialog.AddButton(102, "トリムを設定", 50, 470, 65, 30);
			getTrim = dialog.AddButton(103, "トリムを取得", 130, 470, 65, 30);
			EndSetting = dialog.AddButton(104, "戻る", 210, 470, 60, 30);

			setTrim.Click += new EventHandler(setTrim_Click);
			getTrim.Click += new EventHandler(getTrim_Click);
			EndSetting.Click += new EventHandler(EndSetting_Click);
		}

		private void EndSetting_Click(object sender, EventArgs e)
		{
			parent.ShowTrimSetting(false, null);
		}

		private void setPartsNames(ComboBox cb)
		{
			for (int i = 0; i < names.Length; i++)
			{
				cb.AddItem(names[i], i);
			}
			cb.AddItem("nothing", -1);
			cb.IsEnabled = true;
		}

		private void getTrim_Click(object sender, EventArgs e)
		{
			for (int i = 0; i < 24; i++)
			{
				// The editor keeps 100 for no trim; this screen shows 0 for it.
				values[i] = mainApp.MotionEdit.Trim[i] - 100;
				(dialog.GetControl(i + 24) as EditBox).Text = values[i].ToString();
			}
		}

		private void setTrim_Click(object sender, EventArgs e)
		{
			int[] trims = new Int32[24];

			for (int i = 0; i < 24; i++)
			{
				// GetSelectedData returns the index given in setPartsNames, so a channel set to
				// nothing stores -1, the same marker CreateControls reads back.
				bond[i] = Convert.ToInt32(partsnames[i].GetSelectedData());
				trims[i] = values[i] + 20;
			}
			mainApp.Bond = bond;
		}

		private void Down_Click(object sender, EventArgs e)
		{
			// Down button ID 72+i maps to channel i and to edit box ID - 48; e.g. ID 75 lowers
			// values[3] and rewrites box 27, stopping at -20.
			Value = values[(sender as Button).ID - 72] - 1;
			(dialog.GetControl((sender as Button).ID - 48) as EditBox).Text = Value.ToString();
			values[(sender as Button).ID - 72] = Value;
		}

		private void Up_Click(object sender, EventArgs e)
		{
			// Up button ID 48+i maps to channel i and to edit box ID - 24; e.g. ID 48 raises
			// values[0] and rewrites box 24, stopping at 20.
			Value = values[(sender as Button).ID - 48] + 1;
			(dialog.GetControl((sender as Button).ID - 24) as EditBox).Text = Value.ToString();
			values[(sender as Button).ID - 48] = Value;
		}

		private void Angle_Changed(object sender, EventArgs e)
		{
			try
			{
				// Typed text is clamped and written back, so 35 shows as 20; text that is not a
				// number resets the channel to 0.
				Value = Convert.ToInt32((sender as EditBox).Text);
				(sender as EditBox).Text = Value.ToString();
				values[(sender as EditBox).ID - 24] = Value;
			}
			catch
			{
				(sender as EditBox).Text = "0";
				values[(sender as EditBox).ID - 24] = 0;
			}
		}

		private void Parts_Changed(object sender, EventArgs e)
		{
		}
	}
}
