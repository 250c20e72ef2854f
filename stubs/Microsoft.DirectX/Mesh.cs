// Stand-in for Managed DirectX's D3DX mesh side (Microsoft.DirectX.Direct3D: Mesh, Frame, MeshContainer,
// AllocateHierarchy, Geometry, MatrixStack), which no registry serves. It reads a text .x file
// (frames, frame transforms, meshes; other blocks are skipped) into the caller's hierarchy; the ray
// test, bounding sphere and matrix stack do the real work. Drawing a mesh draws nothing.
namespace Microsoft.DirectX.Direct3D
{
	using System;
	using System.Collections;
	using System.Globalization;
	using System.IO;

	[Flags] public enum MeshFlags { Managed = 0x220 }
	public enum EffectDefaultType { String = 0 }

	public struct MeshOptions
	{
		public MeshFlags Value;
	}

	public struct ExtendedMaterial
	{
		public Material Material3D;
		public string TextureFilename;
	}

	public struct EffectDefault
	{
		public EffectDefaultType Type;
		public object Data;
	}

	public struct EffectInstance
	{
		public EffectDefault[] GetDefaults()
		{
			return new EffectDefault[0];
		}
	}

	public class SkinInformation
	{
	}

	public struct BoneCombination
	{
	}

	public struct IntersectInformation
	{
		public float Dist;
	}

	public struct MeshData
	{
		public Mesh Mesh;
	}

	public class MeshContainer
	{
		public string Name;
		public MeshData MeshData;
		ExtendedMaterial[] materials;

		public ExtendedMaterial[] GetMaterials()
		{
			return materials;
		}

		public void SetMaterials(ExtendedMaterial[] value)
		{
			materials = value;
		}

		/// <summary>
		/// Adjacency and effect instances are dropped in this stub, whereas the real container
		/// keeps them.
		/// </summary>
		public void SetAdjacency(GraphicsStream adjacency)
		{
		}

		public void SetEffectInstances(EffectInstance[] effectInstances)
		{
		}
	}

	public class Frame
	{
		public string Name;
		public MeshContainer MeshContainer;
		public Matrix TransformationMatrix;
		public Frame FrameFirstChild;
		public Frame FrameSibling;
	}

	public abstract class AllocateHierarchy
	{
		public abstract Frame CreateFrame(string name);
		public abstract MeshContainer CreateMeshContainer(string name, MeshData meshData, ExtendedMaterial[] materials,
			EffectInstance[] effectInstances, GraphicsStream adjacency, SkinInformation skinInfo);
	}

	public class AnimationRootFrame
	{
		public Frame FrameHierarchy;
	}

	public abstract class LoadUserData
	{
	}

	public class Mesh : IDisposable
	{
		Device device;
		VertexFormats vertexFormat;
		Vector3[] positions;
		Vector3[] normals;
		int[] indices;

		Mesh(Device device, VertexFormats vertexFormat, Vector3[] positions, Vector3[] normals, int[] indices)
		{
			this.device = device;
			this.vertexFormat = vertexFormat;
			this.positions = positions;
			this.normals = normals;
			this.indices = indices;
		}

		public Device Device { get { return device; } }
		public VertexFormats VertexFormat { get { return vertexFormat; } }
		public int NumberVertices { get { return positions.Length; } }
		public int NumberFaces { get { return indices.Length / 3; } }

		public MeshOptions Options
		{
			// Options always reports Managed here, whatever flags the mesh was loaded or cloned
			// with; the real property returns the mesh's own options.
			get
			{
				MeshOptions options = new MeshOptions();
				options.Value = MeshFlags.Managed;
				return options;
			}
		}

		/// <summary>A new buffer over the vertices: position, then the normal if the format has one.</summary>
		public VertexBuffer VertexBuffer
		{
			get
			{
				// Each read builds a fresh byte copy, so writing into it leaves the mesh
				// unchanged, unlike the real VertexBuffer, which is the mesh's own storage.
				MemoryStream stream = new MemoryStream();
				BinaryWriter writer = new BinaryWriter(stream);
				for (int i = 0; i < positions.Length; i++)
				{
					writer.Write(positions[i].X); writer.Write(positions[i].Y); writer.Write(positions[i].Z);
					if ((vertexFormat & VertexFormats.Normal) != 0)
					{
						writer.Write(normals[i].X); writer.Write(normals[i].Y); writer.Write(normals[i].Z);
					}
				}
				return new VertexBuffer(stream.ToArray());
			}
		}

		public Mesh Clone(MeshFlags options, VertexFormats vertexFormat, Device device)
		{
			// The options are ignored and the arrays are shared with the new mesh; the real Clone
			// copies the vertices into a new mesh.
			return new Mesh(device, vertexFormat, positions, normals, indices);
		}

