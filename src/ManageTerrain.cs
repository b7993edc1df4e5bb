/*
 * Once at start, rebuilds the active terrain's heightmap by casting a vertical ray down at each
 * heightmap sample position. Where the ray strikes a collider named "terr", the height of that hit
 * is copied into the sample.
 */
using UnityEngine;

public class ManageTerrain : MonoBehaviour {

	// Use this for initialization
	void  Start (){
		RaycastHit[] hit;
	int heightmapWidth = Terrain.activeTerrain.terrainData.heightmapWidth;
	int heightmapHeight = Terrain.activeTerrain.terrainData.heightmapHeight;
	// Gives the world spacing between samples: n samples span n-1 gaps, so a 1000-wide terrain
	// with 513 samples gives 1000/512, about 1.95 units.
	float width = Terrain.activeTerrain.terrainData.size.x / (heightmapWidth - 1); 
	float height = Terrain.activeTerrain.terrainData.size.z / (heightmapHeight - 1);
	float[,] heights = Terrain.activeTerrain.terrainData.GetHeights (0, 0, heightmapWidth, heightmapHeight);
	int raycastLen = 5000; //The length of the rays
	
	
	for(int w =0; w < heightmapWidth; w++){
	for(int h =0; h < heightmapHeight; h++){
	// Rays start at raycastLen and reach down raycastLen, so only hits between world heights 0 and
	// 5000 count.
	hit = Physics.RaycastAll(new Vector3(h*width, raycastLen, w*height), new Vector3(0,-1f,0), raycastLen);
	for(int i =0; i < hit.Length; i++){
		RaycastHit hitInfo = hit[i];
		Object c = hitInfo.collider;
		if(c.name == "terr"){
		print("hola");
		// Dividing by size.y gives the 0..1 range SetHeights takes; a hit at y 50 on a 200-high
		// terrain stores 0.25. If a ray hits "terr" more than once, the last such hit in the array
		// is kept.
		heights[w, h] = hitInfo.point.y / Terrain.activeTerrain.terrainData.size.y;
		}
		}
	
	}
	}
	
	
	
	Terrain.activeTerrain.terrainData.SetHeights(0, 0, heights);
	
	
	}
}
