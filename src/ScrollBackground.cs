/*
 * Scrolls this mesh's main texture sideways at scroll_Speed units per second of Time.time, which
 * is scaled, so scrolling stops while paused.
 */
using UnityEngine;

public class ScrollBackground : MonoBehaviour
{
    public float scroll_Speed = 1f;
    private MeshRenderer mesh_Renderer;
    private float x_Scroll;
        
    //---------------texture

    void Awake()
    {
        mesh_Renderer = GetComponent<MeshRenderer>();
    }


    // Update is called once per frame
    void Update()
    {
        Scroll();
    }

    void Scroll()
    {
        x_Scroll = Time.time * scroll_Speed;
        Vector2 offset = new Vector2(x_Scroll, 0);
        
        // sharedMaterial is the material asset itself, so every renderer using it scrolls too, and
        // in the Editor the offset is written to the asset.
        mesh_Renderer.sharedMaterial.SetTextureOffset("_MainTex", offset);
    }
}
