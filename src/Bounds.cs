using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only holds inspector data; both lifecycle methods are empty.
/// </summary>
public class Bounds : MonoBehaviour
{
    public float RiverOffsetHeight;
    public List<GameObject> LeftBounds = new List<GameObject>();
    public List<GameObject> RightBounds = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
