/*
 * Tracks one finger as a none, press, move, release state machine, turning its screen position
 * into a world point through the main camera. Update must be called once per frame; each call
 * advances the state by exactly one step.
 */
using UnityEngine;

public class TouchController_OneFinger
{
    public enum State
    {
        none,
        press,
        move,
        release
    }
    public State m_State;
    public Vector3 m_Position_Press = Vector3.zero;
    /// <summary>
    /// Holds the previous frame's world position until the end of UpdateTouch overwrites it.
    /// </summary>
    public Vector3 m_Position = Vector3.zero;
    /// <summary>
    /// On press this holds the press position itself; on move and release it holds the change since
    /// the last frame.
    /// </summary>
    public Vector3 m_Delta = Vector3.zero;
    public Vector2 m_Position_HW = Vector2.zero;

	/// <summary>
	/// Zero from press until release, when it becomes the seconds the touch lasted.
	/// </summary>
	public float m_TouchTime;
	private float m_TouchTime_Start;
    public void Update ()
    {
        UpdateTouch();
    }

    void UpdateTouch()
    {
        // With zero or several touches, the state decays one step per frame: press or move become
        // release, then release becomes none. Any release is therefore seen for one frame, even if
        // the Ended phase was never read. For example: Began gives press, Moved gives move, Ended
        // gives release, and the next frame with no touch gives none.
        if (Input.touchCount == 1)
        {
            // The z of 0 is the distance from the camera, so the world point lies in the camera's
            // own plane.
            Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0));
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                m_State = State.press;
                m_Position_Press = pos;
                m_Delta = pos;
				m_TouchTime = 0;
				m_TouchTime_Start = Time.time;
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(0).phase == TouchPhase.Stationary)
            {
                m_State = State.move;
                // This uses m_Position from the last frame, which is why m_Position is only
                // updated after the branches.
                m_Delta = pos - m_Position;
            }
            else
            {
                m_State = State.release;
                m_Delta = pos - m_Position;
				m_TouchTime = Time.time - m_TouchTime_Start;
            }
            m_Position = pos;
            m_Position_HW = Input.GetTouch(0).position;
        }
        else
        {
            if (m_State == State.press)
            {
                m_State = State.release;
            }
            else if (m_State == State.move)
            {
                m_State = State.release;
            }
            else if (m_State == State.release)
            {
                m_State = State.none;
            }
        }
    }
    void UpdateMouse()
    {
        if (Input.GetMouseButton(0) || Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0))
        {
            Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
            if (Input.GetMouseButtonDown(0))
            {
                m_State = State.press;
                m_Position_Press = pos;
                m_Delta = pos;
				m_TouchTime = 0;
				m_TouchTime_Start = Time.time;
			}
            else if (Input.GetMouseButton(0))
            {
                m_State = State.move;
                m_Delta = pos - m_Position;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                m_State = State.release;
                m_Delta = pos - m_Position;
				m_TouchTime = Time.time - m_TouchTime_Start;
			}
            m_Position = pos;
            m_Position_HW = Input.mousePosition;
        }
        else
        {
            if (m_State == State.press)
            {
                m_State = State.release;
            }
            else if(m_State == State.move)
            {
                m_State = State.release;
            }
            else if (m_State == State.release)
            {
                m_State = State.none;
            }
        }
    }

	/// <summary>
	/// Horizontal world distance from the press point to the latest position, e.g. a press at x 1
	/// and a current x of 3.5 give 2.5. After release it keeps its last value.
	/// </summary>
	public float GetMoveDistanceX()
	{
		return m_Position.x - m_Position_Press.x;
	}
}
