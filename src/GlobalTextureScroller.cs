/*
 * Scrolls each listed material's main texture every physics step at that entry's own rate, keeping
 * the running offset in the entry; the object survives scene loads.
 */
using System;
using UnityEngine;

public class GlobalTextureScroller : MonoBehaviour
{

    public ScrollingMaterial[] scrollingMaterials = new ScrollingMaterial[1];

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    void FixedUpdate()
    {
        foreach (ScrollingMaterial mat in scrollingMaterials)
        {
            // The % 1 wrap keeps offsets below one: 0.99 plus 0.02 gives 0.01.
            mat._offset = new Vector2((mat._offset.x + (mat.TextureAnimationRate.x*Time.deltaTime))%1f, (mat._offset.y + (mat.TextureAnimationRate.y*Time.deltaTime))%1f);
            mat.MyMaterial.SetTextureOffset("_MainTex", mat._offset);
        }
    }
}

  [Serializable]
    public class ScrollingMaterial
{
    public Material MyMaterial;
    public Vector2 TextureAnimationRate = new Vector2(1.0f, 0.0f);
    public Vector2 _offset = new Vector2(0.0f, 0.0f);
    
}
