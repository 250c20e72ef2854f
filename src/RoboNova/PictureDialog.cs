/*
 * Keeps the screen rectangle for a 3D model view and renders a mesh with a camera. setLocation and
 * setSize rebuild the modelView viewport from position and size, and Reset(device) also saves the
 * device's current viewport in allView. setMesh must be called before Render, which clears colour
 * and depth and draws the mesh inside one scene.
 */
using System.Drawing;
using System.Windows.Forms;

using Microsoft.Samples.DirectX.UtilityToolkit;
using MyCamera;
using Microsoft.DirectX.Direct3D;

namespace RoboNova
{
	class PictureDialog
	{
		protected const int DefaultWidth = 400;
		protected const int DefaultHeight = 400;

		//----------------------------------------------------------------------

		// member variables
		protected Framework parent;
		protected ManageMesh.myMesh mesh;
		protected Texture texture;

		protected Point position;
		protected Point axis;

		protected Point wakuposition;
		protected Rectangle size;
		protected Rectangle wakusize;

		Viewport modelView;
		Viewport allView;

		// public member property
		public int posX
		{
			get { return position.X; }
		}

		public int posY
		{
			get { return position.Y; }
		}

		public int Width
		{
			get { return size.Width; }
		}
		
		public int Height
		{
			get { return size.Height; }
		}

		//----------------------------------------------------------------------
		
		// construct
		public PictureDialog(Framework parent)
		{
			this.parent = parent;
			// The size is 400 by 400 until setSize is called, and the position starts at (0, 0).
			this.size.Width = DefaultWidth;
			this.size.Height = DefaultHeight;
		}

		// mathods
		public virtual void setLocation(int x,int y)
		{
			this.position.X = x;
			this.position.Y = y;

			Reset();
		}

		public virtual void setSize(int width,int height)
		{
			this.size.Width = width;
			this.size.Height = height;

			Reset();
		}

		public virtual void setMesh(ManageMesh.myMesh mesh)
		{
			this.mesh = mesh;
		}

		private void Reset()
		{
			this.modelView.Width  = this.size.Width;
			this.modelView.Height = this.size.Height;
			this.modelView.X      = this.position.X;
			this.modelView.Y      = this.position.Y;
			this.modelView.MinZ = -1;
			this.modelView.MaxZ = 1;
		}

		public virtual void Reset(Device device)
		{
			allView=device.Viewport;
			Reset();
		}

		public virtual void Render(Device device, MyCamera.myCamera camera)
		{
			device.Clear(ClearFlags.Target|ClearFlags.ZBuffer ,unchecked((int)0xff666666),1.0f,0);
			try
			{
				device.BeginScene();
				mesh.Render(device, camera);
			}
			finally
			{
				// EndScene runs in finally, so a mesh render that throws still closes the scene.
				device.EndScene();
			}
		}
	
		public void Dispose()
		{
			if(texture != null)
			{
				texture.Dispose();
				texture = null;
			}
			// The mesh passed to setMesh is disposed here as well.
			if(mesh!=null)
			{
				mesh.Dispose();
			}
		}
	}
}
