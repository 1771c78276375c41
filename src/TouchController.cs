/*
 * Turns touch input into states for on-screen buttons and a four-way joystick. Each control is
 * hit-tested against a rectangle built from a RectTransform's anchored position and size. Init
 * must run before Update, and each Update moves the state on from the result of the previous call,
 * so press and release last for one call each. The joystick also sorts the touch's angle from its
 * centre into up, right, down or left, and it latches a flag when that direction changes until the
 * flag is read.
 */
using UnityEngine;

//ボタンクラス
public class TouchController_Button
{
    public enum State
    {
        none = 0,
        press,
        move,
        release,
    }

    private State m_State;      //!< 状態
    private Rect m_Rect;        //!< 矩形

    public TouchController_Button() { }

    //!
    //! 初期化
    //!
    public void Init(RectTransform rt)
    {
        // The hit rectangle is centred on anchoredPosition. For example, position (100, 50) with
        // size (80, 40) gives x 60 to 140 and y 30 to 70.
        m_State = State.none;
        //矩形を定義
        m_Rect = new Rect(
            rt.anchoredPosition.x - rt.sizeDelta.x / 2.0f,
            rt.anchoredPosition.y - rt.sizeDelta.y / 2.0f,
            rt.sizeDelta.x,
            rt.sizeDelta.y);
    }

    //!
    //! 現在の状態を返す
    //!
    public State GetState()
    {
        return m_State;
    }

    //!
    //! 押しているかどうか
    //!
    public bool IsPress()
    {
        // Move counts as pressed because it means the touch stayed inside after the first press
        // update.
        return (State.press == m_State || State.move == m_State);
    }

    //!
    //! 更新
    //!
    public State Update(TouchController_Touch touch)
    {
        // Inside the rectangle, a new contact becomes press for one update and then move while it
        // stays. Outside, a held button gives release for one update and then none.
        if (touch.IsContains(m_Rect))
        {
            //何も押してない場合
            if (State.none == m_State || State.release == m_State)
            {
                m_State = State.press;
            }
            else
            {
                m_State = State.move;
            }
        }
        else
        {
            if (State.press == m_State || State.move == m_State)
            {
                m_State = State.release;
            }
            else
            {
                m_State = State.none;
            }
        }

        return m_State;
    }
}

//ジョイスティッククラス
public class TouchController_Joystic
{
    public enum State
    {
        none = 0,
        press,
        release,
    }

    public enum Dir
    {
        NEUTRAL = 0,    // 何も入力がない状態
        U = 1,          // 上方向
        R = 2,          // 右方向
        D = 3,          // 下方向
        L = 4,          // 左方向
        Max,            // 最大数    
    }

    private State m_State;          //!< 状態
    private Dir m_Dir;              //!< 方向
    /// <summary>
    /// Holds the direction before the latest SetDir and is used only to detect a change.
    /// </summary>
    private Dir m_Dir_Old;
    private Rect m_Rect;            //!< 矩形
    private Vector2 m_Pos;          //!< 位置
    /// <summary>
    /// Set by SetDir or by release, and cleared only by IsChangeDir.
    /// </summary>
    private bool m_IsChang;         //!< 変わったかどうか

    public TouchController_Joystic() { }

    //!
    //! 初期化
    //!
    public void Init(RectTransform rt)
    {
        m_State = State.none;
        m_Dir = Dir.NEUTRAL;
        m_Dir_Old = Dir.NEUTRAL;
        m_IsChang = false;
        //矩形を定義
        m_Rect = new Rect(
            rt.anchoredPosition.x - rt.sizeDelta.x / 2.0f,
            rt.anchoredPosition.y - rt.sizeDelta.y / 2.0f,
            rt.sizeDelta.x,
            rt.sizeDelta.y);
        //基準座標を定義
        m_Pos = rt.anchoredPosition;
    }

    //!
    //! 現在の状態を返す
    //!
    public State GetState()
    {
        return m_State;
    }

    //!
    //! 現在の方向を返す
    //!
    public Dir GetDir()
    {
        return m_Dir;
    }

    //!
    //! フレーム間で変わったかどうか
    //!
    public bool IsChangeDir()
    {
        // Reading the flag clears it, so only the first caller after a change sees true.
        bool is_change = m_IsChang;

        m_IsChang = false;

        return is_change;
    }
    
    //!
    //! 押しているかどうか
    //!
    public bool IsPress()
    {
        return (State.press == m_State);
    }

    //!
    //! 更新
    //!
    public State Update(TouchController_Touch touch)
    {
        //矩形範囲内なら
        Vector2 vec = touch.GetContains(m_Rect);
        // A zero vector from GetContains is taken to mean no touch inside the rectangle; otherwise
        // vec is used as the touch position.
        if (Vector2.zero != vec)
        {
            // 方向を求める
            SetDir(vec);

            // 何も押してない場合
            if (State.none == m_State || State.release == m_State)
            {
                // Unlike the button, there is no move state, so press lasts for the whole hold.
                m_State = State.press;
            }
        }
        else
        {
            if (State.press == m_State)
            {
                // On release, the direction drops to neutral and the change flag is raised, so
                // readers see the return to neutral once.
                m_State = State.release;
                //ニュートラルにしておく
                m_Dir = Dir.NEUTRAL;
                m_IsChang = true;
            }
            else
            {
                // Resetting both directions means the next SetDir compares against neutral and
                // always raises the change flag.
                m_State = State.none;
                m_Dir = Dir.NEUTRAL;
                m_Dir_Old = Dir.NEUTRAL;
            }
        }
        
        return m_State;
    }
    
    //ドラッグ中の方向取得
    private void SetDir(Vector2 vec)
    {
        // 前回の方向を残しておく
        m_Dir_Old = m_Dir;

        // 方向を求める
        Vector2 sub = vec - m_Pos;
        Vector2 sub_nom = sub.normalized;

        // Atan2(x, y) measures the angle clockwise from straight up. An offset of (1, 2) gives
        // about 26.6° and reads as U, and (2, 1) gives about 63.4° and reads as R. A touch exactly
        // at the centre gives 0° and reads as up.
        float d = Mathf.Atan2(sub_nom.x, sub_nom.y) * Mathf.Rad2Deg;
        if (-45 < d && 45 > d) { m_Dir = Dir.U; }
        else if (45 < d && 135 > d) { m_Dir = Dir.R; }
        else if (135 < d || -135 > d) { m_Dir = Dir.D; }
        else { m_Dir = Dir.L; }

        // 今までの方向と違うなら
        if (m_Dir_Old != m_Dir) { m_IsChang = true; }
    }
}
