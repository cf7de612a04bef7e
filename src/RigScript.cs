using UnityEngine;

public class RigScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Follows the parent's world position only; needs a parent.
        transform.position = transform.parent.transform.position;
    }
}
