/*
 * Scatters the listed obstacles once, at start, to random points inside the configured box. Each
 * one is kept at least minSeparation away from the obstacles placed before it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SimpleRandomCrates : MonoBehaviour
{
    public List<GameObject> obstacles;

    public float zMin;
    public float zMax;
    public float xMin;
    public float xMax;
    public float yMin;
    public float yMax;

    public float minSeparation;

    void Start ()
    {
        RandomiseObstaclePositions();
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    private void RandomiseObstaclePositions ()
    {
        // Obstacles are placed in list order and only earlier ones are checked, so each later
        // position has to fit around those already set.
        for(int i = 0; i < obstacles.Count; ++i)
        {
            bool valid = false;
            // Redraws until a point fits, so the loop ends only if the box has room for every
            // obstacle at that spacing.
            while (!valid)
            {
                float newZ = Random.Range(zMin, zMax);
                float newX = Random.Range(xMin, xMax);
                float newY = Random.Range(yMin, yMax);
                float newRot = Random.Range(0, 360);

                Vector3 npos = new Vector3(newX, newY, newZ);

                bool selfCheck = false;

                for (int j = 0; j < i; ++j)
                {
                    // The distance is full 3D, so spacing in y counts as well.
                    if ((npos - obstacles[j].transform.position).magnitude < minSeparation)
                    {
                        selfCheck = true;
                        break;
                    }
                }

                if (!selfCheck)
                {
                    valid = true;
                    obstacles[i].transform.position = npos;
                }
            }
        }
    }
}
