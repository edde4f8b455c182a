using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CanvasDetectRaycast : MonoBehaviour
{
    public Variable_Bool UIRaycast;
    public UnityEvent_Base OnRaycastFalse;

    GraphicRaycaster m_Raycaster;
    PointerEventData m_PointerEventData;
    EventSystem m_EventSystem;

    // Start is called before the first frame update
    void Start()
    {
        m_Raycaster = GetComponent<GraphicRaycaster>();
        //Fetch the Event System from the Scene
        m_EventSystem = GetComponent<EventSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        { 
            //Set up the new Pointer Event
            m_PointerEventData = new PointerEventData(m_EventSystem);
            //Set the Pointer Event Position to that of the mouse position
            m_PointerEventData.position = Input.mousePosition;
            //Create a list of Raycast Results
            List<RaycastResult> results = new List<RaycastResult>();
            //Raycast using the Graphics Raycaster and mouse click position
            m_Raycaster.Raycast(m_PointerEventData, results);
            if(results.Count == 0)
            {
                if (UIRaycast.runtimeValue)
                {
                    UIRaycast.RuntimeValue = false;
                    OnRaycastFalse.Invoke();
                }
            }
            else
            {
                UIRaycast.runtimeValue = true;
            }
        }
    }
    public void InvokeOnDown()
    {
        OnRaycastFalse.Invoke();
    }
}
