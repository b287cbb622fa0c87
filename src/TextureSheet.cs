using UnityEngine;

/*
 * 
 *  Per afegir a qualsevol textura animada o esferes de particules "especials" que utilitzin shaders animats
 *  
 * */

public class TextureSheet : MonoBehaviour
{
    int index;
    Vector2 size;
    Vector2 offset;
    Renderer renderer;

    public int uvTileY = 2;
    public int uvTileX = 2;
    public int fps = 30;

    // Use this for initialization
    void Start()
    {
        renderer = GetComponent<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // The frame is time × fps modulo the tile count. On a 2×2 sheet at 30 fps, t = 0.1 s gives
        // index 3, so u 1, v 1 and offset (0.5, 0).
        index = (int)(Time.time * fps);
        index %= uvTileY * uvTileX;

        size = new Vector2(1 / (float)uvTileX, 1 / (float)uvTileY);
        int uIndex = index % uvTileX;
        int vIndex = index / uvTileX;

        // Rows are counted from the top, because UV v = 0 is the bottom edge.
        offset = new Vector2(uIndex * size.x, 1f - size.y - vIndex * size.y);

        renderer.material.SetTextureOffset("_MainTex", offset);
        renderer.material.SetTextureScale("_MainTex", size);
    }

}
