/*
 * A component that only carries one public float, RiverOffset, and no behaviour.
 */
using UnityEngine;

public class Water : MonoBehaviour
{
    public float RiverOffset;
}
