using UnityEngine;
using UnityEngine.EventSystems;

public class ItemDragHandler : EventTrigger
{
    public override void OnPointerClick(PointerEventData data)
    {
        Debug.Log("ss");
        Vector3 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // z is set to 0 so the box sits on the 2D plane instead of at the camera's depth.
        position.z = 0;
        Instantiate(Resources.Load("box"), position, Quaternion.identity);
    }
    
    void Update()
    {
    }
}
