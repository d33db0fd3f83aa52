using UnityEngine;

/// <summary>
/// An upright quad of width x height whose middle is at center, built on its MeshFilter.
/// </summary>
public class VerticalQuad : MonoBehaviour {

	public float width = 1;
	public float height = 1;
	public Vector3 center;
	
	public virtual void Start(){
		float w = width/2;
		float h = height/2;
		
		Mesh mesh = new Mesh();
		mesh.vertices = new Vector3[]{
			center + new Vector3(-w, -h, 0),
			center + new Vector3( w, -h, 0),
			center + new Vector3( w,  h, 0),
			center + new Vector3(-w,  h, 0)
		};
		mesh.uv = new Vector2[]{ new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
		mesh.triangles = new int[]{ 0, 2, 1, 0, 3, 2 };
		GetComponent<MeshFilter>().mesh = mesh;
	}
}
