/*
 * Turns pointer input into direction events, but only while GameController allows control. While
 * the button is held, each frame raises a normalized direction from the mouse axes and the current
 * time. A release inside the central screen area raises ParamsSetEvent.
 */
using UnityEngine;

public class PlayerControl : Singleton<PlayerControl>
{
    private Vector3 touch_pos = new Vector2();       // touch position to calc direction

    public event System.Action<Vector3> ChangeDirectionEvent;
    public event System.Action<float> ChangeTouchTimeEvent;
    public event System.Action ParamsSetEvent;

    void Start()
    {
    }
    
    void Update()
    {
        Vector3 m_pos = Input.mousePosition;

        if(!GameController.Instance.can_control)
        {
            return;
        }

        if(Input.GetMouseButtonDown(0))
        {
            // The active area is 15%–85% of the width and 20%–80% of the height. A press outside
            // it only ends this frame early and leaves touch_pos unchanged, so holding on still
            // sends direction events on later frames.
            if (m_pos.y > 0.8f * Screen.height || m_pos.y < 0.2f * Screen.height ||
       m_pos.x < 0.15f * Screen.width || m_pos.x > 0.85f * Screen.width)
            {
                return;
            }

            touch_pos = m_pos;
        }

        if (Input.GetMouseButton(0))
        {
            float x = Input.GetAxis("Mouse X") * Time.deltaTime;
            float y = Input.GetAxis("Mouse Y") * Time.deltaTime;

            // The axes are swapped, with vertical drag first. Normalizing drops the drag speed,
            // and a still pointer gives a zero vector.
            Vector3 v = new Vector3(y, x, 0);

            if(ChangeDirectionEvent != null)
            {
                ChangeDirectionEvent(v.normalized);
            }

            if(ChangeTouchTimeEvent != null)
            {
                ChangeTouchTimeEvent(Time.time);
            }
           
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (m_pos.y > 0.8f * Screen.height || m_pos.y < 0.2f * Screen.height ||
        m_pos.x < 0.15f * Screen.width || m_pos.x > 0.85f * Screen.width)
            {
                return;
            }

            if (ParamsSetEvent != null)
            {
                ParamsSetEvent();
            }
        }
    }
}
