/*
 * Glass stats are hp 20, mass 10 and capacity 20, and base.Start isn't called.
 */
using UnityEngine;

public class GlassBlock : Block
{
    void Start()
    {
        hp = 20;
        rigidbody2D.mass = 10;
        snowballCapacity = 20;
    }
}
