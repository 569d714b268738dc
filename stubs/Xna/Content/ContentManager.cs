// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Content.ContentManager.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace Microsoft.Xna.Framework.Content
{
	/// <summary>
	/// Loads assets from the placeholder files under RootDirectory (a relative root is taken from the program's
	/// folder): Texture2D ".png" (size from the header), Model ".obj" ("o NAME" starts a mesh, "v x y z" adds a
	/// position), Effect ".fx" (one parameter per top-level declaration), SpriteFont ".spritefont" (Size and
	/// Spacing), Song ".mp3" (not read). A missing file throws ContentLoadException. Assets are cached by file.
	/// </summary>
	public class ContentManager : IDisposable
	{
		private IServiceProvider mServiceProvider;
		private string mRootDirectory = "";
		private Dictionary<string, object> mLoadedAssets = new Dictionary<string, object>();

		public ContentManager(IServiceProvider serviceProvider)
		{
			mServiceProvider = serviceProvider;
		}

		public string RootDirectory
		{
			get { return mRootDirectory; }
			set { mRootDirectory = value; }
		}

		public virtual T Load<T>(string assetName)
		{
			string extension = GetExtension(typeof(T));
			if (extension == null)
			{
				throw new ContentLoadException("Error loading \"" + assetName + "\". No reader for type " + typeof(T).Name + ".");
			}
			string root = AudioEngine.GetPath(mRootDirectory);
			string file = root + "/" + assetName.Replace('\\', '/') + extension;
			while (file.Contains("//"))
			{
				file = file.Replace("//", "/");
			}
			object asset;
			if (mLoadedAssets.TryGetValue(file, out asset))
			{
				return (T)asset;
			}
			if (!File.Exists(file))
			{
				throw new ContentLoadException("Error loading \"" + assetName + "\". File not found.");
			}

			GraphicsDevice device = GetGraphicsDevice();
			if (typeof(T) == typeof(Texture2D))
			{
				asset = ReadTexture(device, file, assetName);
			}
			else if (typeof(T) == typeof(Model))
			{
				asset = ReadModel(device, file);
			}
			else if (typeof(T) == typeof(Effect))
			{
				asset = ReadEffect(file);
			}
			else if (typeof(T) == typeof(SpriteFont))
			{
				asset = ReadSpriteFont(file, assetName);
			}
			else
			{
				asset = new Song(assetName);
			}
			mLoadedAssets.Add(file, asset);
			return (T)asset;
		}

		public virtual void Unload()
		{
			foreach (object asset in mLoadedAssets.Values)
			{
				IDisposable disposable = asset as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			mLoadedAssets.Clear();
		}

		public void Dispose()
		{
			Unload();
		}

		private static string GetExtension(Type type)
		{
			if (type == typeof(Texture2D))
			{
				return ".png";
			}
			if (type == typeof(Model))
			{
				return ".obj";
			}
			if (type == typeof(Effect))
			{
				return ".fx";
			}
			if (type == typeof(SpriteFont))
			{
				return ".spritefont";
			}
			if (type == typeof(Song))
			{
				return ".mp3";
			}
			return null;
		}

		private GraphicsDevice GetGraphicsDevice()
		{
			IGraphicsDeviceService service = mServiceProvider == null ? null
				: mServiceProvider.GetService(typeof(IGraphicsDeviceService)) as IGraphicsDeviceService;
			return service != null ? service.GraphicsDevice : null;
		}

		/// <summary>
		/// A PNG's width and height are the big-endian ints at bytes 16..23 (the IHDR chunk).
		/// </summary>
		private static Texture2D ReadTexture(GraphicsDevice device, string file, string assetName)
		{
			byte[] header = new byte[24];
			using (FileStream stream = File.OpenRead(file))
			{
				if (stream.Read(header, 0, header.Length) != header.Length)
				{
					throw new ContentLoadException("Error loading \"" + assetName + "\". Not a PNG file.");
				}
			}
			int width = (header[16] << 24) | (header[17] << 16) | (header[18] << 8) | header[19];
			int height = (header[20] << 24) | (header[21] << 16) | (header[22] << 8) | header[23];
			return new Texture2D(device, width, height);
		}

		/// <summary>
		/// One mesh with one part per "o NAME" line; its "v x y z" positions fill the mesh's vertex buffer.
		/// </summary>
		private static Model ReadModel(GraphicsDevice device, string file)
		{
			List<string> names = new List<string>();
			List<List<Vector3>> positions = new List<List<Vector3>>();
			foreach (string rawLine in File.ReadAllLines(file))
			{
				string[] words = rawLine.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length >= 2 && words[0] == "o")
				{
					names.Add(rawLine.Trim().Substring(1).Trim());
					positions.Add(new List<Vector3>());
				}
				else if (words.Length >= 4 && words[0] == "v")
				{
					if (positions.Count == 0)
					{
						names.Add("");
						positions.Add(new List<Vector3>());
					}
					positions[positions.Count - 1].Add(new Vector3(
						float.Parse(words[1], CultureInfo.InvariantCulture),
						float.Parse(words[2], CultureInfo.InvariantCulture),
						float.Parse(words[3], CultureInfo.InvariantCulture)));
				}
			}

			VertexElement[] elements = new VertexElement[]
			{
				new VertexElement(0, 0, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Position, 0),
			};
			List<ModelMesh> meshes = new List<ModelMesh>();
			for (int i = 0; i < names.Count; i++)
			{
				List<Vector3> points = positions[i];
				VertexBuffer vertexBuffer = new VertexBuffer(points.Count * 12);
				vertexBuffer.SetData(points.ToArray());
				BoundingSphere sphere = points.Count > 0 ? BoundingSphere.CreateFromPoints(points) : new BoundingSphere();
				List<ModelMeshPart> parts = new List<ModelMeshPart>();
				parts.Add(new ModelMeshPart(0, 12, new VertexDeclaration(device, elements), 0, points.Count, 0, 0,
					new BasicEffect(device, null)));
				meshes.Add(new ModelMesh(names[i], sphere, vertexBuffer, new IndexBuffer(), parts));
			}
			return new Model(meshes);
		}

		/// <summary>
		/// Every top-level "[shared] TYPE NAME [: SEMANTIC] [= value];" outside {...} blocks declares a parameter;
		/// "//" comments, preprocessor lines, functions, structs, techniques and static variables declare none.
		/// </summary>
		private static Effect ReadEffect(string file)
		{
			List<string> parameterNames = new List<string>();
			System.Text.StringBuilder statement = new System.Text.StringBuilder();
			int depth = 0;
			foreach (string rawLine in File.ReadAllLines(file))
			{
				string line = rawLine;
				int comment = line.IndexOf("//");
				if (comment >= 0)
				{
					line = line.Substring(0, comment);
				}
				if (line.TrimStart().StartsWith("#"))
				{
					continue;
				}
				foreach (char c in line + " ")
				{
					if (c == '{')
					{
						depth++;
					}
					else if (c == '}')
					{
						depth--;
						if (depth == 0 && statement.ToString().IndexOf('=') < 0)
						{
							statement.Length = 0;
						}
					}
					else if (depth == 0 && c == ';')
					{
						AddParameterName(statement.ToString(), parameterNames);
						statement.Length = 0;
					}
					else if (depth == 0)
					{
						statement.Append(c);
					}
				}
			}
			return new Effect(parameterNames);
		}

		private static void AddParameterName(string statement, List<string> parameterNames)
		{
			if (statement.IndexOf('(') >= 0)
			{
				return;
			}
			int cut = statement.IndexOf('=');
			if (cut >= 0)
			{
				statement = statement.Substring(0, cut);
			}
			cut = statement.IndexOf(':');
			if (cut >= 0)
			{
				statement = statement.Substring(0, cut);
			}
			List<string> words = new List<string>(statement.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
			if (words.Count > 0 && (words[0] == "shared" || words[0] == "uniform"))
			{
				words.RemoveAt(0);
			}
			if (words.Count != 2 || words[0] == "static" || words[0] == "struct" || words[0] == "technique")
			{
				return;
			}
			string name = words[1];
			cut = name.IndexOf('[');
			if (cut >= 0)
			{
				name = name.Substring(0, cut);
			}
			if (!parameterNames.Contains(name))
			{
				parameterNames.Add(name);
			}
		}

		private static SpriteFont ReadSpriteFont(string file, string assetName)
		{
			XmlDocument document = new XmlDocument();
			document.Load(file);
			XmlNodeList size = document.GetElementsByTagName("Size");
			if (size.Count == 0)
			{
				throw new ContentLoadException("Error loading \"" + assetName + "\". The font has no Size.");
			}
			XmlNodeList spacing = document.GetElementsByTagName("Spacing");
			return new SpriteFont(float.Parse(size[0].InnerText.Trim(), CultureInfo.InvariantCulture),
				spacing.Count > 0 ? float.Parse(spacing[0].InnerText.Trim(), CultureInfo.InvariantCulture) : 0f);
		}
	}
}