		/// <summary>Each vertex normal is the normalized sum of the normals of the faces that use it.</summary>
		public void ComputeNormals()
		{
			normals = new Vector3[positions.Length];
			for (int f = 0; f < indices.Length; f += 3)
			{
				Vector3 n = Vector3.Cross(positions[indices[f + 1]] - positions[indices[f]], positions[indices[f + 2]] - positions[indices[f]]);
				for (int k = 0; k < 3; k++)
					normals[indices[f + k]] += n;
			}
			for (int i = 0; i < normals.Length; i++)
				normals[i].Normalize();
		}

		/// <summary>
		/// DrawSubset draws nothing in this stub, unlike Managed DirectX, which renders the faces
		/// of that attribute subset.
		/// </summary>
		public void DrawSubset(int attributeID)
		{
		}

		/// <summary>The nearest triangle that the ray from rayPos along rayDir crosses, Dist in units of rayDir.</summary>
		public bool Intersect(Vector3 rayPos, Vector3 rayDir, out IntersectInformation closestHit)
		{
			// Only Dist is filled; the real IntersectInformation also gives the FaceIndex, U and V
			// of the hit.
			closestHit = new IntersectInformation();
			bool hit = false;
			for (int f = 0; f < indices.Length; f += 3)
			{
				Vector3 v0 = positions[indices[f]];
				Vector3 edge1 = positions[indices[f + 1]] - v0;
				Vector3 edge2 = positions[indices[f + 2]] - v0;
				Vector3 p = Vector3.Cross(rayDir, edge2);
				float det = Vector3.Dot(edge1, p);
				if (Math.Abs(det) < 1e-9f)
					continue;
				Vector3 t = rayPos - v0;
				float u = Vector3.Dot(t, p) / det;
				if (u < 0 || u > 1)
					continue;
				Vector3 q = Vector3.Cross(t, edge1);
				float v = Vector3.Dot(rayDir, q) / det;
				if (v < 0 || u + v > 1)
					continue;
				float dist = Vector3.Dot(edge2, q) / det;
				if (dist >= 0 && (!hit || dist < closestHit.Dist))
				{
					hit = true;
					closestHit.Dist = dist;
				}
			}
			return hit;
		}

		/// <summary>
		/// Nothing is released here; the real mesh frees its device resources.
		/// </summary>
		public void Dispose()
		{
		}

		/// <summary>
		/// Reads a text .x file. Every frame goes through allocHierarchy.CreateFrame; a frame with a mesh
		/// gets the container from CreateMeshContainer (one material, no texture, no effects), a frame
		/// without one gets no container. Top-level frames are siblings.
		/// </summary>
		public static AnimationRootFrame LoadHierarchyFromFile(string filename, MeshFlags options, Device device,
			AllocateHierarchy allocHierarchy, LoadUserData userDataLoader)
		{
			XFileReader reader = new XFileReader(File.ReadAllText(filename), device, allocHierarchy);
			AnimationRootFrame root = new AnimationRootFrame();
			root.FrameHierarchy = reader.ReadFrames();
			return root;
		}

		class XFileReader
		{
			ArrayList tokens = new ArrayList();
			int next;
			Device device;
			AllocateHierarchy alloc;

