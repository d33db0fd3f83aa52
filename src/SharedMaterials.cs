/*
 * Animates shared materials every physics step. Both boost textures slide by 0.05 in x, the two
 * foam textures drift 0.005 in y in opposite directions, and the flame tint alpha flickers
 * randomly between 0.6 and 1. Because the materials are shared, every renderer using one of them
 * animates in step, and Start resets three of the offsets to zero.
 */
using UnityEngine;

public class SharedMaterials : MonoBehaviour {
	
	public Material islandFoamMaterial;
	public Material genericFoamMaterial;
	public Material speedBoostMaterial;
	public Material jumpBoostMaterial;
	public Material electricityMaterial;
	public Material flameMaterial;

	void Start () {
		islandFoamMaterial.mainTextureOffset = Vector2.zero;
		speedBoostMaterial.mainTextureOffset = Vector2.zero;
		jumpBoostMaterial.mainTextureOffset = Vector2.zero;
	}
	
	void FixedUpdate () {
        
		Vector2 o;
        
		o = jumpBoostMaterial.mainTextureOffset;
		o.x += 0.05f;
		jumpBoostMaterial.mainTextureOffset = o;

		o = speedBoostMaterial.mainTextureOffset;
		o.x += 0.05f;
		speedBoostMaterial.mainTextureOffset = o;
		
		o = islandFoamMaterial.mainTextureOffset;
		o.y -= 0.005f;
		islandFoamMaterial.mainTextureOffset = o;
		
		o = genericFoamMaterial.mainTextureOffset;
		o.y += 0.005f;
		genericFoamMaterial.mainTextureOffset = o;

		Color c = flameMaterial.GetColor("_TintColor");
		c.a = Random.Range(0.6f, 1f);
		flameMaterial.SetColor("_TintColor", c);
	}
}
