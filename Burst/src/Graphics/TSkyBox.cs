using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Burst.Graphics
{
	/// <summary>
	/// Model drawn around the camera before the scene: it moves with the camera and writes no
	/// depth, so everything drawn later lies in front of it.
	/// </summary>
	public class TSkyBox
	{
		private GraphicsDevice mGraphicsDevice;
		private Model mModel;

		public TSkyBox(GraphicsDevice graphicsDevice, Model model)
		{
			mGraphicsDevice = graphicsDevice;
			mModel = model;
		}

		public void Draw(ref Matrix view, ref Matrix projection)
		{
			// Without the view's translation the box stays centred on the camera.
			Matrix skyView = view;
			skyView.Translation = Vector3.Zero;

			mGraphicsDevice.RenderState.DepthBufferWriteEnable = false;

			foreach (ModelMesh mesh in mModel.Meshes)
			{
				foreach (BasicEffect effect in mesh.Effects)
				{
					effect.World = Matrix.Identity;
					effect.View = skyView;
					effect.Projection = projection;
				}

				mesh.Draw();
			}

			mGraphicsDevice.RenderState.DepthBufferWriteEnable = true;
		}
	}
}
