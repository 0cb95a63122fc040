/*
 * Scrolls this mesh's texture sideways at a constant rate, resetting time scale to 1 so the scaled
 * time it reads keeps advancing.
 */
using UnityEngine;
using Publish;

public class ScrollingQuad : MonoBehaviour
{

    public float speed;

    Material mat;

    void Awake()
    {
        Time.timeScale = 1f;
        mat = GetComponent<MeshRenderer>().material;
    }
    // Update is called once per frame
    void Update()
    {
        mat.mainTextureOffset = new Vector2(Time.time * speed, 0);
    }

}
