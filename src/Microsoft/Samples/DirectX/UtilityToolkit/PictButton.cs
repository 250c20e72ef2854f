/*
 * A two-layer picture button: the ButtonLayer element and the FillLayer element are drawn in the
 * same rectangle, each with its own source rectangle, textureRect1 and textureRect2, and both
 * shift and blend with the control state. The space key and the left mouse button drive a shared
 * isPressed flag. A press only shows the pressed look, and the matching release raises Click
 * through RaiseClickEvent. Focus, mouse capture and the parent dialog's keyboard mode decide what
 * happens around a mouse click.
 */
using System;
using System.Drawing;
using Microsoft.Samples.DirectX.UtilityToolkit;
using System.Runtime.CompilerServices;

namespace Microsoft.Samples.DirectX.UtilityToolkit
{
    public class PictButton : Control
    {
        //Configuring method
        public const int ButtonLayer = 0;
        public const int FillLayer = 1;
        public const int EditedButton = 2;

        public const int NewFile = 0;
        public const int OpenFile = 4;
        public const int SaveFile = 8;
        public const int SaveAs = 12;
        public const int IE = 16;
        public const int Help = 20;
        public const int Start = 24;
        public const int Stop = 28;
        public const int WaitTime = 32;
        public const int On = 36;
        public const int Off = 40;
        public const int Speed = 44;
        public const int Insert = 48;
        public const int JointState = 52;
        public const int Slider = 56;
        public const int Up = 64;
        public const int Down = 60;
        //----------------

        protected bool isPressed;
        protected int textureIndex;

        Rectangle textureRect1, textureRect2;

        protected int[] TextureArray;

        //---------------------------------------------------------------
        // Event

        private EventHandler _click;

        /// <summary>
        /// The add and remove accessors are synchronized, so they lock on this instance and handler
        /// changes from different threads do not interleave.
        /// </summary>
        public event EventHandler Click
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _click += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _click -= value; }
        }

        /// <summary>
        /// Events flagged as not user-triggered are dropped unless the parent dialog uses non-user
        /// events; every call in this class passes true, so this check never drops these clicks.
        /// </summary>
        protected void RaiseClickEvent(PictButton sender, bool wasTriggeredByUser)
        {
            if (!this.Parent.IsUsingNonUserEvents && !wasTriggeredByUser)
                return;

            // Trigger the event for external classes
            if (_click != null)
                _click(sender, EventArgs.Empty);
        }

        //---------------------------------------------------------------
        //プロパティ

        public override bool CanHaveFocus
        {
            get
            {   // A PictButton can have focus only if it is visible and enabled
                return IsVisible && IsEnabled;
            }
        }

        //---------------------------------------------------------------
        //メソッド
        public override void OnHotKey()
        {
            // A hot key clicks at once, with no pressed state shown.
            this.RaiseClickEvent(this, true);
        }

        public override bool HandleKeyboard(NativeMethods.WindowMessage msg, IntPtr wParam, IntPtr lParam)
        {
            // If this PictButton is disabled or invisible, it should not accept ANY input
            if (!IsEnabled || !IsVisible)
                return false;

            switch (msg)
            {
                case NativeMethods.WindowMessage.KeyDown:
                    // Key down on the space key shows the pressed state, and the matching key up
                    // raises the click. Returning true marks the key as handled.
                    if (wParam.ToInt32() == (int)System.Windows.Forms.Keys.Space)
                    {
                        this.isPressed = true;

                        return true;
                    }
                    break;

                case NativeMethods.WindowMessage.KeyUp:
                    if (wParam.ToInt32() == (int)System.Windows.Forms.Keys.Space)
                    {
                        this.isPressed = false;

                        this.RaiseClickEvent(this, true);

                        return true;
                    }
                    break;
            }

            return false;
        }

        public override bool HandleMouse(NativeMethods.WindowMessage msg, Point pt, IntPtr wParam, IntPtr lParam)
        {
            // Ignore if disabled or invisible
            if (!IsEnabled || !IsVisible)
                return false;

            switch (msg)
            {
                // Double clicks count as presses too, so a fast second click is not lost.
                case NativeMethods.WindowMessage.LeftButtonDown:
                case NativeMethods.WindowMessage.LeftButtonDoubleClick:
                    if (this.ContainsPoint(pt))
                    {
                        // Pressed while inside the control
                        isPressed = true;

						// Captures the mouse so the LeftButtonUp still arrives if the pointer
						// leaves the window before release.
						this.Parent.SampleFramework.Window.Capture = true;

                        if (!HasFocus)
                            Dialog.RequestFocus(this);

                        return true;
                    }

                    break;

                case NativeMethods.WindowMessage.LeftButtonUp:
                    // The release counts as a click only if it is inside the control; pressing
                    // inside and dragging out cancels the click.
                    if (isPressed)
                    {
                        isPressed = false;

						this.Parent.SampleFramework.Window.Capture = false;

                        // Focus is given up after a mouse click unless the dialog is in keyboard
                        // mode, where it stays for use with the space key.
                        if (!parentDialog.IsUsingKeyboardInput)
                            Dialog.ClearFocus();

                        // Button click
                        if (this.ContainsPoint(pt))
							this.RaiseClickEvent(this, true);
                    }

                    break;
            }

            // The mouse-up path falls through to here, so even a click returns false.
            return false;
        }

        public override void Render(Microsoft.DirectX.Direct3D.Device device, float elapsedTime)
        {
            int nOffsetX = 0;
            int nOffsetY = 0;

            ControlState state = ControlState.Normal;

            // State priority is Hidden, Disabled, Pressed, MouseOver, Focus, then Normal; only
            // Pressed and MouseOver move the sprite.
            if (!IsVisible)
                state = ControlState.Hidden;
            else if (!IsEnabled)
                state = ControlState.Disabled;
            else if (isPressed == true)
            {
                state = ControlState.Pressed;

                // Pressed draws one pixel right and two down, mouse-over one left and two up; e.g.
                // a box at (10, 10) is drawn at (11, 12) when pressed.
                nOffsetX = 1;
                nOffsetY = 2;
            }
            else if (isMouseOver == true)
            {
                state = ControlState.MouseOver;

                nOffsetX = -1;
                nOffsetY = -2;
            }
            else if (HasFocus)
                state = ControlState.Focus;

            // Both layers set texture slot FillLayer and differ only in source rectangle;
            // textureRect2 is drawn over textureRect1 in the same shifted rectangle.
            Element e = (Element)elementList[ButtonLayer];

            // Override defaults
            e.SetTexture(FillLayer, textureRect1);
            // Only the pressed state passes a nonzero blend rate, and both layers use the same
            // rate.
            float fBlendRate = (state == ControlState.Pressed) ? 0.4f : 0.0f;

            Rectangle tst = this.boundingBox;

            tst.Offset(nOffsetX, nOffsetY);
			
			// Blend current color
			e.TextureColor.Blend(state, elapsedTime, fBlendRate);
			parentDialog.DrawSprite(e, tst);

            // FillLayer
            e = (Element)elementList[FillLayer];
            
			// Override defaults
			e.SetTexture(FillLayer, this.textureRect2);

			// Blend current color
			e.TextureColor.Blend(state, elapsedTime, fBlendRate);
			parentDialog.DrawSprite(e, tst);
        }
    }
}
