using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// A button whose click fires once it has been held down for holdTime seconds.
/// </summary>
public class LongClickButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public UnityEvent click = new UnityEvent();
    public bool interactable = true;
    public float holdTime = 0.5f;

    private bool pressed;
    private float downTime;

    public void OnPointerDown(PointerEventData eventData)
    {
        pressed = interactable;
        downTime = Time.unscaledTime;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        pressed = false;
    }

    void Update()
    {
        if (pressed && Time.unscaledTime - downTime >= holdTime)
        {
            pressed = false;
            click.Invoke();
        }
    }
}
