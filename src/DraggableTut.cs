using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Drag handler of a tutorial hand card: released over a drop zone other than its hand, the card
/// stays there and tells the TutorialController on tutController.
/// </summary>
public class DraggableTut : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public GameObject tutController;
    private Transform parentToReturnTo;

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Lifted out of the hand, the card stops blocking the pointer so the zone below it is found.
        parentToReturnTo = this.transform.parent;
        this.transform.SetParent(parentToReturnTo.parent);
        GetComponent<Image>().raycastTarget = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        this.transform.position = eventData.position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        GameObject zone = eventData.pointerEnter;
        // Released over nothing or over its own hand, the card goes back and nothing is counted.
        if (zone != null && zone.transform != parentToReturnTo)
        {
            this.transform.SetParent(zone.transform);
            tutController.GetComponent<TutorialController>().dropCard();
        }
        else
        {
            this.transform.SetParent(parentToReturnTo);
        }
        GetComponent<Image>().raycastTarget = true;
    }
}
