/*
 * Steers a Rigidbody from two analog sticks, the arrow keys and the triggers on every physics
 * step. FixedUpdate reads the sticks, and then UpdateStickMoves runs four detectors. Each detector
 * recognises a full circular sweep of one stick in one direction and returns true once, on
 * completion. A completion also opens a window of ClockCooldown seconds. Two matching sweeps, made
 * together or within each other's window, give a big turn, while some single sweeps give a
 * sideways push with a smaller drift turn. Keyboard and trigger input add direct sideways force,
 * and the windows count down last.
 */
using UnityEngine;

public class InputMoves : MonoBehaviour
{
    private float lsX;
    private float lsY;
    private float rsX;
    private float rsY;

    /// <summary>
    /// Seconds left in each stick's window since it last completed a sweep; any positive value
    /// means the window is active.
    /// </summary>
    float lsClockPeriod;
    float lsAntiClockPeriod;
    float rsClockPeriod;
    float rsAntiClockPeriod;

    private bool lsClockActive { get { return lsClockPeriod > 0; } }
    private bool lsAntiClockActive { get { return lsAntiClockPeriod > 0; } }
    private bool rsClockActive { get { return rsClockPeriod > 0; } }
    private bool rsAntiClockActive { get { return rsAntiClockPeriod > 0; } }

    private Rigidbody rb;

    public float speed;
    public float StrafeSpeed;
    public float DriftTurnAmount;
    public float BigTurnAmount;
    public float smallTurnAmount;
    public float ClockCooldown;

    /// <summary>
    /// Progress flags for each sweep: index k is set once the stick reaches the k-th extreme in
    /// order.
    /// </summary>
    private bool[] leftStickClock = new bool[4];
    private bool[] leftStickAntiClock = new bool[4];
    private bool[] rightStickClock = new bool[4];
    private bool[] rightStickAntiClock = new bool[4];

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();

