using UnityEngine;
using UnityEngine.EventSystems;

public class ItemDragHandler : EventTrigger
{
    public override void OnPointerClick(PointerEventData data)
    {
        Debug.Log("ss");
        // The mouse position has z 0, so the spawned box keeps the camera's z.
        Instantiate(Resources.Load("box"), Camera.main.ScreenToWorldPoint(Input.mousePosition), Quaternion.identity);
    }
    
    void Update()
    {
    }
}
