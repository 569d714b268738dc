/*
 * Wraps a model as a scene entity and draws it in one of two ways. Without materials, each mesh is
 * drawn at once with its BasicEffects. Once a SetMaterial or SetToonMaterial overload has filled
 * the material list, Draw only queues the world transform on each part's material, and
 * TMaterialManager.DrawAllMaterials renders them later. Setting a model recomputes a bounding
 * sphere and an axis-aligned box read from vertex data, then asks the parent node to refresh its
 * bounds. Materials come from the manager's cache by key, so every entity using the same key
 * shares one material per part.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using Burst.Resource;
using Burst.Scene;

namespace Burst.Graphics
{
	public class TMeshEntity : TEntity
	{
        private Model mModel;
		/// <summary>
		/// Holds the first meshFileID passed to any material setter; later calls do not change it.
		/// </summary>
		private string mMeshFileID = null;
		/// <summary>
		/// One entry per mesh part, in mesh then part order, so all parts of earlier meshes come
		/// before any part of a later mesh.
		/// </summary>
		private List<TMaterial> mMaterials;
		public TMeshEntity(string name, Model model) : base(name)
        {
            mMaterials = new List<TMaterial>();
            mModel = model;
			UpdateBoundingSphere();
        }

        public TMeshEntity(Model model)
            : base()
        {
            mMaterials = new List<TMaterial>();
            mModel = model;
			UpdateBoundingSphere();
        }

        /// <summary>
        /// With materials, drawing is deferred: only instances are queued, and view and projection
        /// go unused here. Otherwise every effect in the model must be a BasicEffect, since the
        /// foreach casts each one and any other type throws.
        /// </summary>
        public override void Draw(ref Matrix view, ref Matrix projection)
        {
            if (mMaterials.Count > 0)
            {
                AddRenderInstances();
            }
            else if (mModel != null)
            {
                // Local transform first, then the parent node's world transform, so the entity is
                // placed relative to its node; this needs a parent node.
                Matrix inWorld = mLocalTransform * mParentNode.WorldTransform;

                foreach (ModelMesh mesh in mModel.Meshes)
                {
                    foreach (BasicEffect effect in mesh.Effects)
                    {
                        effect.EnableDefaultLighting();
                        effect.View = view;
                        effect.Projection = projection;
                        effect.World = inWorld;
                    }

                    mesh.Draw();
                }
            }
        }

        /// <summary>
        /// Same as the other Draw, except the given world matrix is applied last, after the
        /// parent's transform.
        /// </summary>
        public override void Draw(ref Matrix world, ref Matrix view, ref Matrix projection)
        {
            if (mMaterials.Count > 0)
            {
                AddRenderInstances();
            }
            else if (mModel != null)
            {
                Matrix inWorld = mLocalTransform * mParentNode.WorldTransform * world;

                foreach (ModelMesh mesh in mModel.Meshes)
                {
                    foreach (BasicEffect effect in mesh.Effects)
                    {
                        effect.EnableDefaultLighting();
                        effect.View = view;
                        effect.Projection = projection;
                        effect.World = inWorld;
                    }

                    mesh.Draw();
                }
            }
        }

        /// <summary>
        /// Draws every part with a caller-supplied effect, which must have a World parameter and a
        /// current technique. World is set to the parent node's transform alone, and all other
        /// parameters are left to the caller.
        /// </summary>
        public override void Draw(GraphicsDevice device, Effect effect)
        {
            foreach (ModelMesh mesh in mModel.Meshes)
            {
                foreach (ModelMeshPart part in mesh.MeshParts)
                {
                    // Each part binds its own slice of the mesh's shared vertex buffer through its
                    // stream offset and stride.
                    device.Vertices[0].SetSource(mesh.VertexBuffer, part.StreamOffset, part.VertexStride);
                    device.VertexDeclaration = part.VertexDeclaration;
                    device.Indices = mesh.IndexBuffer;

                    effect.Parameters["World"].SetValue(mParentNode.WorldTransform);

                    // Pushes the new World value to the device before the passes draw.
                    effect.CommitChanges();

                    foreach (EffectPass pass in effect.CurrentTechnique.Passes)
                    {
                        pass.Begin();

                        // BaseVertex is added to every index, so the part's indices count from its
                        // first vertex.
                        device.DrawIndexedPrimitives(PrimitiveType.TriangleList,
                                                    part.BaseVertex, 0,
                                                    part.NumVertices, part.StartIndex,
                                                    part.PrimitiveCount);
                        pass.End();
                    }
                }
            }
        }

        /// <summary>
        /// The sphere is rebuilt from the first mesh's sphere, so assigning a new model replaces
        /// the old bounds.
        /// </summary>
        private void UpdateBoundingSphere()
        {
            // With no model the previous bounds are kept. A model must have at least one mesh,
            // because Meshes[0] is read first.
            if (mModel == null)
            {
                return;
            }

            mBoundingSphere = mModel.Meshes[0].BoundingSphere;
            foreach (ModelMesh mesh in mModel.Meshes)
            {
                // Merging each mesh's sphere grows the result to enclose every mesh; the first
                // mesh is merged with its own sphere, which leaves it unchanged.
                mBoundingSphere = BoundingSphere.CreateMerged(mBoundingSphere, mesh.BoundingSphere);
            }

			mAABB = GetmodelBB(mModel);

			// Lets the parent node recompute its own bounds from this entity's new ones, when a
			// parent exists.
			if (mParentNode != null)
			{
				mParentNode.UpdateBoundingSphere();
			}
        }

		/// <summary>
		/// Builds one material per mesh part, keyed by meshFileID, then the mesh index, an
		/// underscore and the part index. For meshFileID "Tank", mesh 1, part 0, the key is
		/// "Tank1_0". Invariant-culture formatting keeps the digits the same in every locale.
		/// </summary>
		public void SetMaterial(TMaterialManager materialManager, string meshFileID)
        {
            if (mMeshFileID == null)
            {
                mMeshFileID = meshFileID;
            }

            // The list is rebuilt, so calling this again replaces the materials instead of
            // queuing every part twice per frame.
            mMaterials.Clear();
            for (int i = 0; i < mModel.Meshes.Count; ++i)
            {
                for (int j = 0; j < mModel.Meshes[i].MeshParts.Count; ++j)
                {
                    // Each part's own effect, also where parts share one; null if it is not a
                    // BasicEffect.
                    BasicEffect baseEffect = mModel.Meshes[i].MeshParts[j].Effect as BasicEffect;

					StringBuilder materialKey = new StringBuilder(meshFileID);
					materialKey.Append(i.ToString(CultureInfo.InvariantCulture.NumberFormat));
					materialKey.Append("_");
					materialKey.Append(j.ToString(CultureInfo.InvariantCulture.NumberFormat));

					TMaterial material = null;

					// A part whose BasicEffect alpha is below 1 gets its own clone of the alpha
					// Phong effect. An opaque part, or one without a BasicEffect, uses the shared
					// PhongShade effect. Because materials are cached, this choice only counts the
					// first time a key is seen.
					if (baseEffect != null && baseEffect.Alpha < 1.0f)
					{
						material = materialManager.GetMaterial(materialKey.ToString(), "Effect//PhongShadeAlpha");
					}
					else
					{
						material = materialManager.GetMaterial(materialKey.ToString());
					}
                   
                    mMaterials.Add(material);

                    // Links the material to this mesh and part index; a shared material is
                    // relinked on every call.
                    material.SetInstanceModel(mModel.Meshes[i], j);

                    // Copying this part's settings onto a cached material overwrites whatever any
                    // other entity set on it under the same key.
                    SetupMaterial(material, baseEffect);
                }
            }
        }

        /// <summary>
        /// Every part, opaque or not, uses a clone of effectFileID's effect, but only for keys not
        /// cached yet.
        /// </summary>
        public void SetMaterial(TMaterialManager materialManager, string meshFileID, string effectFileID)
        {
            if (mMeshFileID == null)
            {
                mMeshFileID = meshFileID;
            }

            mMaterials.Clear();
            for (int i = 0; i < mModel.Meshes.Count; ++i)
            {
                for (int j = 0; j < mModel.Meshes[i].MeshParts.Count; ++j)
                {
                    StringBuilder materialKey = new StringBuilder(meshFileID);
                    materialKey.Append(i.ToString(CultureInfo.InvariantCulture.NumberFormat));
                    materialKey.Append("_");
                    materialKey.Append(j.ToString(CultureInfo.InvariantCulture.NumberFormat));

                    TMaterial material = materialManager.GetMaterial(materialKey.ToString(), effectFileID);
                    mMaterials.Add(material);

                    material.SetInstanceModel(mModel.Meshes[i], j);

                    BasicEffect baseEffect = mModel.Meshes[i].MeshParts[j].Effect as BasicEffect;
                    SetupMaterial(material, baseEffect);
                }
            }
        }

        /// <summary>
        /// Same as the three-argument overload, except the key is built from the given prefix instead
        /// of the file ID.
        /// </summary>
        public void SetMaterial(TMaterialManager materialManager, string meshFileID, 
                                string effectFileID, string materialKey)
        {
            if (mMeshFileID == null)
            {
                mMeshFileID = meshFileID;
            }

            mMaterials.Clear();
            for (int i = 0; i < mModel.Meshes.Count; ++i)
            {
                for (int j = 0; j < mModel.Meshes[i].MeshParts.Count; ++j)
                {
                    // With materialKey "Hull", mesh 0, part 2, the key is "Hull0_2", so different
                    // prefixes give separate materials for the same model.
                    StringBuilder newMaterialKey = new StringBuilder(materialKey);
                    newMaterialKey.Append(i.ToString(CultureInfo.InvariantCulture.NumberFormat));
                    newMaterialKey.Append("_");
                    newMaterialKey.Append(j.ToString(CultureInfo.InvariantCulture.NumberFormat));

                    TMaterial material = materialManager.GetMaterial(newMaterialKey.ToString(), effectFileID);
                    mMaterials.Add(material);

                    material.SetInstanceModel(mModel.Meshes[i], j);

                    BasicEffect baseEffect = mModel.Meshes[i].MeshParts[j].Effect as BasicEffect;
                    SetupMaterial(material, baseEffect);
                }
            }
        }

        /// <summary>
        /// Uses the toon cache, whose materials all share the ToonShade effect.
        /// </summary>
        public void SetToonMaterial(TMaterialManager materialManager, string meshFileID)
        {
            if (mMeshFileID == null)
            {
                mMeshFileID = meshFileID;
            }

            mMaterials.Clear();
            for (int i = 0; i < mModel.Meshes.Count; ++i)
            {
                for (int j = 0; j < mModel.Meshes[i].MeshParts.Count; ++j)
                {
                    StringBuilder materialKey = new StringBuilder(meshFileID);
                    materialKey.Append(i.ToString(CultureInfo.InvariantCulture.NumberFormat));
                    materialKey.Append("_");
                    materialKey.Append(j.ToString(CultureInfo.InvariantCulture.NumberFormat));

                    // The part index is appended a second time, so meshFileID "Tank", mesh 1, part
                    // 2 looks up "Tank1_22".
                    TMaterial material = materialManager.GetToonMaterial(materialKey.ToString() +
                                        j.ToString(CultureInfo.InvariantCulture.NumberFormat));
                    mMaterials.Add(material);

                    material.SetInstanceModel(mModel.Meshes[i], j);

                    BasicEffect baseEffect = mModel.Meshes[i].MeshParts[j].Effect as BasicEffect;
                    SetupMaterial(material, baseEffect);
                }
            }
        }

		/// <summary>
		/// Copies the part's texture, diffuse color and specular color onto the material, then
		/// binds them to its effect.
		/// </summary>
		private void SetupMaterial(TMaterial material, BasicEffect baseEffect)
		{
			// A part whose effect is not a BasicEffect has nothing to copy.
			if (baseEffect == null)
			{
				material.BindAllParameters();
				return;
			}

			material.DiffuseTexture = baseEffect.Texture;
			material.DiffuseColor = new Color(baseEffect.DiffuseColor);
			material.SpecularColor = new Color(baseEffect.SpecularColor);

			Vector3 emissiveColor = baseEffect.EmissiveColor;
			// The red emissive channel is read as a flag. A value above 0.9, or at most 0.05,
			// leaves IsAlpha as it was; anything in between marks the material translucent. For
			// example, 0.5 sets the flag and 0.95 does not. A flag already set is never cleared
			// here.
			if (emissiveColor.X > 0.9f)
			{
			}
			else if (emissiveColor.X > 0.05f)
			{
				material.IsAlpha = true;
			}

			material.BindAllParameters();
		}
		
		/// <summary>
		/// Carries the texture, the colors and the translucency flag from the replaced material to
		/// its successor, then binds them.
		/// </summary>
		private void SetupMaterial(TMaterial oldMaterial, TMaterial newMaterial)
		{
			newMaterial.DiffuseTexture = oldMaterial.DiffuseTexture;
			newMaterial.DiffuseColor = oldMaterial.DiffuseColor;
			newMaterial.SpecularColor = oldMaterial.SpecularColor;
			newMaterial.IsAlpha = oldMaterial.IsAlpha;	

			newMaterial.BindAllParameters();
		}

		/// <summary>
		/// index picks the material list entry to replace, and must also be below the mesh count,
		/// because the new material's key is the name of the mesh at that index. The list holds one
		/// entry per part, so that entry and that mesh match only when every earlier mesh has
		/// exactly one part.
		/// </summary>
		public TMaterial SetSubMaterial(int index, TMaterialManager materialManager, string effectFileID)
		{
            if (index >= mModel.Meshes.Count)
            {
                throw new OverflowException("Index larger than ModelMesh count.");
            }

            if (index >= mMaterials.Count)
            {
                throw new OverflowException("Invalid material index.");
            }

            ModelMesh mesh = mModel.Meshes[index];
            TMaterial material = materialManager.GetMaterial(mesh.Name, effectFileID);
            SetupMaterial(mMaterials[index], material);
            // The new material takes over the old one's mesh binding before the list entry is
            // swapped; the old material stays in the manager's cache.
            material.SetInstanceModelByMaterial(mMaterials[index]);
            mMaterials[index] = material;
            material.BindAllParameters();

            return material;
		}

        /// <summary>
        /// Queues the same world transform once on every material, one per part, for each call;
        /// drawing happens when the manager draws all materials.
        /// </summary>
        public void AddRenderInstances()
        {
            for (int i = 0; i < mMaterials.Count; ++i)
            {
                Matrix world = mLocalTransform * mParentNode.WorldTransform;
                mMaterials[i].AddInstance(ref world);
            }
        }

        /// <summary>
        /// Reads the position as the first three floats of each vertex. Each part reads its own
        /// NumVertices vertices, from its stream offset and base vertex on.
        /// </summary>
        public static BoundingBox GetmodelBB(Model model)
        {
            // The bounds start inverted so the first vertex sets both; a model with no parts
            // returns a box whose min lies above its max.
            Vector3 max = new Vector3(float.MinValue);
            Vector3 min = new Vector3(float.MaxValue);

            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (ModelMeshPart part in mesh.MeshParts)
                {
                    int vertexStride = part.VertexStride;
                    int numVertices = part.NumVertices; ;

                    byte[] vertexData = new byte[vertexStride * numVertices];
                    // For a 32-byte stride, base vertex 10 and 100 vertices, this copies 3200
                    // bytes starting 320 bytes past the part's stream offset.
                    mesh.VertexBuffer.GetData(part.StreamOffset + part.BaseVertex * vertexStride, vertexData, 0, vertexData.Length, 1);

                    // i steps one whole vertex at a time, so only each vertex's leading 12 bytes
                    // are read.
                    for (int i = 0; i < vertexData.Length; i += vertexStride)
                    {
                        float x = BitConverter.ToSingle(vertexData, i);
                        float y = BitConverter.ToSingle(vertexData, i + 4);
                        float z = BitConverter.ToSingle(vertexData, i + 8);

                        if (x < min.X) min.X = x;
                        if (x > max.X) max.X = x;

                        if (y < min.Y) min.Y = y;
                        if (y > max.Y) max.Y = y;

                        if (z < min.Z) min.Z = z;
                        if (z > max.Z) max.Z = z;
                    }
                }
            }

            return new BoundingBox(min, max);
        }

		public Model Model
        {
            get { return mModel; }
            // Assigning null keeps the previous bounds. The material list is not rebuilt for the
            // new model.
            set
            {
                mModel = value;
                UpdateBoundingSphere();
            }
        }

		/// <summary>
		/// The live list; SetSubMaterial replaces entries in it by index.
		/// </summary>
		public List<TMaterial> Materials
        {
            get { return mMaterials; }
        }
	}
}
