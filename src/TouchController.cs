using UnityEngine;

public class TouchController : MonoBehaviour
{
    private Jump jumpController;
    private Submerge submergeController;
    private float m_tiltSpeed = 8;

    // Start is called before the first frame update
    void Start()
    {
        jumpController = GetComponent<Jump>();
        submergeController = GetComponent<Submerge>();
    }

    // Update is called once per frame
    void Update()
    {
        // Device tilt moves in local space at up to 8 units/s per 1 g; acceleration z is negated.
        float moveX = Input.acceleration.x * Time.deltaTime * m_tiltSpeed;
        float moveZ = -Input.acceleration.z * Time.deltaTime * m_tiltSpeed;
        transform.Translate(moveX, 0, moveZ);
    }
}
