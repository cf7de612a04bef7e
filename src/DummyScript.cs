/*
 * Keeps its object between the nearest left and right bound markers along x, and pins it to its
 * starting z. Each frame, Update asks GetNearestBounds for the closest objects tagged "LeftBound"
 * and "RightBound". It then snaps x back onto whichever bound was crossed and zeroes the Rigidbody
 * velocity. UpdatePlayerHeight is a separate routine that sets the height from the nearest river
 * mesh plus its Water offset.
 */
using UnityEngine;

public class DummyScript : MonoBehaviour
{
    float startZ;
    GameObject[] leftBounds;
    GameObject[] rightBounds;

    /// <summary>
    /// These keep their value between frames, so if a later search finds no tagged objects, the
    /// previous choice stays in use.
    /// </summary>
    GameObject closestLeftBound;
    GameObject closestRightBound;

    private Vector3 prevPos;
    private Rigidbody rb;

    GameObject[] rivers;

    // Start is called before the first frame update
    void Start()
    {
        startZ = transform.position.z;
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        GetNearestBounds();

        float newX = transform.position.x;

        if (closestLeftBound)
        {
            if (transform.position.x < closestLeftBound.transform.position.x)
            {
                // Moves x by exactly the overshoot, which lands it on the bound; for example, x =
                // -6 with the bound at -5 gives newX = -5.
                newX += Mathf.Abs(transform.position.x - closestLeftBound.transform.position.x);
                rb.velocity = new Vector3(0.0f, 0.0f, 0.0f);
                Debug.Log("OUT OF LEFT BOUND");
            }
        }

        if (closestRightBound)
        {
            if (transform.position.x > closestRightBound.transform.position.x)
            {
                newX -= Mathf.Abs(transform.position.x - closestRightBound.transform.position.x);
                rb.velocity = new Vector3(0.0f, 0.0f, 0.0f);
                Debug.Log("OUT OF RIGHT BOUND");
            }
        }

        // Writing startZ back every frame cancels any z movement from physics or forces.
        transform.position = new Vector3(newX, transform.position.y, startZ);
    }

    /// <summary>
    /// Scans every tagged object on each call and compares full 3D distance rather than x alone.
    /// </summary>
    private void GetNearestBounds()
    {
        leftBounds = GameObject.FindGameObjectsWithTag("LeftBound");
        rightBounds = GameObject.FindGameObjectsWithTag("RightBound");

        float nearestMagLeft = float.MaxValue;

        for (int i = 0; i < leftBounds.Length; ++i)
        {
            float distVecMag = (transform.position - leftBounds[i].transform.position).magnitude;

            if (distVecMag < nearestMagLeft)
            {
                nearestMagLeft = distVecMag;
                closestLeftBound = leftBounds[i];
            }
        }

        float nearestMagRight = float.MaxValue;

        for (int i = 0; i < rightBounds.Length; ++i)
        {
            float distVecMag = (transform.position - rightBounds[i].transform.position).magnitude;

            if (distVecMag < nearestMagRight)
            {
                nearestMagRight = distVecMag;
                closestRightBound = rightBounds[i];
            }
        }
    }

    private void UpdatePlayerHeight()
    {
        rivers = GameObject.FindGameObjectsWithTag("River");

        GameObject closestRiver = null;
        float nearestMag = float.MaxValue;

        for (int i = 0; i < rivers.Length; ++i)
        {
            float distVecMag = (transform.position - rivers[i].transform.position).magnitude;

            if (distVecMag < nearestMag)
            {
                nearestMag = distVecMag;
                closestRiver = rivers[i];
            }
        }

        if (closestRiver)
        {
            float riverOffset = closestRiver.GetComponent<Water>().RiverOffset;
            Debug.Log("RO: " + riverOffset);
            MeshFilter riverFilter = closestRiver.GetComponent<MeshFilter>();
            Debug.Log("Verts: " + riverFilter.mesh.vertexCount / 20);
            nearestMag = float.MaxValue;
            Vector3 nearesetVert = new Vector3();
            // Checks only every 20th vertex. It adds the river's position to each local vertex for
            // the distance, but the stored vertex keeps its local y.
            for (int i = 0; i < riverFilter.mesh.vertexCount; i += 20)
            {
                float distVecMag = (transform.position - (riverFilter.transform.position + riverFilter.mesh.vertices[i])).magnitude;

                if (distVecMag < nearestMag)
                {
                    nearestMag = distVecMag;
                    nearesetVert = riverFilter.mesh.vertices[i];
                }
            }

            Vector3 retVec = transform.position;
            // The height becomes that local vertex y plus the river's offset, while x and z stay
            // unchanged.
            retVec.y = nearesetVert.y + riverOffset;
            transform.position = retVec;
        }
    }
}
