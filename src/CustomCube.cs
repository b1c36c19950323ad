/*
 * Builds a cube as a Unity mesh with separate vertices per face, colors each face from an RGB
 * table, and can swap the filled mesh for an outline made of line segments. Create builds the
 * mesh, gives it to the MeshFilter and MeshCollider, and offsets the object. Draw fills the
 * per-face colors. ShowRim derives the outline from the triangles of the mesh currently shown.
 * Draw and ShowRim read that mesh, so Create must run first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;


[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider))]
public class CustomCube : MonoBehaviour
{
	/// <summary>
	/// Edge length of the cube, and also the factor that scales the x, y, z cell coordinates into
	/// the mesh center.
	/// </summary>
	public int cubeSize = 1;
	public Vector3 position = Vector3.zero;
	/// <summary>
	/// Cell coordinates; Create multiplies each by cubeSize to get the center, so x = 1 with
	/// cubeSize 2 gives center.x = 2 and vertices spanning 1 to 3.
	/// </summary>
	public float x, y, z;
	/// <summary>
	/// Six faces by three ints (red, green, blue); Draw divides each by 256, so 128 becomes 0.5.
	/// </summary>
	public int[,] _faces_colors = new int[6, 3];

	public void Create(int cubeSize = 1)
	{
		this.cubeSize = cubeSize;
		Vector3 c = new(x * this.cubeSize, y * this.cubeSize, z * this.cubeSize);
		Mesh mesh = CreateCubeMesh(c);
		// The assignment expression yields the same mesh, so the collider and the renderer share
		// one mesh object.
		GetComponent<MeshCollider>().sharedMesh = GetComponent<MeshFilter>().mesh = mesh;
		// Precomputes non-convex collision data for this mesh.
		Physics.BakeMesh(mesh.GetInstanceID(), false);
		MeshRenderer rend = GetComponent<MeshRenderer>();
		rend.shadowCastingMode = ShadowCastingMode.Off;
		rend.receiveShadows = false;

		// Moves relative to the current transform by position, on top of the center already built
		// into the vertex coordinates.
		transform.Translate(position);
	}

	private Mesh CreateCubeMesh(Vector3 _center)
	{
		// Each face has its own four vertices, so corners are not shared and each face keeps flat
		// normals and a single color. Vertices 0–3 are at +z, 4–7 at −z, 8–11 at −x, 12–15 at +x,
		// 16–19 at +y and 20–23 at −y.
		Vector3[] vertices = new Vector3[24];

		// Устанавливаем позиции вершин для каждой грани
		vertices[0] = new Vector3(_center.x - 0.5f * cubeSize, _center.y - 0.5f * cubeSize, _center.z + 0.5f * cubeSize);
		vertices[1] = new Vector3(_center.x + 0.5f * cubeSize, _center.y - 0.5f * cubeSize, _center.z + 0.5f * cubeSize);
		vertices[2] = new Vector3(_center.x - 0.5f * cubeSize, _center.y + 0.5f * cubeSize, _center.z + 0.5f * cubeSize);
		vertices[3] = new Vector3(_center.x + 0.5f * cubeSize, _center.y + 0.5f * cubeSize, _center.z + 0.5f * cubeSize);
		vertices[4] = new Vector3(_center.x + 0.5f * cubeSize, _center.y - 0.5f * cubeSize, _center.z - 0.5f * cubeSize);
		vertices[5] = new Vector3(_center.x - 0.5f * cubeSize, _center.y - 0.5f * cubeSize, _center.z - 0.5f * cubeSize);
		vertices[6] = new Vector3(_center.x + 0.5f * cubeSize, _center.y + 0.5f * cubeSize, _center.z - 0.5f * cubeSize);
		vertices[7] = new Vector3(_center.x - 0.5f * cubeSize, _center.y + 0.5f * cubeSize, _center.z - 0.5f * cubeSize);
		vertices[8] = new Vector3(_center.x - 0.5f * cubeSize, _center.y - 0.5f * cubeSize, _center.z - 0.5f * cubeSize);
		vertices[9] = new Vector3(_center.x - 0.5f * cubeSize, _center.y - 0.5f * cubeSize, _center.z + 0.5f * cubeSize);
		vertices[10] = new Vector3(_center.x - 0.5f * cubeSize, _center.y + 0.5f * cubeSize, _center.z - 0.5f * cubeSize);
		vertices[11] = new Vector3(_center.x - 0.5f * cubeSize, _center.y + 0.5f * cubeSize, _center.z + 0.5f * cubeSize);
		vertices[12] = new Vector3(_center.x + 0.5f * cubeSize, _center.y - 0.5f * cubeSize, _center.z + 0.5f * cubeSize);
		vertices[13] = new Vector3(_center.x + 0.5f * cubeSize, _center.y - 0.5f * cubeSize, _center.z - 0.5f * cubeSize);
		vertices[14] = new Vector3(_center.x + 0.5f * cubeSize, _center.y + 0.5f * cubeSize, _center.z + 0.5f * cubeSize);
		vertices[15] = new Vector3(_center.x + 0.5f * cubeSize, _center.y + 0.5f * cubeSize, _center.z - 0.5f * cubeSize);
		vertices[16] = new Vector3(_center.x - 0.5f * cubeSize, _center.y + 0.5f * cubeSize, _center.z + 0.5f * cubeSize);
		vertices[17] = new Vector3(_center.x + 0.5f * cubeSize, _center.y + 0.5f * cubeSize, _center.z + 0.5f * cubeSize);
		vertices[18] = new Vector3(_center.x - 0.5f * cubeSize, _center.y + 0.5f * cubeSize, _center.z - 0.5f * cubeSize);
		vertices[19] = new Vector3(_center.x + 0.5f * cubeSize, _center.y + 0.5f * cubeSize, _center.z - 0.5f * cubeSize);
		vertices[20] = new Vector3(_center.x - 0.5f * cubeSize, _center.y - 0.5f * cubeSize, _center.z - 0.5f * cubeSize);
		vertices[21] = new Vector3(_center.x + 0.5f * cubeSize, _center.y - 0.5f * cubeSize, _center.z - 0.5f * cubeSize);
		vertices[22] = new Vector3(_center.x - 0.5f * cubeSize, _center.y - 0.5f * cubeSize, _center.z + 0.5f * cubeSize);
		vertices[23] = new Vector3(_center.x + 0.5f * cubeSize, _center.y - 0.5f * cubeSize, _center.z + 0.5f * cubeSize);

		// Создаем массив индексов треугольников
		int[] triangles = new int[36];
		// Each face becomes two triangles, (a, b, c) and (c, b, d), over its four vertices a–d;
		// the diagonal b–c is shared.
		triangles[0] = 0;
		triangles[1] = 1;
		triangles[2] = 2;
		triangles[3] = 2;
		triangles[4] = 1;
		triangles[5] = 3;
		triangles[6] = 4;
		triangles[7] = 5;
		triangles[8] = 6;
		triangles[9] = 6;
		triangles[10] = 5;
		triangles[11] = 7;
		triangles[12] = 8;
		triangles[13] = 9;
		triangles[14] = 10;
		triangles[15] = 10;
		triangles[16] = 9;
		triangles[17] = 11;
		triangles[18] = 12;
		triangles[19] = 13;
		triangles[20] = 14;
		triangles[21] = 14;
		triangles[22] = 13;
		triangles[23] = 15;
		triangles[24] = 16;
		triangles[25] = 17;
		triangles[26] = 18;
		triangles[27] = 18;
		triangles[28] = 17;
		triangles[29] = 19;
		triangles[30] = 20;
		triangles[31] = 21;
		triangles[32] = 22;
        triangles[33] = 22;
		triangles[34] = 21;
		triangles[35] = 23;
		
		// Устанавливаем цвет каждой грани
		Color[] colors = new Color[24];
		// Every face starts black; Draw replaces these colors later.
		for (int i = 0; i < 4; i++)
		{
			colors[i] = Color.black;
		}
		for (int i = 4; i < 8; i++)
		{
			colors[i] = Color.black;
		}
		for (int i = 8; i < 12; i++)
		{
			colors[i] = Color.black;
		}
		for (int i = 12; i < 16; i++)
		{
			colors[i] = Color.black;
		}
		for (int i = 16; i < 20; i++)
		{
			colors[i] = Color.black;
		}
		for (int i = 20; i < 24; i++)
		{
			colors[i] = Color.black;
		}

		Mesh mesh = new()
		{
			vertices = vertices,  // присваиваем координаты вершин
			triangles = triangles, // присваиваем массив индексов треугольников
			colors = colors  // присваиваем массив цветов
		};
		// Because no vertices are shared, each face's normals point straight out from that face.
		mesh.RecalculateNormals();

		return mesh;
	}

	public void ClearColors()
	{
		// All 18 channels become 0, so the next Draw paints every face black.
		for (int i = 0; i < 6; i++)
		{
			for (int j = 0; j < 3; j++)
			{
				_faces_colors[i, j] = 0;
			}
		}
	}

	public void Draw()
	{
		Color[] colors = new Color[24];

		// Row 0 colors the −z face (vertices 4–7). The rows do not follow vertex order: row 1
		// colors +x, row 2 +z, row 3 −x, row 4 −y and row 5 +y.
		Color c = new(_faces_colors[0, 0] / 256f,
				 	  _faces_colors[0, 1] / 256f,
					  _faces_colors[0, 2] / 256f);
		for (int i = 4; i < 8; i++)
		{
			colors[i] = c;
		}

		c = new(_faces_colors[1, 0] / 256f,
				_faces_colors[1, 1] / 256f,
				_faces_colors[1, 2] / 256f);
		for (int i = 12; i < 16; i++)
		{
			colors[i] = c;
		}

		c = new(_faces_colors[2, 0] / 256f,
				_faces_colors[2, 1] / 256f,
				_faces_colors[2, 2] / 256f);
		for (int i = 0; i < 4; i++)
		{
			colors[i] = c;
		}

		c = new(_faces_colors[3, 0] / 256f,
				_faces_colors[3, 1] / 256f,
				_faces_colors[3, 2] / 256f);
		for (int i = 8; i < 12; i++)
		{
			colors[i] = c;
		}

		c = new(_faces_colors[4, 0] / 256f,
				_faces_colors[4, 1] / 256f,
				_faces_colors[4, 2] / 256f);
		for (int i = 20; i < 24; i++)
		{
			colors[i] = c;
		}

		c = new(_faces_colors[5, 0] / 256f,
				_faces_colors[5, 1] / 256f,
				_faces_colors[5, 2] / 256f);
		for (int i = 16; i < 20; i++)
		{
			colors[i] = c;
		}

		// The array holds 24 entries to match the vertex count, and the line mesh from ShowRim
		// also keeps those 24 vertices.
		gameObject.GetComponent<MeshFilter>().mesh.colors = colors;
	}

	public void ShowRim()
	{
		MeshFilter meshFilter = GetComponent<MeshFilter>();
		Mesh originalMesh = meshFilter.sharedMesh;

		// Edges used by only one triangle are kept. On face 0, with triangles (0,1,2) and (2,1,3),
		// edge 1–2 is counted twice and dropped, while 0–1, 0–2, 1–3 and 2–3 are counted once. The
		// result is a square outline for each face.
		int[] originalTriangles = originalMesh.triangles;
		Vector3[] originalVertices = originalMesh.vertices;

		Dictionary<Edge, int> edgeCount = new();
		for (int i = 0; i < originalTriangles.Length; i += 3)
		{
			int v1 = originalTriangles[i];
			int v2 = originalTriangles[i + 1];
			int v3 = originalTriangles[i + 2];

			AddEdge(edgeCount, new Edge(v1, v2));
			AddEdge(edgeCount, new Edge(v2, v3));
			AddEdge(edgeCount, new Edge(v3, v1));
		}

		List<int> lineIndices = new();
		foreach (KeyValuePair<Edge, int> edge in edgeCount)
		{
			if (edge.Value == 1)
			{
				lineIndices.Add(edge.Key.VertexIndex1);
				lineIndices.Add(edge.Key.VertexIndex2);
			}
		}

		// The line mesh reuses the original vertices, so its indices still point to the same
		// corners.
		Mesh lineMesh = new()
		{
			vertices = originalVertices
		};
		lineMesh.SetIndices(lineIndices.ToArray(), MeshTopology.Lines, 0);

		// Only the rendered mesh is replaced; the collider keeps the triangle mesh.
		meshFilter.mesh = lineMesh;
	}

	/// <summary>
	/// Counts how many triangles use each edge: the first time an edge appears its count is 1, and
	/// each later use adds one.
	/// </summary>
	private void AddEdge(Dictionary<Edge, int> edgeCount, Edge edge)
	{
		if (edgeCount.ContainsKey(edge)) edgeCount[edge]++;
		else edgeCount[edge] = 1;
	}

	/// <summary>
	/// An undirected vertex pair used as a dictionary key.
	/// </summary>
	private struct Edge
	{
		public int VertexIndex1;
		public int VertexIndex2;

        /// <summary>
        /// Stores the smaller index first, so Edge(2,1) and Edge(1,2) compare equal and share one
        /// count.
        /// </summary>
        public Edge(int v1, int v2)
		{
			if (v1 < v2)
			{
				VertexIndex1 = v1;
				VertexIndex2 = v2;
			}
			else
			{
				VertexIndex1 = v2;
				VertexIndex2 = v1;
			}
		}

		/// <summary>
		/// Edge (1,2) hashes to 7 + 26 = 33; equal edges always produce the same hash because the
		/// indices are ordered.
		/// </summary>
		public override int GetHashCode() => VertexIndex1 * 7 + VertexIndex2 * 13;

		public override bool Equals(object obj)
		{
			if (!(obj is Edge)) return false;
			Edge other = (Edge)obj;
			return VertexIndex1 == other.VertexIndex1 && VertexIndex2 == other.VertexIndex2;
		}
	}
}
