/*
 * Declares MatchOptions, which holds one MatchType for each device setting, and the three-valued
 * MatchType enum itself; nothing here acts on the chosen values.
 */
namespace Microsoft.Samples.DirectX.UtilityToolkit
{
	using Microsoft.DirectX.Direct3D;

	public struct MatchOptions
	{
		public MatchType AdapterOrdinal;
		public MatchType DeviceType;
		public MatchType Windowed;
		public MatchType AdapterFormat;
		public MatchType VertexProcessing;
		public MatchType Resolution;
		public MatchType BackBufferFormat;
		public MatchType BackBufferCount;
		public MatchType MultiSample;
		public MatchType SwapEffect;
		public MatchType DepthFormat;
		public MatchType StencilFormat;
		public MatchType PresentFlags;
		public MatchType RefreshRate;
		public MatchType PresentInterval;
	}

	public enum MatchType : int
	{
		IgnoreInput = 0,
		PreserveInput = 1,
		ClosestToInput = 2
	}
}
