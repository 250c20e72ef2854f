namespace Microsoft.Samples.DirectX.UtilityToolkit
{
	using Microsoft.DirectX.Direct3D;

	/// <summary>
	/// DirectX Framework callback interface, used by the framework to notify apps of creation/lost device events, and to render frames
	/// </summary>
	public interface IFrameworkCallback
	{
		void OnFrameMove(Device device, double totalTime, float elapsedTime);
		void OnFrameRender(Device device, double totalTime, float elapsedTime);
	}

	/// <summary>
	/// Lets the application veto formats and adjust device settings before creation.
	/// </summary>
	public interface IDeviceCreation
	{
		bool IsDeviceAcceptable(Caps caps, Format adapterFormat, Format backBufferFormat,
			bool isWindowed);

		void ModifyDeviceSettings(DeviceSettings settings, Caps caps);
	}

	/// <summary>
	/// DeviceEventHandler delegate
	/// </summary>
	public delegate void DeviceEventHandler(object sender, DeviceEventArgs e);

	/// <summary>
	/// カメラキータイプ
	/// </summary>
	public enum CameraKeys : byte
	{
		StrafeLeft,
		StrafeRight,
		MoveForward,
		MoveBackward,
		MoveUp,
		MoveDown,
		Reset,
		ControlDown,
		MaxKeys,
		Unknown = 0xFF
	};
}
