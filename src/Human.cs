/*
 * A person the player must protect. The first hit by snow, hail or a block kills it, reports the
 * lost life to GameManager, plays a death sound and triggers the die animation.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Human : MonoBehaviour
{
    public AudioClip diedClip;

    private bool dead;

    private Collider2D collider2d;
    private AudioSource audioSource;
    private SpriteRenderer spriteRenderer;
    private Animator animator;

    void Awake()
    {
        collider2d = GetComponent<Collider2D>();
        audioSource = GetComponent<AudioSource>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (!dead)
        {
            switch (collision.gameObject.tag)
            {
                case "Snow":
                case "Hail":
                case "Block":
                    Die();
                    break;
            }
        }
    }

    private void Die()
    {
        dead = true;
        GameManager.instance.OneHumanDied();
        audioSource.clip = diedClip;
        audioSource.pitch = Random.Range(0.5f, 1.5f);
        audioSource.Play();
        // Disabling the collider stops further collisions, and together with the dead flag this
        // keeps a human from being counted twice.
        collider2d.enabled = false;
        animator.SetTrigger("die");
    }
}
