/*
 * While the pointer is over this UI object, sets isInputLock on the first GameController found,
 * and clears it when the pointer leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class skipControl : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public void OnPointerEnter(PointerEventData pointerEventData)
    {
        FindObjectOfType<GameController>().isInputLock = true;
    }

    public void OnPointerExit(PointerEventData pointerEventData)
    {
        FindObjectOfType<GameController>().isInputLock = false;
    }
}
