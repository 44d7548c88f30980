/*
 * Stone stats are hp 30, mass 15 and capacity 30, and base.Start isn't called.
 */
using UnityEngine;

public class StoneBlock : Block
{
    void Start()
    {
        hp = 30;
        rigidbody2D.mass = 15;
        snowballCapacity = 30;
    }
}
