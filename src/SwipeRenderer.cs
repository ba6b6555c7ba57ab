using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Swipe trail renderer.
/// </summary>
public class SwipeRenderer : SingletonScript<SwipeRenderer> {
	public Material material;

	[System.Serializable]
	public class Point {
		public Vector3 position;
		public bool lineBreak;
		public float size;
	}
	
	List<Point> points;

	GameObject trailObject;
	MeshFilter meshFilter;

	public bool emit = true;

	public float uvLengthScale = 0.01f;
	public bool higherQualityUVs = true;

	bool lastFrameEmit = true;

	Transform cameraTransform;

	float deltaTime;

	void Awake() {
		points = new List<Point>();

		//The swipe is rendered in the UI view. If the UI camera is present, save it as this variable so that we can use it to setup the trail mesh.
		cameraTransform = GameObject.FindWithTag("UICamera").camera.transform;
		
		// Vertices are built from world positions, so the trail object sits unparented at the
		// origin with identity rotation and unit scale.
		trailObject = new GameObject("Trail (" + gameObject.name + ")");
		trailObject.transform.parent = null;
		trailObject.transform.position = Vector3.zero;
		trailObject.transform.rotation = Quaternion.identity;
		trailObject.transform.localScale = Vector3.one;
		// Shares this layer so the same camera culling renders the trail.
		trailObject.layer = gameObject.layer;
		
		meshFilter = trailObject.AddComponent(typeof(MeshFilter)) as MeshFilter;
		trailObject.AddComponent(typeof(MeshRenderer));
		
		trailObject.renderer.material = material;
		// Reading renderer.material gives the trail its own material instance; queue 3001 draws
		// after the default transparent queue of 3000.
		trailObject.renderer.material.renderQueue = 3001;
	}

	void Start() {
		// The trail stays hidden until Show; points are still collected and the mesh rebuilt
		// meanwhile.
		Hide();
	}

	void LateUpdate() {
		UpdatePoints();

		// Rebuilds once more than 5 ms of unscaled time has built up.
		if((emit && !lastFrameEmit) || deltaTime > 0.005f) {
			RebuildMesh();
			deltaTime = 0f;
		} else {
			// Dividing by timeScale gives unscaled time, so slow motion does not slow the trail's
			// refresh.
			deltaTime += Time.deltaTime / Time.timeScale;
		}
	}

	//Adds a point to the path as long as emission is on. We check if the last point is very close to the new point to keep the mesh tidy.
	//This function also fades out and destroyes old points automatically.
	void UpdatePoints() {
		if(emit) {
			// Splitting runs before this frame's point is added, so the gap to the newest point is
			// filled on the next frame.
			if(points.Count > 2) {
				SplitLine();
			}

			Point p = new Point();
			p.position = transform.position;
			p.size = 0.12f;
			points.Add(p);
		}
		if(!emit && lastFrameEmit && points.Count > 0) {
			// Marks the stroke's end so the next stroke is not joined to it.
			points[points.Count-1].lineBreak = true;
		}

		lastFrameEmit = emit;

		// RebuildMesh sets sizes below 0.001 to zero, so faded points are dropped here on the
		// following frame.
		points.RemoveAll(p => p.size < 0.001f);
	}

	//Adds a new point between each existing two points if the distance betwen them is greater than a specified length.
	//Repeats the process recursively until no new points were added during an iteration.
	void SplitLine() {
		// Each insertion restarts the scan from the start, one recursion level per inserted point.
		// A 0.2 gap gets three midpoints, leaving four 0.05 segments, since equal lengths are not
		// split.
		float splitLength = 0.05f;
		bool splitOccurred = false;
		
		for (int i = 1; i < points.Count; i++) {
			// Compares squared lengths to avoid a square root.
			float d = (points[i].position - points[i-1].position).sqrMagnitude;
			if(d > splitLength * splitLength) {

				Point p2 = new Point();
				p2.position = (points[i].position + points[i-1].position) * 0.5f;
				p2.size = (points[i].size + points[i-1].size) * 0.5f;

				points.Insert(i, p2);
				
				splitOccurred = true;
				break;
			}
		}
		
		if (splitOccurred) {
			SplitLine();
		}
	}

