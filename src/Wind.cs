/*
 * Moves an object at the current level's wind velocity, flips its sprite to face the wind's
 * horizontal direction, and destroys it on its first collision.
 */
using UnityEngine;

public class Wind : MonoBehaviour
{
    private Rigidbody2D rb;
    private SpriteRenderer sr;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        sr = GetComponent<SpriteRenderer>();
        // An x of zero or less counts as leftward and flips the sprite.
        if (GameManager.instance.currentLevelSettings.WindDirection.x > 0)
        {
            sr.flipX = false;
            Debug.Log("not flipped, wind direction = " + GameManager.instance.currentLevelSettings.WindDirection.x);
        }
        else
        {
            sr.flipX = true;
            Debug.Log("flipped, wind direction = " + GameManager.instance.currentLevelSettings.WindDirection.x);
        }
            
    }

    private void Update()
    {
        // Reassigned every frame, so gravity and impacts don't change the object's course.
        rb.velocity = GameManager.instance.currentLevelSettings.WindDirection;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        Destroy(gameObject);
    }

 

}
