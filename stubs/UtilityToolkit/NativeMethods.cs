// Stand-in for the sample toolkit's NativeMethods (Microsoft.Samples.DirectX.UtilityToolkit), which is
// not in the first commit and cannot be had: the Win32 window messages that the code uses, and the
// low and high words of a message parameter.
namespace Microsoft.Samples.DirectX.UtilityToolkit
{
	public class NativeMethods
	{
		public enum WindowMessage : uint
		{
			KeyDown = 0x0100,
			KeyUp = 0x0101,
			MouseMove = 0x0200,
			LeftButtonDown = 0x0201,
			LeftButtonUp = 0x0202,
			LeftButtonDoubleClick = 0x0203,
			RightButtonDown = 0x0204,
			RightButtonUp = 0x0205,
			RightButtonDoubleClick = 0x0206,
			MiddleButtonDown = 0x0207,
			MiddleButtonUp = 0x0208,
			MiddleButtonDoubleClick = 0x0209
		}

		public static short LoWord(uint value)
		{
			return (short)(value & 0xFFFF);
		}

		public static short HiWord(uint value)
		{
			return (short)(value >> 16);
		}
	}
}