	// Calculates all the vertex and uv points and rebuilds the trail mesh.
	// The mesh is always created facing the camera.
	void RebuildMesh() {
		// A single point cannot form a face, so the mesh is emptied.
		if(points.Count <= 1) {
			meshFilter.mesh.Clear();
			return;
		}
		
		// Two vertices per point, and six indices (two triangles) per segment between neighbours.
		Vector3[] newVertices = new Vector3[points.Count * 2];
		Vector2[] newUVs = new Vector2[points.Count * 2];
		int[] newTriangles = new int[(points.Count - 1)*6];
		Color[] newColors = new Color[points.Count * 2];

		int counter = 0;
		
		float distanceFromStart = 0.0f;

		foreach(Point p in points) {
			Color c = Color.white;
			float size = p.size;

			//Find the direction between the point and the one before/after it, this tells us what direction it's heading.
			Vector3 directionBetweenPoints = Vector3.zero;
			if(counter == 0) {
				// The first point has no predecessor, so it takes its direction from the next one.
				directionBetweenPoints = points[counter+1].position - p.position;
			} else {
				directionBetweenPoints = p.position - points[counter-1].position;
			}

			//Find the direction towards the camera.
			Vector3 directionToCamera = cameraTransform.position - p.position;

			//Calculate a vector that's perpendicular to both the direction towards the camera and the direction towards the next/last point.
			//This is the direction that gives the trail its width.
			Vector3 widthDirection = Vector3.Cross(directionBetweenPoints, directionToCamera);
			// If a point coincides with its neighbour the cross product is zero, so both its
			// vertices collapse onto it and the ribbon has no width there.
			Vector3 normal = widthDirection.normalized;
			
			// Add the vertex positions and UVs. The UVs are calculated using the distance from the start point, this makes
			// the uv repeat nicely whilst preserving stretching.
			newVertices[counter*2] = p.position + normal*(size*0.5f);
			newVertices[counter*2+1] = p.position + -normal*(size*0.5f);

			newColors[counter*2] = newColors[counter*2 + 1] = c;

			// u grows with distance along the trail; with uvLengthScale 0.01 the texture repeats
			// every 100 units.
			newUVs[counter*2] = new Vector2(distanceFromStart * uvLengthScale, 0.0f);
			newUVs[counter*2+1] = new Vector2(distanceFromStart * uvLengthScale, 1.0f);
			
			//If this isn't the first point and it isn't a break, then add the triangles forming the face between this point and the previous one to the mesh.
			if(counter > 0 && !points[counter-1].lineBreak) {
				if(higherQualityUVs) {
					distanceFromStart += (p.position - points[counter-1].position).magnitude;
				} else {
					// Squared lengths skip the square root, but u is then not proportional to
					// distance, so texture spacing varies with segment length.
					distanceFromStart += (p.position - points[counter-1].position).sqrMagnitude;
				}

				newTriangles[(counter-1)*6+0] = counter * 2 - 2;
				newTriangles[(counter-1)*6+1] = counter * 2 - 1;
				newTriangles[(counter-1)*6+2] = counter * 2;
				newTriangles[(counter-1)*6+3] = counter * 2 + 1;
				newTriangles[(counter-1)*6+4] = counter * 2;
				newTriangles[(counter-1)*6+5] = counter * 2 - 1;
			}

			counter ++;

			//Shrink each point towards zero. This makes the trail shrink whilst preserving its shape.
			// The unscaled time since the last rebuild is the frames added up in deltaTime plus this one.
			p.size -= (deltaTime + Time.deltaTime / Time.timeScale) * 0.4f;
			if(p.size < 0.001f) {
				p.size = 0f;
			}
		}
		
		Mesh mesh = meshFilter.mesh;
		// Clearing first avoids assigning vertices that mismatch the old triangle indices.
		mesh.Clear();
		
		mesh.vertices = newVertices;
		mesh.colors = newColors;
		mesh.uv = newUVs;
		mesh.triangles = newTriangles;
	}

	//Shows the trail mesh.
	public void Show() {
		trailObject.renderer.enabled = true;
	}

	//Hides the trail mesh.
	public void Hide() {
		trailObject.renderer.enabled = false;
	}

	/// <summary>
	/// The trail object is unparented, so it must be destroyed explicitly.
	/// </summary>
	void OnDestroy() {
		Destroy(trailObject);
		Destroy(gameObject);
	}
}
