// Small working replacement for the Joystick Pack asset's FloatingJoystick, which no registry serves:
// a pointer down sets the centre, a drag gives the offset from it over the handle range, clamped to
// length 1, and a pointer up gives 0, 0.
using UnityEngine;
using UnityEngine.EventSystems;

public class FloatingJoystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public float handleRange = 100;
    Vector2 centre;
    Vector2 input;

    public float Horizontal => input.x;
    public float Vertical => input.y;

    public void OnPointerDown(PointerEventData eventData)
    {
        centre = eventData.position;
        input = new Vector2(0, 0);
    }

    public void OnDrag(PointerEventData eventData)
    {
        input = (eventData.position - centre) / handleRange;
        if (input.magnitude > 1) input = input / input.magnitude;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        input = new Vector2(0, 0);
    }
}
