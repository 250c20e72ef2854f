// Stand-in for the sample toolkit's Direct3D-drawn dialog and controls (Microsoft.Samples.DirectX.
// UtilityToolkit: Dialog, Control, Element, StaticText, Button, EditBox, ComboBox, Slider,
// SettingsDialog), which are not in the first commit and cannot be had. Direct3D draws them, so here
// they keep their state (IDs, rectangles, text, items, selection, value) and draw nothing.
namespace Microsoft.Samples.DirectX.UtilityToolkit
{
	using System;
	using System.Collections;
	using System.Drawing;
	using Microsoft.DirectX.Direct3D;

	public class BlendColor
	{
		public void Blend(ControlState state, float elapsedTime, float rate)
		{
		}
	}

	public class Element
	{
		public uint TextureIndex;
		public Rectangle TextureRect;
		public BlendColor TextureColor = new BlendColor();

		public void SetTexture(uint textureIndex, Rectangle textureRect)
		{
			TextureIndex = textureIndex;
			TextureRect = textureRect;
		}
	}

	public class Control
	{
		public int ID;
		protected ControlType controlType;
		protected Dialog parentDialog;
		protected Rectangle boundingBox;
		protected ArrayList elementList = new ArrayList();
		protected bool isMouseOver;
		bool enabled = true;
		bool visible = true;

		public Control()
		{
		}

		public Control(Dialog parent)
		{
			parentDialog = parent;
		}

		public Dialog Parent
		{
			get { return parentDialog; }
		}

		public virtual bool IsEnabled
		{
			get { return enabled; }
			set { enabled = value; }
		}

		public virtual bool IsVisible
		{
			get { return visible; }
			set { visible = value; }
		}

		public bool HasFocus
		{
			get { return Dialog.focusControl == this; }
		}

		public virtual bool CanHaveFocus
		{
			get { return false; }
		}

		public void SetLocation(int x, int y)
		{
			boundingBox.Location = new Point(x, y);
		}

		public void SetSize(int width, int height)
		{
			boundingBox.Size = new Size(width, height);
		}

		public virtual bool ContainsPoint(Point pt)
		{
			return boundingBox.Contains(pt);
		}

		public virtual void OnHotKey()
		{
		}

		public virtual bool HandleKeyboard(NativeMethods.WindowMessage msg, IntPtr wParam, IntPtr lParam)
		{
			return false;
		}

		public virtual bool HandleMouse(NativeMethods.WindowMessage msg, Point pt, IntPtr wParam, IntPtr lParam)
		{
			return false;
		}

		public virtual void Render(Device device, float elapsedTime)
		{
		}
	}

	public class StaticText : Control
	{
		string text;

		public StaticText(Dialog parent) : base(parent)
		{
			controlType = ControlType.StaticText;
		}

		public void SetText(string text)
		{
			this.text = text;
		}
	}

	public class Button : StaticText
	{
		/// <summary>
		/// Nothing in this stub raises Click, since controls never receive input here, while the
		/// toolkit's Button raises it when the button is pressed.
		/// </summary>
		public event EventHandler Click;

		public Button(Dialog parent) : base(parent)
		{
			controlType = ControlType.Button;
		}
	}

	public class EditBox : Control
	{
		public string Text;
		/// <summary>
		/// Enter is never raised in this stub either, while the toolkit's EditBox raises it when
		/// Return is pressed in the box.
		/// </summary>
		public event EventHandler Enter;

		public EditBox(Dialog parent) : base(parent)
		{
			controlType = ControlType.EditBox;
		}
	}

	public class ComboBox : Control
	{
		ArrayList items = new ArrayList();
		int selected = -1;

		public ComboBox(Dialog parent) : base(parent)
		{
			controlType = ControlType.ComboBox;
		}

		public void AddItem(string text, object data)
		{
			ComboBoxItem item = new ComboBoxItem();
			item.ItemText = text;
			item.ItemData = data;
			items.Add(item);
		}

		public void SetSelected(int index)
		{
			if (index < 0 || index >= items.Count)
				throw new ArgumentOutOfRangeException("index");
			selected = index;
		}

		public object GetSelectedData()
		{
			return selected < 0 ? null : ((ComboBoxItem)items[selected]).ItemData;
		}
	}

	public class Slider : Control
	{
		int min = 0;
		int max = 100;
		int value = 50;

		public Slider(Dialog parent) : base(parent)
		{
			controlType = ControlType.Slider;
		}

		public int Value
		{
			get { return value; }
			set { this.value = Math.Max(min, Math.Min(max, value)); }
		}

		public void SetRange(int min, int max)
		{
			this.min = min;
			this.max = max;
			Value = value;
		}
	}

	public class Dialog
	{
		internal static Control focusControl;
		Framework parent;
		ArrayList controls = new ArrayList();
		Rectangle area;
		ColorValue[] backgroundColors;

		public bool IsUsingNonUserEvents;
		public bool IsUsingKeyboardInput;

		public Dialog(Framework sample)
		{
			parent = sample;
		}

		public Framework SampleFramework
		{
			get { return parent; }
		}

		public static void RequestFocus(Control control)
		{
			if (control.CanHaveFocus)
				focusControl = control;
		}

		public static void ClearFocus()
		{
			focusControl = null;
		}

		public void SetLocation(int x, int y)
		{
			area.Location = new Point(x, y);
		}

		public void SetSize(int width, int height)
		{
			area.Size = new Size(width, height);
		}

		public void SetBackgroundColors(ColorValue topLeft, ColorValue topRight, ColorValue bottomLeft, ColorValue bottomRight)
		{
			backgroundColors = new ColorValue[] { topLeft, topRight, bottomLeft, bottomRight };
		}

		Control Add(Control control, int id, int x, int y, int width, int height)
		{
			control.ID = id;
			control.SetLocation(x, y);
			control.SetSize(width, height);
			controls.Add(control);
			return control;
		}

		public StaticText AddStatic(int id, string text, int x, int y, int width, int height)
		{
			StaticText control = new StaticText(this);
			control.SetText(text);
			return (StaticText)Add(control, id, x, y, width, height);
		}

		public Button AddButton(int id, string text, int x, int y, int width, int height)
		{
			Button control = new Button(this);
			control.SetText(text);
			return (Button)Add(control, id, x, y, width, height);
		}

		public EditBox AddEditBox(int id, string text, int x, int y, int width, int height)
		{
			EditBox control = new EditBox(this);
			control.Text = text;
			return (EditBox)Add(control, id, x, y, width, height);
		}

		public ComboBox AddComboBox(int id, int x, int y, int width, int height)
		{
			return (ComboBox)Add(new ComboBox(this), id, x, y, width, height);
		}

		public Control GetControl(int id)
		{
			foreach (Control control in controls)
				if (control.ID == id)
					return control;
			return null;
		}

		public void DrawSprite(Element element, Rectangle rect)
		{
		}

		public void OnRender(float elapsedTime)
		{
			foreach (Control control in controls)
				control.Render(parent.Device, elapsedTime);
		}
	}

	public class SettingsDialog
	{
		protected Framework parent;
		protected Dialog dialog;
		protected StateBlock state;
		protected int windowWidth;
		protected int windowHeight;

		public void OnRender(float elapsedTime)
		{
			dialog.OnRender(elapsedTime);
		}
	}
}
