/*
 * Raises clickEvent when the mouse is released over this object's collider, unless the pointer is
 * over a UI element.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MouseClickEvent : MonoBehaviour
{
    public UnityEngine.Events.UnityEvent clickEvent;

    void OnMouseUp()
    {
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            clickEvent.Invoke();
        }
    }
}
