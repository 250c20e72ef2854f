/*
 * Arcball rotation: screen points are mapped onto a unit sphere, and a drag is turned into a
 * quaternion. OnBegin saves the current rotation and the start point. Each OnMove rebuilds nowQuat
 * from that saved rotation and the arc from the start point to the current one, and OnEnd stops
 * the drag. RotationMatrix converts nowQuat to a matrix on every read.
 */
using System;
using System.Drawing;
using Microsoft.DirectX;

namespace MyCamera
{
	public partial class myArcBall
	{
		//----------------------------------------------------------------------
		// member variables

		protected Matrix rotation;
		protected Matrix translation;
		protected Matrix translationDelta;

		protected Vector2 center;
		protected float radius;
		protected float radiusTranslation;

		protected Quaternion downQuat;
		protected Quaternion nowQuat;
		protected bool isDragging;

		protected Point lastMousePosition;
		protected Vector3 downPt;
		protected Vector3 currentPt;

		protected int width = 800;
		protected int height = 600;

		//----------------------------------------------------------------------
		// accessor methods
		public Matrix RotationMatrix
		{
			get { return rotation = Matrix.RotationQuaternion(nowQuat); }
		}

		public Matrix TranslationMatrix
		{
			get { return translation; }
		}

		public Matrix TranslationDeltaMatrix
		{
			get { return translationDelta; }
		}

		public bool IsBeingDragged
		{
			get { return isDragging; }
		}

		public Quaternion CurrentQuaternion
		{
			get { return nowQuat; }
			set { nowQuat = value; }
		}

		//----------------------------------------------------------------------
		// construct
		public myArcBall()
		{
			Reset();
			downPt = Vector3.Empty;
			currentPt = Vector3.Empty;
			SetWindow(156, 200);
		}

		//----------------------------------------------------------------------
		// mathods
		public void Reset()
		{
			downQuat = Quaternion.Identity;
			nowQuat = Quaternion.Identity;
			rotation = Matrix.Identity;
			translation = Matrix.Identity;
			translationDelta = Matrix.Identity;
			isDragging = false;
			radius = 1.0f;
			radiusTranslation = 1.0f;
		}

		// converts a screen point to a point on the unit sphere
		public Vector3 ScreenToVector(float screenPointX, float screenPointY)
		{
			// Screen x is negated, and both axes are divided by radius times center. With center
			// (100, 100) and radius 1, (150, 100) maps to (-0.5, 0, 0.866), while (250, 100) lies
			// outside the ball and is pulled to the rim at (-1, 0, 0).
			float x = -(screenPointX - center.X) / (radius * center.X);
			float y = (screenPointY - center.Y) / (radius * center.Y);
			float z = 0.0f;
			float mag = (x * x) + (y * y);

			if (mag > 1.0f)
			{
				float scale = 1.0f / (float)Math.Sqrt(mag);
				x *= scale;
				y *= scale;
			}
			else
			{
				z = (float)Math.Sqrt(1.0f - mag);
			}

			return new Vector3(x, y, z);
		}

		public void SetWindow(int w, int h)
		{
			SetWindow(w, h, 0.9f);
		}

		/// <summary>
		/// For the unit vectors ScreenToVector returns, (cross, dot) is a unit quaternion whose
		/// rotation is twice the angle between the points.
		/// </summary>
		public static Quaternion QuaternionFromBallPoints(Vector3 from, Vector3 to)
		{
			float dot = Vector3.Dot(from, to);
			Vector3 cross = Vector3.Cross(from, to);
			return new Quaternion(cross.X, cross.Y, cross.Z, dot);
		}

		public void OnBegin(int x, int y)
		{
			isDragging = true;
			downQuat = nowQuat;
			downPt = ScreenToVector(x, y);
		}

		public void OnMove(int x, int y)
		{
			if (isDragging)
			{
				currentPt = ScreenToVector(x, y);
				// Built from the drag start each time rather than step by step, so errors do not
				// pile up over many moves.
				nowQuat = downQuat * QuaternionFromBallPoints(downPt, currentPt);
			}
		}

		public void OnEnd()
		{
			isDragging = false;
		}
	}
}
