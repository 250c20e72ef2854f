// Stand-in for Managed DirectX's math types (Microsoft.DirectX: Vector2, Vector3, Matrix, Quaternion,
// GraphicsStream), which no registry serves. They do the real work with Direct3D's conventions:
// row vectors, left-handed.
namespace Microsoft.DirectX
{
	using System;

	public struct Vector2
	{
		public float X;
		public float Y;

		public Vector2(float x, float y)
		{
			X = x;
			Y = y;
		}
	}

	public struct Vector3
	{
		public float X;
		public float Y;
		public float Z;

		public static readonly Vector3 Empty = new Vector3(0, 0, 0);

		public Vector3(float x, float y, float z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
		}

		public static Vector3 operator -(Vector3 a)
		{
			return new Vector3(-a.X, -a.Y, -a.Z);
		}

		public static bool operator ==(Vector3 a, Vector3 b)
		{
			return a.X == b.X && a.Y == b.Y && a.Z == b.Z;
		}

		public static bool operator !=(Vector3 a, Vector3 b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return obj is Vector3 && this == (Vector3)obj;
		}

		public override int GetHashCode()
		{
			return X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode();
		}

		public float Length()
		{
			return (float)Math.Sqrt(X * X + Y * Y + Z * Z);
		}

		public void Normalize()
		{
			float length = Length();
			if (length > 0)
				Scale(1.0f / length);
		}

		public void Scale(float scale)
		{
			X *= scale;
			Y *= scale;
			Z *= scale;
		}

		/// <summary>Turns the vector by the 3x3 part of the matrix (no translation).</summary>
		public void TransformNormal(Matrix m)
		{
			float x = X * m.M11 + Y * m.M21 + Z * m.M31;
			float y = X * m.M12 + Y * m.M22 + Z * m.M32;
			float z = X * m.M13 + Y * m.M23 + Z * m.M33;
			X = x;
			Y = y;
			Z = z;
		}

		public static float Dot(Vector3 a, Vector3 b)
		{
			return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
		}

