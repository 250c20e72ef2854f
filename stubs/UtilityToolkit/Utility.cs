// Stand-in for the sample toolkit's helpers (Microsoft.Samples.DirectX.UtilityToolkit: ResourceCache,
// Utility, TextHelper), which are not in the first commit and cannot be had. Fonts and textures come
// from the Direct3D stand-in; a media file is looked up in the working folder, then in Media/.
namespace Microsoft.Samples.DirectX.UtilityToolkit
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.IO;
	using System.Windows.Forms;
	using Microsoft.DirectX.Direct3D;

	public class ResourceCache
	{
		static ResourceCache globalInstance = new ResourceCache();
		Hashtable textures = new Hashtable();

		public static ResourceCache GetGlobalInstance()
		{
			return globalInstance;
		}

		public Microsoft.DirectX.Direct3D.Font CreateFont(Device device, int height, int width, FontWeight weight,
			int mip, bool italic, CharacterSet charSet, Precision outputPrecision, FontQuality quality,
			PitchAndFamily pitchFamily, string faceName)
		{
			return new Microsoft.DirectX.Direct3D.Font(device, height, width, weight, mip, italic, charSet,
				outputPrecision, quality, pitchFamily, faceName);
		}

		/// <summary>A file already loaded gives the same texture again.</summary>
		public Texture CreateTextureFromFile(Device device, string filename)
		{
			if (!textures.ContainsKey(filename))
				textures[filename] = TextureLoader.FromFile(device, filename);
			return (Texture)textures[filename];
		}
	}

	public class Utility
	{
		public static string FindMediaFile(string filename)
		{
			if (File.Exists(filename))
				return filename;
			string media = Path.Combine("Media", filename);
			if (File.Exists(media))
				return media;
			throw new FileNotFoundException("media file not found", filename);
		}

		public static void DisplaySwitchingToRefWarning(Framework framework, string sampleName)
		{
			MessageBox.Show(framework.WindowForm, "Switching to the Direct3D reference rasterizer, a software device that runs slowly.", sampleName);
		}
	}

	public class TextHelper
	{
		Microsoft.DirectX.Direct3D.Font font;
		Sprite sprite;
		int lineHeight;
		Point point;
		Color color;

		public TextHelper(Microsoft.DirectX.Direct3D.Font font, Sprite sprite, int lineHeight)
		{
			this.font = font;
			this.sprite = sprite;
			this.lineHeight = lineHeight;
		}

		public void Begin()
		{
			sprite.Begin(SpriteFlags.AlphaBlend);
		}

		public void SetInsertionPoint(int x, int y)
		{
			point = new Point(x, y);
		}

		public void SetForegroundColor(Color color)
		{
			this.color = color;
		}

		public void DrawTextLine(string text)
		{
			font.DrawText(sprite, text, point.X, point.Y, color);
			point.Y += lineHeight;
		}

		public void End()
		{
			sprite.End();
		}
	}
}
