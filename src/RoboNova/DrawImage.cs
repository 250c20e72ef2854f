/*
 * Draws one image from an embedded resource as a 2D sprite at a fixed screen point. The
 * constructor loads the texture and sets source and destination rectangles of width by height at
 * the origin, so the image is drawn unscaled from its top-left corner. Dispose frees the sprite
 * and the texture.
 */
using System.Drawing;
using System.Windows.Forms;
using System;
using Microsoft.DirectX.Direct3D;

namespace RoboNova
{
    class DrawImage
    {
        // メンバー変数
        protected Point position;
        protected Point axis;

        protected Rectangle sourceRect;
		protected Rectangle sizeRect;
		
		protected Texture tex;
        protected Sprite sprite;

        // 埋め込みリソースの画像を(x, y)に幅width、高さheightで描く
        public DrawImage(Device device, string name, int x, int y, int width, int height)
        {
            tex = TextureLoader.FromStream(device, ResourceSucker.getStream(name));
            sprite = new Sprite(device);
            position = new Point(x, y);
            sourceRect = new Rectangle(0, 0, width, height);
            sizeRect = new Rectangle(0, 0, width, height);
        }

        // render
        public virtual void Render(Device device)
        {
            sprite.Begin(SpriteFlags.AlphaBlend);
            try
            {
                // Draws with no rotation about axis, and color -1 (all bits set) leaves the
                // texture untinted.
                sprite.Draw2D(tex, sourceRect, sizeRect, axis, 0, position, -1);
            }
            catch(Exception e)
            {
                Console.Write(e); 
            }
            finally
            {
                // End runs even when drawing throws; the exception is written to the console.
                sprite.End();
            }
        }

        // dispose
        public void Dispose()
        {
            if (sprite != null)
            {
                sprite.Dispose();
                sprite = null;
            }

            if (tex != null)
            {
                tex.Dispose();
                tex = null;
            }
        }
    }
}