        for (int i = 0; i<4; ++i)
        {
            leftStickClock[i] = false;
            leftStickAntiClock[i] = false;
            rightStickClock[i] = false;
            rightStickAntiClock[i] = false;
        }
    }

    void FixedUpdate()
    {
        Vector3 toCamVec = Camera.main.transform.position - transform.position;
        // This vector is horizontal and perpendicular to the line to the camera. It is not
        // normalised, so its length equals the horizontal distance to the camera and scales every
        // force built from it.
        Vector3 sideVec = Vector3.Cross(toCamVec, Vector3.up);

        lsX = Input.GetAxis("LeftStickX");
        lsY = Input.GetAxis("LeftStickY");
        rsX = Input.GetAxis("RightStickX");
        rsY = Input.GetAxis("RightStickY");

        UpdateStickMoves(sideVec);

        if (Input.GetKey(KeyCode.LeftArrow))
        {
            rb.AddForce(sideVec * StrafeSpeed * -1);
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            rb.AddForce(sideVec * StrafeSpeed * 1);
        }

        // Uses a dead zone of 0.1; a positive axis value pushes along negative sideVec.
        if (Mathf.Abs(Input.GetAxis("Triggers")) > 0.1f)
        {
            rb.AddForce(sideVec * StrafeSpeed * -Input.GetAxis("Triggers"));
        }

        UpdateCooldowns();
    }

    private void UpdateStickMoves(Vector3 sideVec)
    {
        bool bClock = CheckLeftStickClockwise();
        bool bAntiClock = CheckLeftStickAntiClockwise();
        bool bRClock = CheckRightStickClockwise();
        bool bRAntiClock = CheckRightStickAntiClockwise();

        // The windows are read after the detectors ran, so a partner sweep finished up to
        // ClockCooldown seconds earlier still counts. For example, with ClockCooldown 0.5, a left
        // sweep at t and a right sweep at t + 0.3 find the left window at 0.2, which gives a big
        // turn.
        if ((bClock && bRClock) || (bClock && rsClockActive) || (bRClock && lsClockActive))
        {
            rb.AddRelativeTorque(new Vector3(0, BigTurnAmount, 0));
        }

        else if ((bAntiClock && bRAntiClock) || (bAntiClock && rsAntiClockActive) || (bRAntiClock && lsAntiClockActive))
        {
            rb.AddRelativeTorque(new Vector3(0, -BigTurnAmount, 0));
        }

        else
        {
            // Only right-stick clockwise and left-stick anticlockwise sweeps act on their own; a
            // lone left clockwise or right anticlockwise sweep just opens its window.
            if (bRClock)
            {
                rb.AddForce(sideVec * speed);
                rb.AddRelativeTorque(new Vector3(0, DriftTurnAmount, 0));
            }
            if (bAntiClock)
            {
                rb.AddForce(sideVec * -speed);
                rb.AddRelativeTorque(new Vector3(0, -DriftTurnAmount, 0));
            }
        }
    }

    private bool CheckLeftStickClockwise()
    {
        // The clockwise order is Y below -0.8, then X above 0.8, then Y above 0.8, then X below
        // -0.8. Reaching an extreme before its predecessors clears all progress, while the first
        // step can be set again at any time without clearing. A diagonal such as X 0.9, Y -0.9
        // satisfies two steps in one call.
        if (lsY < -0.8f)
            leftStickClock[0] = true;
        if (lsX > 0.8f)
        {
            if (leftStickClock[0])
                leftStickClock[1] = true;
            else
                ResetArray(ref leftStickClock);
        }
        if (lsY > 0.8f)
        {
            if (leftStickClock[0] && leftStickClock[1])
                leftStickClock[2] = true;
            else
                ResetArray(ref leftStickClock);
        }
        if (lsX < -0.8f)
        {
            if (leftStickClock[0] && leftStickClock[1] && leftStickClock[2])
                leftStickClock[3] = true;
            else
                ResetArray(ref leftStickClock);
        }

        // Completion clears the flags so the next sweep starts fresh and opens this stick's
        // window; the method returns true only on that call.
        if (leftStickClock[0] && leftStickClock[1] && leftStickClock[2] && leftStickClock[3])
        {
            ResetArray(ref leftStickClock);
            lsClockPeriod = ClockCooldown;
            return true;
        }
        return false;
    }

    private bool CheckLeftStickAntiClockwise()
    {
        // Uses the same scheme as the clockwise check with the X steps swapped: Y below -0.8, X
        // below -0.8, Y above 0.8, then X above 0.8.
        if (lsY < -0.8f)
            leftStickAntiClock[0] = true;
        if (lsX < -0.8f)
        {
            if (leftStickAntiClock[0])
                leftStickAntiClock[1] = true;
            else
                ResetArray(ref leftStickAntiClock);
        }
        if (lsY > 0.8f)
        {
            if (leftStickAntiClock[0] && leftStickAntiClock[1])
                leftStickAntiClock[2] = true;
            else
                ResetArray(ref leftStickAntiClock);
        }
        if (lsX > 0.8f)
        {
            if (leftStickAntiClock[0] && leftStickAntiClock[1] && leftStickAntiClock[2])
                leftStickAntiClock[3] = true;
            else
                ResetArray(ref leftStickAntiClock);
        }

        if (leftStickAntiClock[0] && leftStickAntiClock[1] && leftStickAntiClock[2] && leftStickAntiClock[3])
        {
            ResetArray(ref leftStickAntiClock);
            lsAntiClockPeriod = ClockCooldown;
            return true;
        }
        return false;
    }

    private bool CheckRightStickClockwise()
    {
        // Mirrors the left-stick checks on the right stick's axes.
        if (rsY < -0.8f)
            rightStickClock[0] = true;
        if (rsX > 0.8f)
        {
            if (rightStickClock[0])
                rightStickClock[1] = true;
            else
                ResetArray(ref rightStickClock);
        }
        if (rsY > 0.8f)
        {
            if (rightStickClock[0] && rightStickClock[1])
                rightStickClock[2] = true;
            else
                ResetArray(ref rightStickClock);
        }
        if (rsX < -0.8f)
        {
            if (rightStickClock[0] && rightStickClock[1] && rightStickClock[2])
                rightStickClock[3] = true;
            else
                ResetArray(ref rightStickClock);
        }


        if (rightStickClock[0] && rightStickClock[1] && rightStickClock[2] && rightStickClock[3])
        {
            ResetArray(ref rightStickClock);
            rsClockPeriod = ClockCooldown;
            return true;
        }
        return false;
    }

    private bool CheckRightStickAntiClockwise()
    {
        if (rsY < -0.8f)
            rightStickAntiClock[0] = true;
        if (rsX < -0.8f)
        {
            if (rightStickAntiClock[0])
                rightStickAntiClock[1] = true;
            else
                ResetArray(ref rightStickAntiClock);
        }
        if (rsY > 0.8f)
        {
            if (rightStickAntiClock[0] && rightStickAntiClock[1])
                rightStickAntiClock[2] = true;
            else
                ResetArray(ref rightStickAntiClock);
        }
        if (rsX > 0.8f)
        {
            if (rightStickAntiClock[0] && rightStickAntiClock[1] && rightStickAntiClock[2])
                rightStickAntiClock[3] = true;
            else
                ResetArray(ref rightStickAntiClock);
        }

        if (rightStickAntiClock[0] && rightStickAntiClock[1] && rightStickAntiClock[2] && rightStickAntiClock[3])
        {
            ResetArray(ref rightStickAntiClock);
            rsAntiClockPeriod = ClockCooldown;
            return true;
        }
        return false;
    }

    private void ResetArray(ref bool[] array)
    {
        for (int i = 0; i < array.Length; ++i)
        {
            array[i] = false;
        }
    }

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime is the fixed step, so each window drains in seconds; a
    /// value can end slightly below zero, which still counts as inactive.
    /// </summary>
    private void UpdateCooldowns()
    {
        if (lsClockPeriod > 0)
            lsClockPeriod -= Time.deltaTime;
        if (lsAntiClockPeriod > 0)
            lsAntiClockPeriod -= Time.deltaTime;
        if (rsClockPeriod > 0)
            rsClockPeriod -= Time.deltaTime;
        if (rsAntiClockPeriod > 0)
            rsAntiClockPeriod -= Time.deltaTime;
    }
}
