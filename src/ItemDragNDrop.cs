/*
 * Drags objects tagged BlockIcon with the mouse, keeping the grab point under the cursor and the
 * object's original z. It uses a 3D physics raycast, so the icon needs a 3D collider, and the
 * press must also be over a UI element.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ItemDragNDrop : MonoBehaviour
{
    GameObject gameObjectToDrag;
    Vector3 GOcenter, touchPosition, offset, newGOCenter;
    RaycastHit hit;
    bool draggingMode;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit) && hit.collider.gameObject.tag == "BlockIcon" && EventSystem.current.IsPointerOverGameObject())
            {
                gameObjectToDrag = hit.collider.gameObject;
                GOcenter = gameObjectToDrag.transform.position;
                touchPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // A center at (0, 0) clicked at (1, 0.5) gives an offset of (1, 0.5), so a cursor
                // at (3, 2) then puts the center at (2, 1.5).
                offset = touchPosition - GOcenter;
                draggingMode = true;
            }
        }

        if (Input.GetMouseButton(0) && draggingMode == true)
        {
            touchPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            newGOCenter = touchPosition - offset;
            gameObjectToDrag.transform.position = new Vector3(newGOCenter.x, newGOCenter.y, GOcenter.z);
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (gameObjectToDrag != null)
            {
                gameObjectToDrag = null;
            }
            draggingMode = false;
        }
    }
}
