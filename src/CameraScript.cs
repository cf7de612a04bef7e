using UnityEngine;

/// <summary>
/// Has no behaviour; both lifecycle methods are empty.
/// </summary>
public class CameraScript : MonoBehaviour
{
    GameObject player;


    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
       
    }
}
