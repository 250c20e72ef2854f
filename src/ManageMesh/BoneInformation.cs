/*
 * Groups one bone's values in a plain struct: an integer ID, a name, five float angle fields and
 * four Direct3D matrices, with no behaviour of its own.
 */
namespace ManageMesh
{
	using System.Windows.Forms;
	using Microsoft.DirectX;
	using Microsoft.DirectX.Direct3D;
	using Microsoft.Samples.DirectX.UtilityToolkit;

	public struct BoneInformation
	{
		public int boneID;
		public string boneName;
		public float AngleState;
		public float MaxAngle;
		public float MinAngle;
		public float defaultAngle;

		public Matrix RotationSigma;

		public Matrix boneRotationMatrix;
		public Matrix combinedMatrix;
		public Matrix onlyRotationMatrix;
	}
}