			public XFileReader(string text, Device device, AllocateHierarchy alloc)
			{
				this.device = device;
				this.alloc = alloc;
				// The first line is the "xof" header; comments run from // or # to the end of the line.
				string[] lines = text.Split('\n');
				for (int i = 1; i < lines.Length; i++)
				{
					string line = lines[i];
					int comment = line.IndexOf("//");
					if (comment >= 0)
						line = line.Substring(0, comment);
					if (line.IndexOf('#') >= 0)
						line = line.Substring(0, line.IndexOf('#'));
					line = line.Replace("{", " { ").Replace("}", " } ");
					foreach (string token in line.Split(new char[] { ' ', '\t', '\r', ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
						tokens.Add(token);
				}
			}

			string Next()
			{
				if (next >= tokens.Count)
					throw new InvalidDataException("unexpected end of .x file");
				return (string)tokens[next++];
			}

			float Number()
			{
				return float.Parse(Next(), CultureInfo.InvariantCulture);
			}

			/// <summary>Reads "Type [name] {" and returns the name ("" when there is none).</summary>
			string Open()
			{
				string name = Next();
				if (name == "{")
					return "";
				if (Next() != "{")
					throw new InvalidDataException("'{' expected after " + name);
				return name;
			}

			/// <summary>Skips up to the next '{' and the block that it opens.</summary>
			void Skip()
			{
				while (Next() != "{")
				{
				}
				for (int depth = 1; depth > 0; )
				{
					string token = Next();
					if (token == "{")
						depth++;
					else if (token == "}")
						depth--;
				}
			}

			/// <summary>Reads the top-level frames and links them as siblings.</summary>
			public Frame ReadFrames()
			{
				Frame first = null, last = null;
				while (next < tokens.Count)
				{
					if (Next() != "Frame")
					{
						Skip();
						continue;
					}
					Frame frame = ReadFrame();
					if (first == null)
						first = frame;
					else
						last.FrameSibling = frame;
					last = frame;
				}
				return first;
			}

			Frame ReadFrame()
			{
				Frame frame = alloc.CreateFrame(Open());
				// A second Mesh block in the same frame replaces the first here; the real loader
				// links several containers.
				frame.MeshContainer = null;
				Frame lastChild = null;
				for (string token = Next(); token != "}"; token = Next())
				{
					if (token == "FrameTransformMatrix")
					{
						Open();
						Matrix m = new Matrix();
						m.M11 = Number(); m.M12 = Number(); m.M13 = Number(); m.M14 = Number();
						m.M21 = Number(); m.M22 = Number(); m.M23 = Number(); m.M24 = Number();
						m.M31 = Number(); m.M32 = Number(); m.M33 = Number(); m.M34 = Number();
						m.M41 = Number(); m.M42 = Number(); m.M43 = Number(); m.M44 = Number();
						frame.TransformationMatrix = m;
						Next();
					}
					else if (token == "Mesh")
					{
						frame.MeshContainer = ReadMesh();
					}
					else if (token == "Frame")
					{
						Frame child = ReadFrame();
						if (lastChild == null)
							frame.FrameFirstChild = child;
						else
							lastChild.FrameSibling = child;
						lastChild = child;
					}
					else
					{
						Skip();
					}
				}
				return frame;
			}

			MeshContainer ReadMesh()
			{
				string name = Open();
				Vector3[] positions = new Vector3[(int)Number()];
				for (int i = 0; i < positions.Length; i++)
					positions[i] = new Vector3(Number(), Number(), Number());
				ArrayList faces = new ArrayList();
				int faceCount = (int)Number();
				for (int f = 0; f < faceCount; f++)
				{
					int[] face = new int[(int)Number()];
					for (int k = 0; k < face.Length; k++)
						face[k] = (int)Number();
					// Polygons become triangle fans.
					for (int k = 2; k < face.Length; k++)
					{
						faces.Add(face[0]);
						faces.Add(face[k - 1]);
						faces.Add(face[k]);
					}
				}
				while (Next() != "}")
					Skip();
				MeshData data = new MeshData();
				data.Mesh = new Mesh(device, VertexFormats.Position | VertexFormats.Normal, positions, null, (int[])faces.ToArray(typeof(int)));
				data.Mesh.ComputeNormals();
				// Every mesh gets one white material and no texture, and MeshNormals, material and
				// texture blocks are skipped; the real loader also reads binary files and takes
				// all of these from the file.
				ExtendedMaterial[] materials = new ExtendedMaterial[1];
				materials[0].Material3D.Diffuse = System.Drawing.Color.White;
				return alloc.CreateMeshContainer(name, data, materials, new EffectInstance[0],
					new GraphicsStream(new byte[faces.Count * 4]), null);
			}
		}
	}

	public class Geometry
	{
		/// <summary>Centre (the mean of the positions) and radius (the farthest position) of a vertex stream.</summary>
		public static float ComputeBoundingSphere(GraphicsStream pointsFvf, int numVertices, VertexFormats vertexFormat, out Vector3 center)
		{
			// Only the Normal and Diffuse flags widen the stride here; the real function derives
			// it from the whole vertex format.
			int stride = 12;
			if ((vertexFormat & VertexFormats.Normal) != 0)
				stride += 12;
			if ((vertexFormat & VertexFormats.Diffuse) != 0)
				stride += 4;
			Vector3[] points = new Vector3[numVertices];
			BinaryReader reader = new BinaryReader(pointsFvf);
			center = Vector3.Empty;
			for (int i = 0; i < numVertices; i++)
			{
				pointsFvf.Position = (long)i * stride;
				points[i] = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
				center += points[i];
			}
			center.Scale(1.0f / numVertices);
			float radius = 0;
			foreach (Vector3 point in points)
				radius = Math.Max(radius, (point - center).Length());
			return radius;
		}
	}

	public class MatrixStack
	{
		Stack saved = new Stack();
		Matrix top = Matrix.Identity;

		public Matrix Top
		{
			get { return top; }
		}

		public void Push()
		{
			saved.Push(top);
		}

		public void Pop()
		{
			top = (Matrix)saved.Pop();
		}

		public void LoadIdentity()
		{
			top = Matrix.Identity;
		}

		/// <summary>Top becomes the given matrix times Top.</summary>
		public void MultiplyMatrixLocal(Matrix matrix)
		{
			top = matrix * top;
		}
	}
}