		public static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
		}
	}

	public struct Quaternion
	{
		public float X;
		public float Y;
		public float Z;
		public float W;

		public static readonly Quaternion Identity = new Quaternion(0, 0, 0, 1);

		public Quaternion(float x, float y, float z, float w)
		{
			X = x;
			Y = y;
			Z = z;
			W = w;
		}

		/// <summary>Direct3D's order: a * b turns by a, then by b.</summary>
		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				b.W * a.X + b.X * a.W + b.Y * a.Z - b.Z * a.Y,
				b.W * a.Y - b.X * a.Z + b.Y * a.W + b.Z * a.X,
				b.W * a.Z + b.X * a.Y - b.Y * a.X + b.Z * a.W,
				b.W * a.W - b.X * a.X - b.Y * a.Y - b.Z * a.Z);
		}

		public static Quaternion RotationAxis(Vector3 axis, float angle)
		{
			axis.Normalize();
			float s = (float)Math.Sin(angle / 2);
			return new Quaternion(axis.X * s, axis.Y * s, axis.Z * s, (float)Math.Cos(angle / 2));
		}
	}

	public struct Matrix
	{
		public float M11, M12, M13, M14;
		public float M21, M22, M23, M24;
		public float M31, M32, M33, M34;
		public float M41, M42, M43, M44;

		public static Matrix Identity
		{
			get
			{
				Matrix m = new Matrix();
				m.M11 = m.M22 = m.M33 = m.M44 = 1;
				return m;
			}
		}

		float this[int row, int column]
		{
			get
			{
				switch (row * 4 + column)
				{
					case 0: return M11; case 1: return M12; case 2: return M13; case 3: return M14;
					case 4: return M21; case 5: return M22; case 6: return M23; case 7: return M24;
					case 8: return M31; case 9: return M32; case 10: return M33; case 11: return M34;
					case 12: return M41; case 13: return M42; case 14: return M43; default: return M44;
				}
			}
			set
			{
				switch (row * 4 + column)
				{
					case 0: M11 = value; break; case 1: M12 = value; break; case 2: M13 = value; break; case 3: M14 = value; break;
					case 4: M21 = value; break; case 5: M22 = value; break; case 6: M23 = value; break; case 7: M24 = value; break;
					case 8: M31 = value; break; case 9: M32 = value; break; case 10: M33 = value; break; case 11: M34 = value; break;
					case 12: M41 = value; break; case 13: M42 = value; break; case 14: M43 = value; break; default: M44 = value; break;
				}
			}
		}

		public static Matrix operator *(Matrix a, Matrix b)
		{
			Matrix m = new Matrix();
			for (int r = 0; r < 4; r++)
				for (int c = 0; c < 4; c++)
					m[r, c] = a[r, 0] * b[0, c] + a[r, 1] * b[1, c] + a[r, 2] * b[2, c] + a[r, 3] * b[3, c];
			return m;
		}

		public static Matrix Translation(Vector3 offset)
		{
			Matrix m = Identity;
			m.M41 = offset.X;
			m.M42 = offset.Y;
			m.M43 = offset.Z;
			return m;
		}

		public static Matrix RotationAxis(Vector3 axis, float angle)
		{
			return RotationQuaternion(Quaternion.RotationAxis(axis, angle));
		}

		public static Matrix RotationQuaternion(Quaternion q)
		{
			Matrix m = Identity;
			m.M11 = 1 - 2 * (q.Y * q.Y + q.Z * q.Z);
			m.M12 = 2 * (q.X * q.Y + q.Z * q.W);
			m.M13 = 2 * (q.X * q.Z - q.Y * q.W);
			m.M21 = 2 * (q.X * q.Y - q.Z * q.W);
			m.M22 = 1 - 2 * (q.X * q.X + q.Z * q.Z);
			m.M23 = 2 * (q.Y * q.Z + q.X * q.W);
			m.M31 = 2 * (q.X * q.Z + q.Y * q.W);
			m.M32 = 2 * (q.Y * q.Z - q.X * q.W);
			m.M33 = 1 - 2 * (q.X * q.X + q.Y * q.Y);
			return m;
		}

		public static Matrix LookAtLH(Vector3 eye, Vector3 at, Vector3 up)
		{
			Vector3 zaxis = at - eye;
			zaxis.Normalize();
			Vector3 xaxis = Vector3.Cross(up, zaxis);
			xaxis.Normalize();
			Vector3 yaxis = Vector3.Cross(zaxis, xaxis);
			Matrix m = Identity;
			m.M11 = xaxis.X; m.M12 = yaxis.X; m.M13 = zaxis.X;
			m.M21 = xaxis.Y; m.M22 = yaxis.Y; m.M23 = zaxis.Y;
			m.M31 = xaxis.Z; m.M32 = yaxis.Z; m.M33 = zaxis.Z;
			m.M41 = -Vector3.Dot(xaxis, eye);
			m.M42 = -Vector3.Dot(yaxis, eye);
			m.M43 = -Vector3.Dot(zaxis, eye);
			return m;
		}

		public static Matrix PerspectiveFovLH(float fieldOfViewY, float aspectRatio, float znearPlane, float zfarPlane)
		{
			float yScale = 1.0f / (float)Math.Tan(fieldOfViewY / 2);
			Matrix m = new Matrix();
			m.M11 = yScale / aspectRatio;
			m.M22 = yScale;
			m.M33 = zfarPlane / (zfarPlane - znearPlane);
			m.M34 = 1;
			m.M43 = -znearPlane * zfarPlane / (zfarPlane - znearPlane);
			return m;
		}

		public static Matrix TransposeMatrix(Matrix source)
		{
			Matrix m = new Matrix();
			for (int r = 0; r < 4; r++)
				for (int c = 0; c < 4; c++)
					m[r, c] = source[c, r];
			return m;
		}

		/// <summary>Gauss-Jordan inverse; a singular matrix throws.</summary>
		public static Matrix Invert(Matrix source)
		{
			Matrix m = Identity;
			for (int c = 0; c < 4; c++)
			{
				int pivot = c;
				for (int r = c + 1; r < 4; r++)
					if (Math.Abs(source[r, c]) > Math.Abs(source[pivot, c]))
						pivot = r;
				if (source[pivot, c] == 0)
					throw new ArithmeticException("matrix is not invertible");
				for (int k = 0; k < 4; k++)
				{
					float t = source[c, k]; source[c, k] = source[pivot, k]; source[pivot, k] = t;
					t = m[c, k]; m[c, k] = m[pivot, k]; m[pivot, k] = t;
				}
				float d = source[c, c];
				for (int k = 0; k < 4; k++)
				{
					source[c, k] /= d;
					m[c, k] /= d;
				}
				for (int r = 0; r < 4; r++)
				{
					float f = source[r, c];
					if (r == c || f == 0)
						continue;
					for (int k = 0; k < 4; k++)
					{
						source[r, k] -= f * source[c, k];
						m[r, k] -= f * m[c, k];
					}
				}
			}
			return m;
		}
	}

	/// <summary>Vertex data handed out by a locked buffer.</summary>
	public class GraphicsStream : System.IO.MemoryStream
	{
		/// <summary>
		/// In this stub the stream is just a MemoryStream over the given byte array. The Managed
		/// DirectX GraphicsStream instead derives from Stream and reads and writes native buffer
		/// memory behind a pointer, so writes here never reach a real vertex buffer.
		/// </summary>
		public GraphicsStream(byte[] data) : base(data)
		{
		}
	}
}
