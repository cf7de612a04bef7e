/*
 * Runs a vertical hop as a state machine. A jump input starts Rising, where upward speed shrinks
 * by a per-frame factor until it drops below 0.1. Falling then speeds up until the object passes
 * its starting height and snaps back. It waits while the sibling Submerge is active, and its
 * IsActive makes Submerge wait in turn, so only one of the two moves at a time.
 */
using UnityEngine;

public class Jump : MonoBehaviour
{
    public float InitialUpVel;
    public float UpVelMul;
    float upVel;

    public float FallVelMax;
    public float FallVelMul;
    float fallVel;

    float startY;

    enum State
    {
        Rising,
        Peak,
        Falling,
        Done
    }

    State state = State.Done;

    Submerge submerge;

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
        submerge = GetComponent<Submerge>();
    }

    // Update is called once per frame
    void Update()
    {
        if(!submerge.IsActive && state == State.Done)
        {
            // Accepts the B button, the up arrow, or an upward swipe of the first touch.
            if (Input.GetButtonDown("BButton") || Input.GetKeyDown(KeyCode.UpArrow) || (Input.touchCount > 0 && Input.GetTouch(0).deltaPosition.y > 0))
            {
                upVel = InitialUpVel;                                //initial upward vel
                startY = transform.position.y;
                state = State.Rising;
            }
        }

        if(state == State.Rising)
        {
            // The factor is applied once per frame, not per second, and UpVelMul must be below 1
            // for the rise to end; for example, InitialUpVel 10 with 0.9 drops under 0.1 after 44
            // frames.
            upVel = upVel * UpVelMul;                                                      //decellerating up vel
            Vector3 pos = new Vector3(transform.position.x, transform.position.y + upVel * Time.deltaTime, transform.position.z);  //new position
            transform.position = pos;                                                //move to new pos

            if(upVel < 0.1)
            {
                state = State.Falling;
                fallVel = 0.1f;
            }
        }

        if(state == State.Falling)
        {
            // Growth stops once the cap is reached, but the last multiply can overshoot
            // FallVelMax.
            if (fallVel < FallVelMax)                                               //cap fall vel
                fallVel *= FallVelMul;                                              //accelerating fall vel
            float newY;
            // Landing is detected on the frame after the object crosses startY, and the height is
            // then snapped to startY.
            if (transform.position.y < startY)                                      //done falling
            {
                newY = startY;
                state = State.Done;
            }
            else
            {
                newY = transform.position.y - fallVel * Time.deltaTime;
            }
            Vector3 pos = new Vector3(transform.position.x, newY, transform.position.z);  //new position
            transform.position = pos;                                                //move to new pos
        }

    }
}
