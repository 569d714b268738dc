using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Burst.Graphics
{
	/// <summary>
	/// Collects debug lines during a frame and draws them all at once in world space.
	/// </summary>
	public class TLineManager
	{
		private GraphicsDevice mGraphicsDevice;
		private BasicEffect mEffect;
		private VertexDeclaration mVertexDeclaration;
		/// <summary>
		/// Two vertices per line.
		/// </summary>
		private List<VertexPositionColor> mVertices = new List<VertexPositionColor>();

		public TLineManager(GraphicsDevice graphicsDevice)
		{
			mGraphicsDevice = graphicsDevice;

			mEffect = new BasicEffect(graphicsDevice, null);
			mEffect.VertexColorEnabled = true;
			mEffect.World = Matrix.Identity;

			mVertexDeclaration = new VertexDeclaration(graphicsDevice, VertexPositionColor.VertexElements);
		}

		public void AddLine(Vector3 from, Vector3 to, Color color)
		{
			mVertices.Add(new VertexPositionColor(from, color));
			mVertices.Add(new VertexPositionColor(to, color));
		}

		/// <summary>
		/// Adds the twelve edges of the box.
		/// </summary>
		public void AddAABB(Vector3 min, Vector3 max)
		{
			Vector3[] corners = new BoundingBox(min, max).GetCorners();

			// GetCorners gives the near face (z = max) then the far face, each in the same order
			// around the face.
			for (int i = 0; i < 4; ++i)
			{
				AddLine(corners[i], corners[(i + 1) % 4], Color.Yellow);
				AddLine(corners[i + 4], corners[(i + 1) % 4 + 4], Color.Yellow);
				AddLine(corners[i], corners[i + 4], Color.Yellow);
			}
		}

		/// <summary>
		/// Draws the lines added since the last call, then forgets them.
		/// </summary>
		public void Draw(ref Matrix view, ref Matrix projection)
		{
			if (mVertices.Count == 0)
			{
				return;
			}

			mEffect.View = view;
			mEffect.Projection = projection;

			mGraphicsDevice.VertexDeclaration = mVertexDeclaration;

			mEffect.Begin();
			mEffect.CurrentTechnique.Passes[0].Begin();

			mGraphicsDevice.DrawUserPrimitives(PrimitiveType.LineList, mVertices.ToArray(), 0, mVertices.Count / 2);

			mEffect.CurrentTechnique.Passes[0].End();
			mEffect.End();

			mVertices.Clear();
		}
	}
}
