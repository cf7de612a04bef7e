/*
 * Spins the object about y at TurnRate degrees per second. It bobs a child named
 * "MeshAndCollision" with a sine wave, and if no such child exists, only the spin runs.
 */
using UnityEngine;

public class FloatingObstacle : MonoBehaviour
{
    public float TurnRate;
    public float BobRate;
    public float BobAmount;
    float modBobAmount;
    float timer;
    GameObject mesh;

    // Start is called before the first frame update
    void Start()
    {
        // BobAmount is scaled down by 1000; for example, 5 gives a step of 0.005 per frame at the
        // sine's peak.
        modBobAmount = BobAmount / 1000.0f;

        foreach (Transform child in transform)
        {
            if (child.gameObject.name == "MeshAndCollision")
            {
                mesh = child.gameObject;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        //rotate
        Vector3 rot = transform.rotation.eulerAngles;
        rot.y += TurnRate * Time.deltaTime;
        transform.rotation = Quaternion.Euler(rot.x, rot.y, rot.z);

        if (mesh)
        {
            timer += BobRate * Time.deltaTime;
            Vector3 pos = mesh.transform.position;
            pos.y += Mathf.Sin(timer) * modBobAmount;
            mesh.transform.position = pos;
        }

    }
}
