using UnityEngine;

/// <summary>
/// Base ad logic only records whether the ad should be visible; subclasses act on this flag.
/// </summary>
public class BaseAds
{
    protected bool m_IsShoe = false;

    public virtual bool Init()
    {
        return true;
    }

    public virtual void Show()
    {
        m_IsShoe = true;
    }

    public virtual void Hide()
    {
        m_IsShoe = false;
    }

    public virtual void Destroy()
    {

    }
}
