using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.Samples.DirectX.UtilityToolkit;

namespace MyCamera
{
	/// <summary>
	/// Orbit camera whose view each frame is the arcball rotation applied ahead of defaultView.
	/// </summary>
	public class myCamera : Camera
	{
		//----------------------------------------------------------------------
		// member variables

		protected float radius;
		protected float oldradius;
		protected float defaultRadius;
		protected float minRadius;
		protected float maxRadius;

		protected Matrix defaultWorld;
		protected Matrix world;
		protected Matrix defaultView;

		protected myArcBall arcball;
		protected ManageMesh.myMesh mesh;

		protected Vector3 tempUpDirection;

		protected Vector3 eyeVector;
		protected Vector3 trueLookAt;
		protected Vector3 saveEye;

		protected Point oldCursol;

		//----------------------------------------------------------------------
		// evet
		public event EventHandler AngleChanged;

		//----------------------------------------------------------------------
		// mathods

		public void SetWindow(int w, int h)
		{
			arcball.SetWindow(w, h, 0.9f);
		}

		//----------------------------------------------------------------------
		// accessor methods
		public Matrix WorldMatrix
		{
			get { return world; }
		}

		public Vector3 EyePosition
		{
			get
			{
				// The transpose of a pure rotation matrix is its inverse. TransformNormal ignores
				// translation, so only the direction of eye is rotated and its length is kept.
				Vector3 temp = eye;
				Matrix rotation = arcball.RotationMatrix;
				rotation = Matrix.TransposeMatrix(rotation);
				temp.TransformNormal(rotation);
				return temp;
			}
		}

		//----------------------------------------------------------------------
		// construct
		public myCamera()
		{
			defaultWorld = world = Matrix.Identity;
			arcball = new myArcBall();
		}

		public override void SetProjectionParameters(float fov, float aspect, float near, float far)
		{
			base.SetProjectionParameters(fov,aspect,near,far);
			if(mesh != null)
			{
				// Keeps the orbit at least the mesh radius plus 20 inside the near and far planes.
				// For example, near 1, far 1000 and radius 50 give 71..929. Nothing is updated if
				// no mesh is set yet.
				minRadius = near + mesh.Radius + 20;
				maxRadius = far - mesh.Radius - 20;
			}
		}
		
		public override void SetViewParameters(Vector3 eyePt, Vector3 lookAtPt)
		{
			base.SetViewParameters(eyePt, lookAtPt);
			saveEye = eyePt;
			defaultRadius = eyePt.Length();
			Reset();
		}

		public override void Reset()
		{
			// eyeVector is the unit direction from the eye toward the origin.
			eye = defaultEye = saveEye;

			// calculate the vectors from eye to lookAt and
			// the vector of UpDirection corrected correctly
			eyeVector = -defaultEye;
			eyeVector.Normalize();

			defaultView = viewMatrix = Matrix.LookAtLH( eye, lookAt,
				Camera.UpDirection );

			radius = oldradius = defaultRadius;
			arcball.Reset();
		}

		public void ChangeViewParameters(Vector3 eyePt)
		{
			// Sets the arcball rotation to the angle between the old and new eye directions, taken
			// as acos of their dot product, about their cross product.
			radius = eyePt.Length();

			Vector3 v1 = eye ,v2 = eyePt ;
			v1.Normalize();
			v2.Normalize();

			// Rounding can take the dot product of two unit vectors just past 1 or -1.
			float dot = Math.Max(-1.0f, Math.Min(1.0f, Vector3.Dot(v1,v2)));
			Vector3 cross = Vector3.Cross(v2,v1);

			arcball.CurrentQuaternion = Quaternion.RotationAxis(cross, (float)Math.Acos(dot));

			// oldradius holds the previous distance, so scaling by radius/oldradius moves the eye
			// to the new distance. For example, 150/100 scales the eye by 1.5.
			eye.Scale( radius / oldradius );
			defaultView = viewMatrix = Matrix.LookAtLH( eye, lookAt,
				Camera.UpDirection );

			oldradius = radius;
		}

		int drawX, drawY, drawWidth, drawHeight;
		float invdrawWidth, invdrawHeight;
		public void informDrawrect(int x, int y, int width, int height)
		{
			drawX = x;
			drawY = y;
			drawWidth = width;
			drawHeight = height;
			// Float division does not throw, so a zero width or height stores infinity.
			invdrawWidth = 1.0f / width;
			invdrawHeight = 1.0f / height;
		}

		/// <summary>
		/// This is the equileant of virtual bool HandleMessage( ...  ), which gets called when a windows message is sent.  You will need to add the
		/// message, and then send it to the robo.camera, 
		/// </summary>
		/// <param name="hWnd">Window message is going to</param>
		/// <param name="msg">Message</param>
		/// <param name="wParam">Message arguments</param>
		/// <param name="lParam">More message arguments</param>
		public override bool HandleMessages( IntPtr hWnd, NativeMethods.WindowMessage msg, IntPtr wParam, IntPtr lParam )
		{
			// Let Camera handle normal camera commands
			base.HandleMessages( hWnd, msg, wParam, lParam );

			// Let arcball handle mouse messages
			arcball.HandleMessages( hWnd, msg, wParam, lParam );
			// lParam carries x in its low word and y in its high word.
			Point pt = new Point(
				NativeMethods.LoWord( (uint)lParam.ToInt32() ),
				NativeMethods.HiWord( (uint)lParam.ToInt32() ) );

			oldCursol = pt;

			// Returns false, so the message is not treated as consumed.
			return false;
		}

		public override void FrameMove(float elapsedTime)
		{

			if(keys[(int)CameraKeys.Reset])
			{
				Reset();
			}

			// The mouse delta is updated only while a button is held.
			if (currentButtonMask != 0)
			{
				UpdateMouseDelta(elapsedTime);
			}

			UpdateVelocity(elapsedTime);
			Vector3 velo = velocity;
			velo.Scale(elapsedTime);

			// With row-vector matrices the arcball rotation is applied before the stored view, so
			// the model turns in world space.
			viewMatrix = arcball.RotationMatrix * defaultView;
		}
	}
}
