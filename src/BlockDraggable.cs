/*
 * Moves a block by the cursor's world-space movement each frame while dragging, kept inside the
 * camera view. Update turns raw input into one press and one release, so a freshly spawned block
 * starts dragging if the button is held. After that, Unity's own OnMouseDown and OnMouseUp
 * messages on the collider start and stop drags. GameManager sets draggable off when the weather
 * part begins.
 */
using UnityEngine;

public class BlockDraggable : MonoBehaviour
{
    public bool draggable = true;
    
    public AudioClip coin;
    public AudioClip drag;

    private Collider2D collider2D;
    private AudioSource audioSource;

    private bool dragging;
    private Vector3 lastMousePos;

    /// <summary>
    /// Each flag lets Update fire its handler at most once in this component's life. The release
    /// fires on the first frame the button is up, even if no press came before it.
    /// </summary>
    bool firstTimeMouseDown = true;
    bool firstTimeMouseUp = true;

    void Awake()
    {
        collider2D = GetComponent<Collider2D>();
        audioSource = GetComponent<AudioSource>();
    }

    void Update()
    {
        if (firstTimeMouseDown)
            if (Input.GetMouseButton(0))
            {
                OnMouseDown();
                firstTimeMouseDown = false;
                if (audioSource != null)
                {
                    audioSource.clip = coin;
                    audioSource.Play();
                }
            }
        if (firstTimeMouseUp)
            if (!Input.GetMouseButton(0))
            {
                OnMouseUp();
                firstTimeMouseUp = false;
            }

        if (draggable && dragging)
        {
            //Calculate position of mouse in world space
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector3 lastMouseWorldPos = Camera.main.ScreenToWorldPoint(lastMousePos);
            Vector3 diff = mousePos - lastMouseWorldPos;

            Vector3 newPos = transform.position + new Vector3(diff.x, diff.y, 0);

            //Calculate where our position would be in viewport point to clamp
            Vector3 viewPortPoint = Camera.main.WorldToViewportPoint(newPos);
            viewPortPoint.x = Mathf.Clamp(viewPortPoint.x, 0f, 1f);
            // Viewport x is kept on screen and y between 10% and 90% of the height, so a drag to y
            // 0.95 is held at 0.9.
            viewPortPoint.y = Mathf.Clamp(viewPortPoint.y, 0.1f, 0.9f);

            //Change position in world space
            transform.position = Camera.main.ViewportToWorldPoint(viewPortPoint);

            lastMousePos = Input.mousePosition;
        }
    }

    void OnMouseDown()
    {
        Debug.Log("MouseDown");
        dragging = true;
        lastMousePos = Input.mousePosition;
    }
    void OnMouseUp()
    {
        Debug.Log("MouseUp");
        if (audioSource != null)
        {
            audioSource.clip = drag;
            audioSource.Play();
        }
        dragging = false;

    }

}
