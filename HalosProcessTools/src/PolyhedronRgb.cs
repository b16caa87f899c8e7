/*
 * Builds the convex hull of packed RGB colors read from a semicolon-separated list, then
 * precomputes a 32×32×32 grid that maps each 8-wide color bin to the hull part nearest it.
 * SetFromString clears all state and grows the hull one color at a time: a point, a segment, a
 * flat two-sided triangle, then incremental growth in AddVertex. Only after that does it fill the
 * grid, so the grid goes stale if the lists change later. Vertices, edges and faces point at each
 * other and at the parent's lists; destroying an edge detaches it, and a vertex left with no edges
 * removes itself.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;


namespace HalosProcessTools
	{
	internal class PolyhedronRgb : PhRgbItem
		{
		internal List<VertexRgb> vertexList;
		internal List<EdgeRgb> edgeList;
		internal List<FaceRgb> faceList;

		/// <summary>
		/// One slot per color bin, addressed by the top five bits of red, green and blue; holds a
		/// face, edge or vertex, this for interior bins, or null for bins beyond reach.
		/// </summary>
		private PhRgbItem[] itemIndex;

		private const int binSize = 8;
		private const int size = 32;
		private const int halfBin = 4;
		/// <summary>
		/// 32 bins per channel, cubed: 32 &lt;&lt; 10 = 32768 slots.
		/// </summary>
		private const int binCount = size <<10;

		internal PolyhedronRgb ()
			{
			vertexList = new List<VertexRgb> ();
			edgeList = new List<EdgeRgb> ();
			faceList = new List<FaceRgb> ();
			itemIndex = new PhRgbItem [binCount];
			}

		internal void Clear ()
			{
			vertexList.Clear ();
			edgeList.Clear ();
			faceList.Clear ();
			// BuildItemsIndex writes a slot only when it finds a match and tests slots for null,
			// so stale entries must be wiped before rebuilding.
			Array.Clear (itemIndex, 0, itemIndex.Length);
			}

		internal void SetFromString (string colorsString, int maxDist)
			{
			Clear ();

			// An empty list leaves every slot null, so ProjectionPoint returns -1 and ProjDistSqr
			// int.MaxValue for any color.
			if (colorsString == "")
				{
				return;
				}

			BuildPolyhedron (colorsString);
			// Bins are classified by their center only; the extra bin width (8) exceeds the
			// distance from a bin center to its farthest corner (4·√3 ≈ 6.9).
			BuildItemsIndex (maxDist + binSize);
			}

		internal PhRgbItem GetNearItem (int rgb)
			{
			// Concatenates the top five bits of each channel: for 0x1A2B3C, red 26 → 3, green 43 →
			// 5, blue 60 → 7, giving 3<<10 | 5<<5 | 7 = 3239.
			return itemIndex [((rgb >> 9) & (31 << 10)) | ((rgb >> 6) & (31 << 5)) | ((rgb >> (binSize-5)) & 31)];
			}

		/// <summary>
		/// The membership rule follows the hull's stage: false with no vertex, equality with one,
		/// squared distance below 1 from the segment with two, and with faces p·normal ≥ nProd on
		/// every face.
		/// </summary>
		internal bool IsInside (P3 p)
			{
			switch (vertexList.Count)
				{
				case 0:
					return false;

				case 1:
					return vertexList [0] == p;

				case 2:
					return edgeList [0].Contains (p);

				default:

					foreach (FaceRgb tri in faceList)
						{
						// Face normals point into the hull, so a smaller product means outside; a
						// point exactly on a face plane counts only if it also falls within that
						// face's edge planes. With three vertices the two opposite faces admit
						// only coplanar points.
						long d = p * tri.normal;
						if (d < tri.nProd)
							{
							return false;
							}

						if (d == tri.nProd)
							{
							if (!tri.ProjectsInside (p))
								{
								return false;
								}
							}
						}

					return true;
				}
			}

		public int ProjectionPoint (int rgb)
			{
			// Answers from the bin, not the exact color: -1 when the bin is interior or beyond
			// reach, otherwise the owning part's projection.
			PhRgbItem item = GetNearItem (rgb);
			if (item == null || item == this)
				{
				return -1;
				}
			return item.ProjectionPoint (rgb);
			}

		public int ProjDistSqr (int rgb)
			{
			// Interior bins report 0 and bins beyond reach int.MaxValue.
			PhRgbItem item = GetNearItem (rgb);
			if (item == this)
				{
				return 0;
				}
			if (item == null)
				{
				return int.MaxValue;
				}
			return item.ProjDistSqr (rgb);
			}

		private void BuildPolyhedron (string colorsString)
			{
			// Tokens that don't parse as int, such as the empty one after a trailing ';', are
			// skipped.
			string[] split = colorsString.Split (';');
			foreach (string str in split)
				{
				if (int.TryParse (str, out int colVal))
					{
					P3 p = (P3)colVal;
					// Colors already inside the current hull add nothing, so every accepted color
					// enlarges it.
					if (!IsInside (p))
						{
						VertexRgb vtxRgb = new VertexRgb (this, colVal);
						switch (vertexList.Count)
							{
							case 0:
								vertexList.Add (vtxRgb);
								break;

							case 1:
								// A repeat of the lone vertex would give a zero-length edge, so it
								// is dropped.
								if (vertexList [0].DistSqr (colVal) == 0)
									{
									continue;
									}
								vertexList.Add (vtxRgb);
								edgeList.Add (new EdgeRgb (this, vertexList [0], vtxRgb));
								break;

							case 2:
								P3 v = (P3)vtxRgb - vertexList [0];
								// A zero cross product means the new color lies on the edge's
								// line, so the segment is only stretched. Example: ends (0,0,0)
								// and (10,0,0), new (15,0,0): v0 = 100, v1 = 225, v2 = 25, so
								// vertex1 is replaced; new (-5,0,0) gives v1 = 25, v2 = 225 and
								// replaces vertex0.
								if (((P3)edgeList [0] ^ v).M2 == 0)
									{
									long v0 = edgeList [0].M2;
									long v1 = v.M2;
									long v2 = ((P3)vtxRgb - vertexList [1]).M2;
									if (v2 > v0 && v2 > v1)
										{
										vertexList [0] = vtxRgb;
										edgeList [0] = new EdgeRgb (this, vtxRgb, vertexList [1]);
										}
									else
										{
										if (v1 > v0 && v1 > v0)
											{
											vertexList [1] = vtxRgb;
											edgeList [0] = new EdgeRgb (this, vertexList [0], vtxRgb);
											}
										}
									continue;
									}
								// Off the line, the triangle is stored as two faces listing the
								// same edges in opposite order, so their normals are opposite and
								// the hull is a two-sided flat shell.
								vertexList.Add (vtxRgb);
								edgeList.Add (new EdgeRgb (this, vertexList [0], vtxRgb));
								edgeList.Add (new EdgeRgb (this, vertexList [1], vtxRgb));
								faceList.Add (new FaceRgb (this, edgeList [0], edgeList [1], edgeList [2]));
								faceList.Add (new FaceRgb (this, edgeList [0], edgeList [2], edgeList [1]));
								break;

							default:
								AddVertex (vtxRgb);
								break;
							}
						}
					}
				}
			}

		/// <summary>
		/// Classifies every bin by its center, trying faces, then edges, then vertices, then the
		/// interior; the first match wins. Center example: i = 1091 (1&lt;&lt;10 | 2&lt;&lt;5 | 3)
		/// gives (12, 20, 28).
		/// </summary>
		private void BuildItemsIndex (int maxDist) 
			{
			int maxDistSqr = maxDist * maxDist;
			P3 p = new P3 ();
			for (int i = 0; i < binCount; i++)
				{
				p.X = (((i >> 7) & 248) | 4);
				p.Y = (((i >> 2) & 248) | 4);
				p.Z = (((i << 3) & 248) | 4);

				int j;
				foreach (FaceRgb face in faceList)
					{
					// d is nProd minus the product, non-negative on the outer side; comparing d²
					// with maxDistSqr·|normal|² checks the plane distance against maxDist without
					// dividing.
					long d = face.nProd - p * face.normal;
					if (d >= 0 && d * d <= maxDistSqr * face.normal.M2)
						{
						// The center must also lie within every edge plane of the face, that is
						// over the face itself rather than past one of its edges.
						for (j = 0; j < face.edgeList.Count; j++)
							{
							if (p * face.EdgePlane (j).normal > face.EdgePlane (j).nProd)
								{
								break;
								}
							}
						if (j == face.edgeList.Count)
							{
							itemIndex [i] = face;
							break;
							}
						}
					}

				if (itemIndex [i] == null)
					{
					foreach (EdgeRgb edge in edgeList)
						{
						// d.M2·edge.M2 − v² is the squared distance to the edge's line times
						// |edge|²; the vertex planes keep the center between the ends, and the
						// face planes keep it on the edge's side of each face. A missing face
						// plane, as on the lone segment, is not tested.
						P3 d = p - edge.vertex0;
						long v = d * edge;
						if (d.M2 * edge.M2 - v * v <= maxDistSqr * edge.M2 &&
								p * edge.vtx0Plane.normal >= edge.vtx0Plane.nProd &&
								p * edge.vtx1Plane.normal >= edge.vtx1Plane.nProd &&
								(edge.face0Plane == null || p * edge.face0Plane.normal >= edge.face0Plane.nProd) &&
								(edge.face1Plane == null || p * edge.face1Plane.normal >= edge.face1Plane.nProd))
							{
							itemIndex [i] = edge;
							break;
							}
						}

					if (itemIndex [i] == null)
						{
						foreach (VertexRgb vertex in vertexList)
							{
							if ((p - vertex).M2 <= maxDistSqr)
								{
								// A vertex owns the center only if it lies strictly behind the
								// vertex plane of every incident edge, beyond the vertex rather
								// than alongside an edge.
								for (j = 0; j < vertex.edgeList.Count; j++)
									{
									EdgeRgb edge = vertex.edgeList [j];
									PlaneRgb plane = edge.vertex0 == vertex ? edge.vtx0Plane : edge.vtx1Plane;
									if (p * plane.normal >= plane.nProd)
										{
										break;
										}
									}
								if (j == vertex.edgeList.Count)
									{
									itemIndex [i] = vertex;
									break;
									}
								}
							}

						// An interior exists only with more than three vertices; the flat triangle
						// has none.
						if (itemIndex [i] == null && vertexList.Count > 3)
							{
							// Any face with the center on its outer side leaves the slot null.
							for (j = 0; j < faceList.Count; j++)
								{
								FaceRgb face = faceList [j];
								if (p * face.normal < face.nProd)
									{
									break;
									}
								}
							if (j == faceList.Count)
								{
								itemIndex [i] = this;
								}
							}
						}
					}
				}
			}

		/// <summary>
		/// Incremental hull step for a color outside the hull: find one horizon edge, walk the
		/// whole horizon, delete faces that see the new vertex, fan new triangles from the horizon
		/// to it, then merge new faces that are coplanar with their neighbours.
		/// </summary>
		private void AddVertex (VertexRgb newVertex)
			{
			vertexList.Add (newVertex);

			EdgeRgb profileEdge = null;
			foreach (EdgeRgb edge in edgeList)
				{
				if (edge.IsProfile (newVertex))
					{
					profileEdge = edge;
					break;
					}
				}

			// Rotate to find boundary
			EdgeRgb edgeIni = profileEdge;
			// The walk starts at vertex0 when face0 sees the new vertex, else at vertex1; from
			// each horizon vertex it turns through adjacent faces until the next horizon edge,
			// collecting edges and vertices in matching order until it is back at the first edge
			// and vertex.
			VertexRgb vertexIni = (P3)newVertex * profileEdge.face0.normal < profileEdge.face0.nProd ? profileEdge.vertex0 : profileEdge.vertex1;
			List<EdgeRgb> profileEdges = new List<EdgeRgb> ();
			List<VertexRgb> profileVertices = new List<VertexRgb> ();
			VertexRgb profileVertex = vertexIni;
			do
				{
				profileEdges.Add (profileEdge);
				profileVertices.Add (profileVertex);
				profileVertex = profileVertex == profileEdge.vertex0 ? profileEdge.vertex1 : profileEdge.vertex0;
				do
					{
					profileEdge = profileEdge.vertex0 == profileVertex ? profileEdge.face1.NextEdge (profileEdge) : profileEdge.face0.NextEdge (profileEdge);
					}
				while (!profileEdge.IsProfile (newVertex));
				}
			while (profileVertex != vertexIni || profileEdge != edgeIni);

			// Remove profile faces
			for (int i = 0; i < faceList.Count; i++)
				{
				FaceRgb face = faceList [i];
				// Faces are removed when the new vertex is on or outside their plane, matching
				// IsProfile's treatment of Aligned; i-- compensates for Remove shifting the list.
				if ((P3)newVertex * face.normal <= face.nProd)
					{
					foreach (EdgeRgb edge in face.edgeList)
						{
						if (edge.face0 == face)
							{
							edge.face0 = null;
							}
						else
							{
							edge.face1 = null;
							}
						// Edges left without faces are destroyed unless they lie on the horizon,
						// where the new fan will attach.
						if (edge.face1 == null && edge.face0 == null && !profileEdges.Contains (edge))
							{
							edge.Destroy ();
							}
						}
					faceList.Remove (face);
					i--;
					}
				}

			// Add new edges and faces
			int newEdgesIni = edgeList.Count;
			// Spoke i joins profileVertices[i] to the new vertex; each triangle pairs horizon edge
			// i with spokes i+1 and i, and the last closes the fan with the first spoke.
			EdgeRgb previousEdge = edgeIni = new EdgeRgb (this, profileVertices [0], newVertex);
			edgeList.Add (edgeIni);
			for (int i = 0; i < profileVertices.Count - 1; i++)
				{
				VertexRgb v = profileVertices [i + 1];
				EdgeRgb edge = new EdgeRgb (this, v, newVertex);
				edgeList.Add (edge);
				faceList.Add (new FaceRgb (this, profileEdges [i], edge, previousEdge));
				previousEdge = edge;
				}
			faceList.Add (new FaceRgb (this, profileEdges [profileEdges.Count - 1], edgeIni, previousEdge));

			// Solve flat faces
			for (int i = newEdgesIni; i < edgeList.Count; i++)
				{
				profileEdge = edgeList [i];
				// When a new edge separates two faces with parallel, same-direction normals, face1
				// is folded into face0: the shared edge leaves face0 and face1's other edges take
				// its place, rebound to face0.
				if (profileEdge.IsFlat ())
					{
					FaceRgb face0 = profileEdge.face0;
					FaceRgb face1 = profileEdge.face1;
					int pos0 = face0.edgeList.IndexOf (profileEdge);
					int pos1 = face1.edgeList.IndexOf (profileEdge);
					face0.edgeList.RemoveAt (pos0);
					int aux = pos1;
					// Walking face1 backward from the shared edge and inserting each edge at the
					// same position leaves them in the order they follow it in face1: for [a, b,
					// S, c] the result is c, a, b.
					while (true)
						{
						aux = aux > 0 ? aux - 1 : profileEdge.face1.edgeList.Count - 1;
						if (aux == pos1)
							{
							break;
							}
						EdgeRgb edge = face1.edgeList [aux];
						if (edge.face0 == face1)
							{
							edge.face0 = face0;
							}
						else
							{
							edge.face1 = face0;
							}
						face0.edgeList.Insert (pos0, edge);
						}
					faceList.Remove (face1);
					profileEdge.Destroy ();
					// Destroy removes the edge from edgeList, so the index steps back.
					i--;
					}
				}
			}

		/// <summary>
		/// An edge stores its own vector vertex1 − vertex0 and bounding planes: one per end,
		/// perpendicular to the edge, and one per face, through the edge and perpendicular to that
		/// face.
		/// </summary>
		internal class EdgeRgb : P3, PhRgbItem
			{
			internal VertexRgb vertex0, vertex1;
			internal FaceRgb face0, face1;
			internal PolyhedronRgb parent;
			internal PlaneRgb vtx0Plane, vtx1Plane;
			internal PlaneRgb face0Plane, face1Plane;

			internal EdgeRgb (PolyhedronRgb parent, VertexRgb vertex0, VertexRgb vertex1)
				{
				this.X = vertex1.X - vertex0.X;
				this.Y = vertex1.Y - vertex0.Y;
				this.Z = vertex1.Z - vertex0.Z;
				this.parent = parent;
				this.vertex0 = vertex0;
				this.vertex0.AddEdge (this);
				this.vertex1 = vertex1;
				this.vertex1.AddEdge (this);
				// vtx0Plane faces toward vertex1 and vtx1Plane toward vertex0, so a point has
				// products ≥ nProd on both only if it projects between the ends.
				this.vtx0Plane = new PlaneRgb (vertex0, this);
				this.vtx1Plane = new PlaneRgb (vertex1, -this);
				}	

			internal P3 From (VertexRgb vtx)
				{
				return vtx == vertex0 ? this : -this;
				}

			internal PlaneRgb VtxPlane (VertexRgb vtx)
				{
				return vtx == vertex0 ? vtx0Plane : vtx1Plane;
				}

			internal void SetFace (FaceRgb face, EdgeRgb next)
				{
				// The edge goes to face0 when its vertex1 touches the next edge in the face's
				// order, otherwise to face1; the face plane uses the cross product of the edge
				// with that face's normal.
				if (vertex1 == next.vertex0 || vertex1 == next.vertex1)
					{
					face0 = face;
					face0Plane = new PlaneRgb (vertex0, this ^ face0.normal);
					}
				else
					{
					face1 = face;
					face1Plane = new PlaneRgb (vertex1, -this ^ face1.normal);
					}
				}

			internal PlaneRgb FacePlane (FaceRgb face)
				{
				return face == face0 ? face0Plane : face1Plane;
				}

			/// <summary>
			/// Moves the face to the other slot and reverses the stored plane in place.
			/// </summary>
			internal void ChangeFaceSense (FaceRgb face)
				{
				if (face == face0)
					{
					face0 = null;
					face1 = face;
					face1Plane = face0Plane;
					face1Plane.normal.Invert ();
					face1Plane.nProd = -face1Plane.nProd;
					}
				else
					{
					face1 = null;
					face0 = face;
					face0Plane = face1Plane;
					face0Plane.normal.Invert ();
					face0Plane.nProd = -face0Plane.nProd;
					}
				}

			internal VertexRgb Begin (FaceRgb face)
				{
				return face0 == face ? vertex0 : vertex1;
				}

			internal VertexRgb End (FaceRgb face)
				{
				return face0 == face ? vertex1 : vertex0;
				}

			internal void RemoveFace (FaceRgb face)
				{
				if (face0 == face)
					{
					face0 = null;
					}
				else
					{
					if (face1 == face)
						{
						face1 = null;
						}
					}
				// Detaching the last face destroys the edge.
				if (face1 == null && face0 == null)
					{
					Destroy ();
					}
				}

			internal void Destroy ()
				{
				vertex0.RemoveEdge (this);
				vertex1.RemoveEdge (this);
				parent.edgeList.Remove (this);
				}

			/// <summary>
			/// True when exactly one adjacent face has the point below or on its plane (Inside or
			/// Aligned) and the other strictly above (Outside), matching the faces AddVertex
			/// deletes. When both are aligned, opposite normals (the flat triangle) make it a
			/// horizon edge only if the point lies below face0Plane.
			/// </summary>
			internal bool IsProfile (P3 viewPoint)
				{
				FaceView v0 = face0.PointSide (viewPoint);
				FaceView v1 = face1.PointSide (viewPoint);
				switch (v0)
					{
					case FaceView.Inside:
						switch (v1)
							{
							case FaceView.Inside:
								return false;
							case FaceView.Outside:
								return true;
							default:
								return false;
							}
					case FaceView.Outside:
						switch (v1)
							{
							case FaceView.Inside:
								return true;
							case FaceView.Outside:
								return false;
							default:
								return true;
							}
					default:
						switch (v1)
							{
							case FaceView.Inside:
								return false;
							case FaceView.Outside:
								return true;
							default:
							if (face0.normal * face1.normal > 0)
								{
								return false;
								}
							return viewPoint * face0Plane.normal < face0Plane.nProd;
							}						
					}
				}

			/// <summary>
			/// Parallel normals pointing the same way mean the two faces are coplanar and can be
			/// merged.
			/// </summary>
			internal bool IsFlat ()
				{
				return (face0.normal ^ face1.normal) == 0 && face0.normal * face1.normal > 0;
				}

			internal bool IsInDomain (int rgb, int maxDistSqr)
				{
				P3 p1 = (P3)rgb;
				P3 p0 = rgb.Sub(vertex0);
				long k = p0 * this;
				// The first term compares the squared distance to the line, scaled by M2, with
				// maxDistSqr.
				return (p0.M2 * M2 - k * k < (maxDistSqr*M2)) &&
					p1 * vtx0Plane.normal >= vtx0Plane.nProd &&
					p1 * vtx1Plane.normal >= vtx1Plane.nProd &&
					p1 * face0Plane.normal >= face0Plane.nProd &&
					p1 * face1Plane.normal >= face1Plane.nProd;
				}

			internal bool IsInDomain (P3 p, int maxDistSqr)
				{
				P3 p0 = p - vertex0;
				long k = p0 * this;
				return (p0.M2 * M2 - k * k < (maxDistSqr * M2)) &&
					p * vtx0Plane.normal >= vtx0Plane.nProd &&
					p * vtx1Plane.normal >= vtx1Plane.nProd &&
					p * face0Plane.normal >= face0Plane.nProd &&
					p * face1Plane.normal >= face1Plane.nProd;
				}
			
			internal bool Contains (int p)
				{
				P3 v0 = p.Sub(vertex0);
				long k = v0 * this;
				if (k < 0)
					{
					return false;
					}

				if (k > M2)
					{
					return false;
					}
					
				// Requires the projection within [0, M2] and a squared distance to the line below
				// 1, v being that distance times M2.
				long v = v0.M2 * M2 - k * k;
				return v < M2;
				}

			internal bool Contains (P3 p)
				{
				P3 v0 = p - vertex0;
				long k = v0 * this;
				if (k < 0)
					{
					return false;
					}

				if (k > M2)
					{
					return false;
					}
					
				long v = v0.M2 * M2 - k * k;
				return v < M2;
				}

			/// <summary>
			/// Reports through next the neighbouring part whose plane the color fails first:
			/// vertex0, vertex1, face0, then face1.
			/// </summary>
			public bool IsInDomain (int rgb, ref PhRgbItem next)
				{
				P3 p = (P3)rgb;
				if (p * vtx0Plane.normal < vtx0Plane.nProd)
					{
					next = vertex0;
					return false;
					}
				if (p * vtx1Plane.normal < vtx1Plane.nProd)
					{
					next = vertex1;
					return false;
					}
				if (p * face0Plane.normal < face0Plane.nProd)
					{
					next = face0;
					return false;
					}

				if (p * face1Plane.normal < face1Plane.nProd)
					{
					next = face1;
					return false;
					}
				return true;
				}

			public int ProjectionPoint (int rgb)
				{
				long k0 = rgb.Sub (vertex0) * this;
				// k0/M2 is the fraction along the edge where the color projects; the result is not
				// clamped to the segment.
				P3 proj = Frac (k0, M2);
				return vertex0 + proj;
				}

			public int DistSqr (int rgb)
				{
				P3 v0 = rgb.Sub (vertex0);
				long k0 = v0 * this;

				if (k0 <= 0)
					{
					return (int)v0.M2;
					}
				if (k0 >= M2)
					{
					P3 p = rgb.Sub (vertex1);
					return (int)p.M2;
					}
				// Squared distance to the segment, with the ends clamped to the vertices;
				// otherwise v0.M2 minus k0²/M2 rounded to nearest, e.g. k0 = 5, M2 = 4 gives (25 +
				// 2) / 4 = 6.
				long h = v0.M2 - (k0 * k0 + (M2>>1)) / M2;
				return (int)h;
				}

			public int ProjDistSqr (int rgb)
				{
				P3 v0 = rgb.Sub (vertex0);
				long k0 = v0 * this;

				// Same formula without clamping, so it measures to the infinite line.
				long h = v0.M2 - (k0 * k0 + (M2 >> 1)) / M2;
				return (int)h;
				}
			}

		/// <summary>
		/// A face is a plane through its first edge's vertex0 plus its cyclic edge list.
		/// </summary>
		internal class FaceRgb : PlaneRgb, PhRgbItem
			{
			internal PolyhedronRgb Parent;
			internal List<EdgeRgb> edgeList;
			internal int normalM;

			/// <summary>
			/// The cross product order depends on whether edge0 and edge1 chain head to tail, so
			/// listing the same edges in reverse order flips the normal.
			/// </summary>
			internal FaceRgb (PolyhedronRgb parent, EdgeRgb edge0, EdgeRgb edge1, EdgeRgb edge2)
				: base (edge0.vertex0, (edge0.vertex1 == edge1.vertex0 || edge0.vertex0 == edge1.vertex1) ? edge0 ^ edge1 : edge1 ^ edge0)
				{
				this.Parent = parent;
				edgeList = new List<EdgeRgb> ();
				edgeList.Add (edge0);
				edgeList.Add (edge1);
				edgeList.Add (edge2);
				edge0.SetFace (this, edge1);
				edge1.SetFace (this, edge2);
				edge2.SetFace (this, edge0);
				// Integer upper bound on the normal's length: M2 = 50 gives 7 + 1 = 8.
				normalM = (int)Math.Sqrt (normal.M2) + 1;
				}
			
			internal VertexRgb EdgeVertex (int edgeIdx)
				{
				return edgeList [edgeIdx].Begin (this);
				}

			internal P3 EdgeSide (int edgeIdx)
				{
				return edgeList [edgeIdx].End (this) - edgeList [edgeIdx].Begin (this);
				}

			internal PlaneRgb EdgePlane (int edgeIdx)
				{
				return edgeList [edgeIdx].FacePlane (this);
				}

			internal FaceView PointSide (P3 viewPoint)
				{
				// Inside means a product below nProd, the side IsInside treats as outside the
				// hull.
				long d = viewPoint * normal;
				if (d < nProd)
					{
					return FaceView.Inside;
					}
				else if (d > nProd)
						{
						return FaceView.Outside;
						}
					else
						{
						return FaceView.Aligned;
						}
				}

			internal bool IsOutside (P3 p)
				{
				long d = p * normal;
				return d < nProd;
				}

			internal EdgeRgb NextEdge (EdgeRgb edge)
				{
				// Cyclic successor; an edge not in the list gives IndexOf −1 and thus the first
				// edge.
				int pos = edgeList.IndexOf (edge) + 1;
				if (pos == edgeList.Count)
					{
					pos = 0;
					}
				return edgeList [pos];
				}

			internal bool IsInDomain (P3 p)
				{
				return p * normal <= nProd &&
						p * EdgePlane (0).normal <= EdgePlane (0).nProd &&
						p * EdgePlane (1).normal <= EdgePlane (1).nProd &&
						p * EdgePlane (2).normal <= EdgePlane (2).nProd;
				}

			internal bool ProjectsInside (P3 p)
				{
				// True when no edge plane has the point beyond it.
				for (int i = 0; i < edgeList.Count; i++)
					{
					PlaneRgb plane = EdgePlane (i);
					if (p * plane.normal > plane.nProd)
						{
						return false;
						}
					}
				return true;
				}

			public bool IsInDomain (P3 p, int maxDistSqr)
				{
				// Like the grid's face test but strict against maxDist and the edge planes.
				long d = nProd - p * this.normal;
				if (d < 0 || d * d >= maxDistSqr * this.normal.M2)
					{
					return false;
					}

				for (int i = 0; i < edgeList.Count; i++)
					{
					if (p * EdgePlane(i).normal >= EdgePlane(i).nProd)
						{
						return false;
						}
					}
				return true;
				}
			public int ProjectionPoint (int rgb)
				{
				P3 p = (P3)rgb;
				// k/M2 scales the normal so the color moves onto the face plane.
				long k = normal * (EdgeVertex (0) - p);
				return p + normal.Frac (k, normal.M2);
				}

			public int ProjDistSqr (int rgb)
				{
				if (normal.M2 == 0)
					{
					return 0;
					}
				long d = nProd - rgb.DotProd (normal);
				// Squared plane distance, truncated by integer division; a zero normal yields 0.
				return (int)(d * d / normal.M2);
				}
			}

		/// <summary>
		/// nProd is the plane constant point·normal; oct packs the normal's negative signs, X bit
		/// 0, Y bit 1, Z bit 2: (-1, 2, -3) gives 5.
		/// </summary>
		[DebuggerDisplay ("{normal.X}, {normal.Y}, {normal.Z}")]
		internal class PlaneRgb
			{
			internal P3 normal;
			internal long nProd;
			internal int oct;

			internal PlaneRgb (P3 point, P3 normal)
				{
				this.normal = normal;
				nProd = point * normal;
				oct = 0;
				if (normal.X < 0)
					{
					oct |= (1 << 0);
					}
				if (normal.Y < 0)
					{
					oct |= (1 << 1);
					}
				if (normal.Z < 0)
					{
					oct |= (1 << 2);
					}
				}

			internal void Init(P3 point, P3 normal)
				{
				// Unlike the constructor, rejects a zero normal.
				if (normal.M2 == 0)
					{
					throw new ApplicationException ();
					}
				this.normal = normal;
				nProd = point * normal;
				oct = 0;
				if (normal.X < 0)
					{
					oct |= (1 << 0);
					}
				if (normal.Y < 0)
					{
					oct |= (1 << 1);
					}
				if (normal.Z < 0)
					{
					oct |= (1 << 2);
					}
				}

			internal void Invert ()
				{
				// Negating both normal and nProd keeps the same plane with the other side
				// positive; oct is recomputed.
				normal.Invert ();
				nProd = -nProd;
				oct = 0;
				if (normal.X < 0)
					{
					oct |= (1 << 0);
					}
				if (normal.Y < 0)
					{
					oct |= (1 << 1);
					}
				if (normal.Z < 0)
					{
					oct |= (1 << 2);
					}
				}
			}

		/// <summary>
		/// A hull vertex; edgeList holds its incident edges and empties as they are destroyed.
		/// </summary>
		internal class VertexRgb : P3, PhRgbItem
			{
			internal PolyhedronRgb parent;
			internal List<EdgeRgb> edgeList;

			internal VertexRgb (PolyhedronRgb parent, int rgb)
				: base (rgb)
				{
				this.parent = parent;
				edgeList = new List<EdgeRgb> ();
				}

			internal void AddEdge (EdgeRgb edge)
				{
				edgeList.Add (edge);
				}

			internal EdgeRgb NextEdge (EdgeRgb edge)
				{
				return edge.vertex0 == this ? edge.face1.NextEdge (edge) : edge.face0.NextEdge (edge);
				}

			internal void RemoveEdge (EdgeRgb edge)
				{
				edgeList.Remove (edge);
				// A vertex whose last edge goes removes itself from the hull.
				if (edgeList.Count == 0)
					{
					Destroy ();
					}
				}

			internal void Destroy ()
				{
				parent.vertexList.Remove (this);
				}

			internal bool IsInDomain (int rgb, int maxDistSqr)
				{
				P3 p = (P3)rgb;
				// Within maxDist and not past any incident edge's vertex plane.
				long d = (p - this).M2;
				if (d > maxDistSqr)
					{
					return false;
					}

				foreach (EdgeRgb edge in edgeList)
					{
					PlaneRgb plane = edge.VtxPlane (this);
					if (p * plane.normal > plane.nProd)
						{
						return false;
						}
					}
				return true;
				}

			internal bool IsInDomain (P3 p, int maxDistSqr)
				{
				long d = (p - this).M2;
				if (d > maxDistSqr)
					{
					return false;
					}

				foreach (EdgeRgb edge in edgeList)
					{
					PlaneRgb plane = edge.VtxPlane (this);
					if (p * plane.normal > plane.nProd)
						{
						return false;
						}
					}
				return true;
				}

			public bool IsInDomain (P3 p, ref PhRgbItem next)
				{
				foreach (EdgeRgb edge in edgeList)
					{
					PlaneRgb plane = edge.vertex0 == this ? edge.vtx0Plane : edge.vtx1Plane;
					if (p * plane.normal > plane.nProd)
						{
						next = edge;						
						return false;
						}
					}
				return true;
				}

			public int ProjectionPoint (int rgb)
				{
				// A vertex projects every color onto itself.
				return this;
				}

			public int NearerPoint (int rgb)
				{
				return this;
				}

			public int ProjDistSqr (int rgb)
				{
				return (int)(rgb.Sub (this)).M2;
				}

			public int DistSqr (int rgb)
				{
				return (int)(rgb.Sub (this)).M2;
				}
			}

		internal enum FaceView
			{
			Inside,
			Outside,
			Aligned
			}
		}
	}
