using UnityEngine;

public class SphereMirror : MonoBehaviour {
	// Use this for initialization
	void Start () 
	{
		Vector2[] uvs = this.transform.GetComponent<MeshFilter>().mesh.uv;
		for (int i=0;i<uvs.Length;i++)
		{
			// Mirrors each u coordinate (0.25 becomes 0.75) so the texture reads correctly when
			// viewed from inside the sphere.
			uvs[i]=new Vector2(1-uvs[i].x,uvs[i].y);
		}
		
		this.transform.GetComponent<MeshFilter>().mesh.uv=uvs;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
