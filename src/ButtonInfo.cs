/*
 * Records whether a UI element is held, as 1 or 0 in value and as IsPress, for UIInput to poll
 * each frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class ButtonInfo : MonoBehaviour,IPointerDownHandler,IPointerUpHandler
{
    [HideInInspector]
    public float value;//1代表按下 0代表松开
    [HideInInspector]
    public bool IsPress;

    public void OnPointerDown(PointerEventData eventData)
    {
        value = 1;
        IsPress = true;
    }


    public void OnPointerUp(PointerEventData eventData)
    {
        value = 0;
        IsPress = false;
    }
}
