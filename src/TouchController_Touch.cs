/*
 * Keeps a per-frame snapshot of the world positions of all current touches. Update rebuilds the
 * list and reports whether any touch exists; the query methods then read that snapshot.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TouchController_Touch
{
    List<Vector3> m_Positions = new List<Vector3>();
    public int GetTouchCount()
    {
        return m_Positions.Count;
    }
    public Vector3 GetTouch(int idx)
    {
        // An index past the end gives Vector3.zero instead of an exception.
        if ( m_Positions.Count <= idx )
        {
            return Vector3.zero;
        }
        return m_Positions[idx];
    }

    public bool IsContains(Rect r)
    {
        for ( int i = 0; m_Positions.Count > i;i++)
        {
            // Rect.Contains tests only the x and y of the world position.
            if ( r.Contains( m_Positions[i] ) )
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Returns the first touch inside the rect, in touch order, or Vector2.zero when none is
    /// inside.
    /// </summary>
    public Vector2 GetContains(Rect r)
    {
        for (int i = 0; m_Positions.Count > i; i++)
        {
            if (r.Contains(m_Positions[i]))
            {
                return m_Positions[i];
            }
        }
        return Vector2.zero;
    }

    public bool Update ()
    {
        // Clearing first means positions never carry over from an earlier frame.
        m_Positions.Clear();
        UpdateTouch();
        return 0 < m_Positions.Count;
    }

    void UpdateTouch()
    {
        for (int i = 0; Input.touchCount > i;i++)
        {
            Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(i).position.x, Input.GetTouch(i).position.y, 0));
            m_Positions.Add(pos);
        }
    }
    void UpdateMouse()
    {
        if (Input.GetMouseButton(0) || Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0))
        {
            Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
            m_Positions.Add(pos);
        }
    }
}
