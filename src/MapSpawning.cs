/*
 * Streams river segments. Start spawns one random prefab at the origin. Update spawns the next
 * once the newest has moved on z to within m_overlapOffset of a full segment length behind the
 * origin. If the newest entry has been destroyed, spawning stops.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapSpawning : MonoBehaviour
{
    private float m_segLeng;
    [SerializeField]
    private float m_overlapOffset;
    [SerializeField]
    private int m_maxSegs;
    [SerializeField]
    private List<GameObject> m_riverSegs = new List<GameObject>();
    [SerializeField]
    private List<GameObject> m_activeSegs = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {
        SpawnSegment();
    }

    // Update is called once per frame
    void Update()
    {
        if(m_activeSegs[m_activeSegs.Count - 1] != null)
        {
            // For example, with a segment length of 50 and an overlap of 2, a spawn happens at z
            // of -48 or lower.
            if(m_activeSegs[m_activeSegs.Count - 1].transform.position.z <= - m_segLeng + m_overlapOffset)
            {
                SpawnSegment();
            }
        }
    }

    private void SpawnSegment()
    {
        int i = Random.Range(0, m_riverSegs.Count);
        // Random.Range with ints excludes the upper value, so every prefab can be picked; an empty
        // prefab list makes index 0 throw.
        m_activeSegs.Add(Instantiate(m_riverSegs[i], new Vector3(0, 0, 0), Quaternion.LookRotation(new Vector3(90, 0, 0))));
        // The length is taken from the newest segment, so prefabs of different sizes shift the
        // next spawn point.
        m_segLeng = m_activeSegs[m_activeSegs.Count - 1].GetComponent<Collider>().bounds.size.z;
        // The oldest segment is destroyed once the count reaches m_maxSegs, so at most m_maxSegs -
        // 1 stay live after each spawn.
        if (m_activeSegs.Count >= m_maxSegs)
        {
            Destroy(m_activeSegs[0]);
            m_activeSegs.RemoveAt(0);
        }
    }
}
