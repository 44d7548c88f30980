/*
 * Base behaviour for placeable blocks that weather can push or destroy. Awake pins four corner
 * markers to the collider's bounds and derives a snow column height. Every frame, Update runs
 * OnSnow, which counts colliders on layer 8 in a box over the block and destroys the block once
 * the count passes snowballCapacity. Collisions play a sound, cost hp for hail and push the block
 * for wind. Start calls OnRain when the level has rain; subclasses override OnRain and set their
 * own hp, mass and capacity.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class Block : MonoBehaviour
{
    [Header("For Hail")]
    public int hp;
    [Header("For Snow")]
    public int snowballCapacity; //雪对方块形成的压强的阈值。压强比阈值大则方块破碎。

    public Transform bottomLeft; //这四个参考点负责度量摆放方块时的面积以影响该方块的压强。
    public Transform topLeft;
    public Transform bottomRight;
    public Transform topRight;
    /// <summary>
    /// Set once in Awake to the length of the topLeft-to-bottomRight diagonal, so a 2 by 1 collider
    /// gives about 2.24 units.
    /// </summary>
    private float snowHeight;  //记录下该方块能最多承受的雪球的厚度。
    private int snowballHolding;
    [Header("Audio")]
    public AudioClip collideClip;

    protected Rigidbody2D rigidbody2D;
    protected AudioSource audioSource;

    void Awake()

    {
        rigidbody2D = GetComponent<Rigidbody2D>();
        audioSource = GetComponent<AudioSource>();

        // Extents are half the size of the collider's world-space bounds, so each marker is the
        // position offset by plus or minus those halves: extents (1, 0.5) at (0, 0) put topLeft at
        // (-1, 0.5).
        topLeft.position = new Vector2(-GetComponent<BoxCollider2D>().bounds.extents.x + GetComponent<Transform>().position.x, GetComponent<BoxCollider2D>().bounds.extents.y + GetComponent<Transform>().position.y);
        bottomLeft.position = new Vector2(-GetComponent<BoxCollider2D>().bounds.extents.x + GetComponent<Transform>().position.x, -GetComponent<BoxCollider2D>().bounds.extents.y + GetComponent<Transform>().position.y);
        topRight.position = new Vector2(GetComponent<BoxCollider2D>().bounds.extents.x + GetComponent<Transform>().position.x, GetComponent<BoxCollider2D>().bounds.extents.y + GetComponent<Transform>().position.y);
        bottomRight.position = new Vector2(GetComponent<BoxCollider2D>().bounds.extents.x + GetComponent<Transform>().position.x, -GetComponent<BoxCollider2D>().bounds.extents.y + GetComponent<Transform>().position.y);

        snowHeight = Vector2.Distance(topLeft.position, bottomRight.position);
    }

    protected void Start()
    {
        // This only runs for a subclass whose Start calls base.Start, as WoodBlock does after
        // setting its hp.
        if (GameManager.instance.currentLevelSettings.Rain)
            OnRain();
    }

    public virtual void OnRain()
    {

    }

    //wind pushes the block
    public void OnWind(Vector2 direction)
    {
        // Uses the default force mode, so each wind hit adds one push of the level's
        // WindDirection.
        rigidbody2D.AddForce(direction);
    }

    //hail can destory block
    //每碰撞一次雹它的生命值就减1。
    public void OnHail()
    {
        // A block with hp 3 breaks on the third hit, and one starting at 0 or less breaks on its
        // first hit.
        hp--;
        if (hp <= 0)
        {
            Break();
        }
    }

    //snow can accumulating to destroy block
    public void OnSnow()
    {
        //Calculate snowballHolding.
        if (Mathf.Min(bottomLeft.position.y, bottomRight.position.y) == bottomLeft.position.y)
        {
            // Reached when bottomLeft is the lower bottom corner, ties included, so one branch
            // always assigns the count. For a level block with both bottoms at y 0, topLeft at y 1
            // and snowHeight 2.24, the box runs from bottomRight to topLeft's x at y 3.24,
            // covering the block and the column above it.
            if (Mathf.Min(bottomRight.position.y, topLeft.position.y) == bottomRight.position.y)
            {
                // 1 << 8 is 256, the mask that selects layer 8 only.
                snowballHolding = Physics2D.OverlapAreaAll(bottomRight.position, new Vector2(topLeft.position.x, topLeft.position.y + snowHeight), 1 << 8).Length;
            }
            else
            {
                snowballHolding = Physics2D.OverlapAreaAll(topLeft.position, new Vector2(bottomRight.position.x, bottomRight.position.y + snowHeight), 1 << 8).Length;
            }
        }
        else if (Mathf.Min(bottomLeft.position.y, bottomRight.position.y) == bottomRight.position.y)
        {
            if (Mathf.Min(bottomLeft.position.y, topRight.position.y) == bottomLeft.position.y)
            {
                snowballHolding = Physics2D.OverlapAreaAll(bottomLeft.position, new Vector2(topRight.position.x, topRight.position.y + snowHeight), 1 << 8).Length;
            }
            else
            {
                snowballHolding = Physics2D.OverlapAreaAll(topRight.position, new Vector2(bottomLeft.position.x, bottomLeft.position.y + snowHeight), 1 << 8).Length;
            }
        }

        //Determine whether beyond capacity
        if (snowballHolding > snowballCapacity)
        {
            // The test is strictly greater, so with capacity 10 ten colliders are tolerated and
            // the eleventh breaks the block.
            Break();
        }
    }

    private void Break()
    {
        Destroy(gameObject);
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        audioSource.clip = collideClip;
        audioSource.pitch = Random.Range(0.5f, 1.5f);
        audioSource.Play();

        if (collision.gameObject.tag == "Hail")
        {
            // The hailstone is destroyed here, while a wind object is left in place.
            Destroy(collision.gameObject);
            OnHail();
        }
        if (collision.gameObject.tag == "Wind")
        {
            OnWind(GameManager.instance.currentLevelSettings.WindDirection);
        }
    }
    private void Update()
    {
        // This runs every frame in every part of the level, not only during weather.
        OnSnow();
    }
}
