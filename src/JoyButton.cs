using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

public class JoyButton : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IPointerExitHandler, IPointerEnterHandler
{

    [HideInInspector] public bool Pressed;
    public bool WaitTobeRelease;
    public bool Released;
    public bool interactable = true;
    private Button button;

    // Use this for initialization
    void Start()
    {
        Released = false;
        WaitTobeRelease = false;
        button = GetComponent<Button>();
    }

    // Update is called once per frame
    void Update()
    {

    }


    public void OnPointerUp(PointerEventData eventData)
    {
        Pressed = false;


        // Only a lift while still over the control counts as a tap, because exit clears this flag.
        // The lift clears it too, so a later lift after an ignored press is no tap.
        if (WaitTobeRelease)
        {
            Released = true;
        }
        WaitTobeRelease = false;

    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (interactable)
        {
            Pressed = true;
            WaitTobeRelease = true;
        }

    }

    public void OnPointerExit(PointerEventData eventData)
    {
        WaitTobeRelease = false;
    }

    /// <summary>
    /// Pressed stays true after the finger leaves, so sliding back over the control while held
    /// re-arms the tap.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (Pressed)
        {
            WaitTobeRelease = true;
        }

    }


}
