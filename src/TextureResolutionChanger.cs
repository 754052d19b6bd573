/*
 * At start-up, puts HighResTex into the named material slot when the screen is at least
 * MaxResWidth pixels wide.
 */
using UnityEngine;

public class TextureResolutionChanger : MonoBehaviour
{
    public Texture HighResTex;
    public string TextureName = "_MainTex";
    public int MaxResWidth = 1920;
   
	void Awake()
    {
        if (Screen.width >= MaxResWidth)
        {
            renderer.material.SetTexture(TextureName, HighResTex);
        }
    }
}
