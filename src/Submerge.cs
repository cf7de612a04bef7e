/*
 * Runs a dive as a state machine mirroring Jump. A dive input sinks the object with a shrinking
 * per-frame speed and holds it under for UnderTime seconds. It then lifts the object at a steady 2
 * units per second until it passes its starting height and snaps back. A dive only starts while
 * Jump is idle and this state is Done.
 */
using UnityEngine;

public class Submerge : MonoBehaviour
{
    public float InitialDownVel;
    public float DownVelMul;
    public float UnderTime;
    float downVel;

    float underTimer;

    float startY;

    enum State
    {
        Down,
        Under,
        Up,
        Done
    }

    State state = State.Done;

    Jump jump;

    public bool IsActive
    {
        get
        {
            return state != State.Done;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        jump = GetComponent<Jump>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!jump.IsActive && state == State.Done)
        {
            // Accepts the A button, the down arrow, or a downward swipe of the first touch.
            if (Input.GetButtonDown("AButton") || Input.GetKeyDown(KeyCode.DownArrow) || (Input.touchCount > 0 && Input.GetTouch(0).deltaPosition.y < 0))
            {
                downVel = InitialDownVel;                                //initial downward vel
                underTimer = UnderTime;
                startY = transform.position.y;
                state = State.Down;
            }
        }

        if (state == State.Down)
        {
            // The factor is applied per frame, and DownVelMul must be below 1 or the dive never
            // reaches Under.
            downVel *= DownVelMul;                                                      //decellerating down vel
            Vector3 pos = new Vector3(transform.position.x, transform.position.y - downVel * Time.deltaTime, transform.position.z);  //new position
            transform.position = pos;                                                //move to new pos

            if (downVel < 0.1)
            {
                state = State.Under;
            }
        }

        if (state == State.Under)
        {
            // The countdown can leave underTimer slightly negative, and it is reset at the next
            // dive.
            if (underTimer > 0)
                underTimer -= Time.deltaTime;
            else
                state = State.Up;
        }

        if (state == State.Up)
        {
            float newY;
            if (transform.position.y > startY)                                      //done rising
            {
                newY = startY;
                state = State.Done;
            }
            else
            {
                // Rises at a fixed 2 units per second; for example, a dive 1 unit deep takes about
                // half a second to return.
                newY = transform.position.y + 2 * Time.deltaTime;
            }
            Vector3 pos = new Vector3(transform.position.x, newY, transform.position.z);  //new position
            transform.position = pos;                                                //move to new pos
        }

    }
}
