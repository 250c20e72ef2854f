using System;
using System.Drawing;
using Microsoft.DirectX;
using Microsoft.Samples.DirectX.UtilityToolkit;

namespace MyCamera
{
	public partial class myArcBall
	{
		//----------------------------------------------------------------------
		// mathods

		public void SetWindow(int w, int h, float r)
		{
			width = w;
			height = h;
			radius = r;
			center = new Vector2(w / 2.0f, h / 2.0f);
		}

		/// <summary>
		/// Left button down begins a drag at the point in lParam (x in the low word, y in the high
		/// word), a mouse move turns while dragging, and left button up ends it.
		/// </summary>
		public bool HandleMessages(IntPtr hWnd, NativeMethods.WindowMessage msg, IntPtr wParam, IntPtr lParam)
		{
			int mouseX = NativeMethods.LoWord((uint)lParam.ToInt32());
			int mouseY = NativeMethods.HiWord((uint)lParam.ToInt32());

			switch (msg)
			{
				case NativeMethods.WindowMessage.LeftButtonDown:
				case NativeMethods.WindowMessage.LeftButtonDoubleClick:
					OnBegin(mouseX, mouseY);
					return true;
				case NativeMethods.WindowMessage.MouseMove:
					if (isDragging)
					{
						OnMove(mouseX, mouseY);
						return true;
					}
					break;
				case NativeMethods.WindowMessage.LeftButtonUp:
					OnEnd();
					return true;
			}
			return false;
		}
	}
}
