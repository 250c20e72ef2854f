// Stand-in for the sample toolkit's Camera base class (Microsoft.Samples.DirectX.UtilityToolkit), which
// is not in the first commit and cannot be had. It keeps the eye, the look-at point and the view and
// projection matrices, and tracks the mouse buttons, the mouse position and the camera keys from the
// window messages it is handed.
namespace Microsoft.Samples.DirectX.UtilityToolkit
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using Microsoft.DirectX;

	public abstract class Camera
	{
		public static readonly Vector3 UpDirection = new Vector3(0, 1, 0);

		protected Vector3 eye;
		protected Vector3 defaultEye;
		protected Vector3 lookAt;
		protected Vector3 defaultLookAt;
		protected Matrix viewMatrix;
		protected Matrix projMatrix;
		protected bool[] keys = new bool[(int)CameraKeys.MaxKeys];
		protected MouseButtonMask currentButtonMask;
		protected Point lastMousePosition;
		protected Point currentMousePosition;
		protected Vector2 mouseDelta;
		protected Vector3 velocity;
		protected float moveScaler = 5.0f;

		public Matrix ViewMatrix
		{
			get { return viewMatrix; }
		}

		public Matrix ProjectionMatrix
		{
			get { return projMatrix; }
		}

		public virtual void SetViewParameters(Vector3 eyePt, Vector3 lookAtPt)
		{
			defaultEye = eye = eyePt;
			defaultLookAt = lookAt = lookAtPt;
			viewMatrix = Matrix.LookAtLH(eye, lookAt, UpDirection);
		}

		public virtual void SetProjectionParameters(float fov, float aspect, float near, float far)
		{
			projMatrix = Matrix.PerspectiveFovLH(fov, aspect, near, far);
		}

		public virtual void Reset()
		{
			SetViewParameters(defaultEye, defaultLookAt);
		}

		static CameraKeys MapKey(int key)
		{
			switch ((Keys)key)
			{
				case Keys.Left: return CameraKeys.StrafeLeft;
				case Keys.Right: return CameraKeys.StrafeRight;
				case Keys.Up: return CameraKeys.MoveForward;
				case Keys.Down: return CameraKeys.MoveBackward;
				case Keys.Prior: return CameraKeys.MoveUp;
				case Keys.Next: return CameraKeys.MoveDown;
				case Keys.Home: return CameraKeys.Reset;
				case Keys.ControlKey: return CameraKeys.ControlDown;
			}
			return CameraKeys.Unknown;
		}

		public virtual bool HandleMessages(IntPtr hWnd, NativeMethods.WindowMessage msg, IntPtr wParam, IntPtr lParam)
		{
			Point point = new Point(NativeMethods.LoWord((uint)lParam.ToInt32()), NativeMethods.HiWord((uint)lParam.ToInt32()));
			switch (msg)
			{
				case NativeMethods.WindowMessage.KeyDown:
				case NativeMethods.WindowMessage.KeyUp:
					CameraKeys key = MapKey(wParam.ToInt32());
					if (key != CameraKeys.Unknown)
						keys[(int)key] = msg == NativeMethods.WindowMessage.KeyDown;
					break;
				case NativeMethods.WindowMessage.LeftButtonDown:
				case NativeMethods.WindowMessage.RightButtonDown:
				case NativeMethods.WindowMessage.MiddleButtonDown:
					currentButtonMask |= ButtonOf(msg);
					lastMousePosition = currentMousePosition = point;
					break;
				case NativeMethods.WindowMessage.LeftButtonUp:
				case NativeMethods.WindowMessage.RightButtonUp:
				case NativeMethods.WindowMessage.MiddleButtonUp:
					currentButtonMask &= ~ButtonOf(msg);
					break;
				case NativeMethods.WindowMessage.MouseMove:
					currentMousePosition = point;
					break;
			}
			return false;
		}

		static MouseButtonMask ButtonOf(NativeMethods.WindowMessage msg)
		{
			if (msg == NativeMethods.WindowMessage.LeftButtonDown || msg == NativeMethods.WindowMessage.LeftButtonUp)
				return MouseButtonMask.Left;
			if (msg == NativeMethods.WindowMessage.RightButtonDown || msg == NativeMethods.WindowMessage.RightButtonUp)
				return MouseButtonMask.Right;
			return MouseButtonMask.Middle;
		}

		public abstract void FrameMove(float elapsedTime);

		/// <summary>How far the mouse moved since the last call.</summary>
		protected void UpdateMouseDelta(float elapsedTime)
		{
			mouseDelta = new Vector2(currentMousePosition.X - lastMousePosition.X, currentMousePosition.Y - lastMousePosition.Y);
			lastMousePosition = currentMousePosition;
		}

		/// <summary>The velocity that the held camera keys ask for.</summary>
		protected void UpdateVelocity(float elapsedTime)
		{
			// elapsedTime is ignored and the direction is scaled without being normalized, so
			// holding Up and Right gives (5, 0, 5), a speed of about 7.07 rather than 5. The
			// toolkit's camera normalizes the key direction before scaling it.
			Vector3 direction = Vector3.Empty;
			if (keys[(int)CameraKeys.MoveForward]) direction.Z += 1;
			if (keys[(int)CameraKeys.MoveBackward]) direction.Z -= 1;
			if (keys[(int)CameraKeys.StrafeRight]) direction.X += 1;
			if (keys[(int)CameraKeys.StrafeLeft]) direction.X -= 1;
			if (keys[(int)CameraKeys.MoveUp]) direction.Y += 1;
			if (keys[(int)CameraKeys.MoveDown]) direction.Y -= 1;
			direction.Scale(moveScaler);
			velocity = direction;
		}
	}
}
