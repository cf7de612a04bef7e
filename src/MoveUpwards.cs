using UnityEngine;

public class MoveUpwards : MonoBehaviour
{
    private float m_speed = 18;
    // Start is called before the first frame update
    void Start()
    {
        Debug.Log(this.gameObject.name + " bound size is " + this.GetComponent<Collider>().bounds.size.z);
    }

    // Update is called once per frame
    void Update()
    {
        // Moves along local axes; with m_riverDirY 1 and m_riverDirX 0 it goes 18 units/s along
        // local x.
        transform.Translate(new Vector3(m_speed * Time.deltaTime * GameState.instance.m_riverDirY, 0,
            m_speed * Time.deltaTime * GameState.instance.m_riverDirX));
    }
}
