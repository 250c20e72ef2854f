namespace Microsoft.Samples.DirectX.UtilityToolkit
{
	using System;
	using Microsoft.DirectX;

    // Constants for game implementation to use

	/// <summary>
	/// MouseButtonMask enumeration
	/// </summary>
	[Flags()]
	public enum MouseButtonMask : byte
	{
		None = 0,
		Left = 1 << 0,
		Middle = 1 << 1,
		Right = 1 << 2,
		Wheel = 1 << 3
	};    

	/// <summary>
	/// TimerCallback delegate
	/// </summary>
	public delegate void TimerCallback(uint eventId);
}
