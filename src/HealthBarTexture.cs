/*
 * Shows a health bar on a quad by pointing its four UVs at one row of a 256-px texture. The rows
 * are 11 px high and spaced 13 px apart, with a 2-px margin. Each checkHitP call shows the row for
 * index and then steps index down, starting from 11. The renderer starts hidden until SetVisible
 * is called, and a coroutine turns the quad toward the main camera every 0.5 s. The mesh must have
 * exactly four vertices, because the UV array must match the vertex count.
 */
using UnityEngine;
using System.Collections;

public class HealthBarTexture : MonoBehaviour {

	private float offset = 2.0f;

	private float heightOfOne = 11.0f;

	private float widthOfOne = 249.0f;

	private int texRes = 256;
	
	public int index = 11;

	private Camera cam;

	private Mesh mesh;

	private float x2;

	private Vector2 texPos1 = new Vector2();
	private Vector2 texPos2 = new Vector2();
	private Vector2 texPos3 = new Vector2();
	private Vector2 texPos4 = new Vector2();

	private Vector2[] uv = new Vector2[4];

	private void Start(){
		gameObject.renderer.enabled = false;
		// (2 + 249) / 256 is about 0.980, the right edge of every row.
		x2 = (offset + widthOfOne) / texRes;
		mesh = gameObject.GetComponent<MeshFilter> ().mesh;
		checkHitP ();
		StartCoroutine (LookAtCamera ());
	}

	public void ResetHealth () {
		index = 11;
		gameObject.renderer.enabled = false;
		x2 = (offset + widthOfOne) / texRes;
		mesh = gameObject.GetComponent<MeshFilter> ().mesh;
		checkHitP ();
	}

	public void checkHitP(){
		// Updates stop once index reaches -1, so at most 12 rows (11 down to 0) are shown.
		if (index != -1) {
			mesh.uv = SetUV ();
			index --;
		}
	}

	private Vector2[] SetUV () {
		
		// Upper left vertex.
		texPos1.Set (offset/texRes,(texRes - (index * (heightOfOne + offset)))/texRes);
		// Upper right vertex.
		texPos2.Set (x2,(texRes - (index * (heightOfOne + offset)))/texRes);
		// Lower left vertex.
		texPos3.Set (offset/texRes,(texRes - (index * offset + ((index-1) * heightOfOne)))/texRes);
		// Lower right vertex.
		texPos4.Set (x2,(texRes - (index * offset + ((index-1) * heightOfOne)))/texRes);

		// Fill texture coordinates array.
		uv [0] = texPos1;	
		uv [1] = texPos2;	
		uv [2] = texPos3;	
		uv [3] = texPos4;	

		return uv;
		
	}

	public void SetVisible(bool vis){
		gameObject.renderer.enabled = vis;
	}
	
	IEnumerator LookAtCamera () {
		// Skips one frame before the first camera lookup.
		yield return null;
		while (true) {
			if (cam != null) {
				transform.LookAt (cam.transform.position);
			} else {
				// Tries again every 0.5 s until Camera.main is available.
				cam = Camera.main;
			}
			yield return new WaitForSeconds(0.5f);
		}
	}
}
