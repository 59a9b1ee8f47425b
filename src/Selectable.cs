/*
 * Sets the outline width to 5 while the mouse is over this object's collider and not over UI. Exit
 * always resets the width to 0.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Selectable : MonoBehaviour
{
    public Outline outline;

    private void OnMouseEnter()
    {
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            this.outline.OutlineWidth = 5;    
        }
    }

    private void OnMouseExit()
    {
        this.outline.OutlineWidth = 0;
    }
}
