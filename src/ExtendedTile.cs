/*
 * Sets the renderer's material tiling once at Start, for example repeating the texture 10 times
 * along each axis by default, and then removes this component.
 */
using UnityEngine;

public class ExtendedTile : MonoBehaviour 
{
	public float TexureScaleX=10;
	public float TextureScaleY=10;
	
	// Use this for initialization
	void Start () 
	{
		renderer.material.mainTextureScale=new Vector2(TexureScaleX,TextureScaleY);
		
		Destroy(this);
	}
	
}
