/*
 * Weakest block, with hp 10, mass 5 and capacity 10; rain halves its hp from 10 to 5.
 */
using UnityEngine;

public class WoodBlock : Block
{
    void Start()
    {
        hp = 10;
        rigidbody2D.mass = 5;
        snowballCapacity = 10;
        base.Start();
    }

    //当下雨时有两倍的概率破
    public override void OnRain()
    {
        hp /= 2;
    }
}
