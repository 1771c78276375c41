/*
 * Default ad interface that only records in m_IsShow whether showing was last requested.
 */
using UnityEngine;

public class BaseAds
{
    protected bool m_IsShow = false;

    public virtual bool Init()
    {
        return true;
    }

    public virtual void Show()
    {
        m_IsShow = true;
    }

    public virtual void Hide()
    {
        m_IsShow = false;
    }

    public virtual void Destroy()
    {

    }
}
