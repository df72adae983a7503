/*
 * Detects a flick gesture from OnPress and OnDrag messages and exposes it as one-shot direction
 * queries. Drag deltas accumulate while pressed. On release, if fewer than count drags arrived and
 * the total is long enough, the motion is classified as up, down, left or right. Each IsFlick
 * query returns true once for its direction and then resets, so the first matching call consumes
 * the flick.
 */
using UnityEngine;

public class UIFlick : MonoBehaviour
{
    /// <summary>
    /// This is the limit on OnDrag calls for the gesture to count, so it measures drag events, not
    /// time.
    /// </summary>
    [SerializeField] private int count;
    [SerializeField] private float dist;

    private bool is_flick = false;          //!< 一定距離以上ドラッグ
    private int  time_count = 0;            //!< ドラッグした時間を計算
    private int flick_type;                 //!< 0=上 1=下 2=左 3=右

    private Vector2 drag_pos = Vector2.zero; //!< ドラッグ距離　計測用

    void OnPress(bool pressed)
    {
        if (pressed)
        {
            Reset();
        }
        else if (this.time_count < this.count)
        {
            float dist_pow  = this.dist * this.dist;
            // The result of FastDistance is compared against dist squared; e.g. dist 50 gives a
            // threshold of 2500.
            float delta_pow = CollisionUtil.FastDistance(Vector2.zero, this.drag_pos);
            if (delta_pow > dist_pow)
            {
                this.is_flick = true;

                // This is the angle from straight up, 0 to 180 on either side. From 65 to 115
                // counts as horizontal, with x's sign choosing left or right. Under 25, or 155 and
                // above, counts as vertical, with y's sign choosing down or up. The diagonal bands
                // in between discard the gesture. For example, a drag of (-40,5) is about 83
                // degrees, so it reads as left.
                float angle = Vector2.Angle(Vector2.up, this.drag_pos); 
                if (65 < angle && angle <= 115)
                {
                    if (this.drag_pos.x < 0)
                    {
                        this.flick_type = 2;
                    }
                    else
                    {
                        this.flick_type = 3;
                    }
                }
                else if (25 > angle || angle >= 155)
                {
                    if (this.drag_pos.y < 0)
                    {
                        this.flick_type = 1;
                    }
                    else
                    {
                        this.flick_type = 0;
                    }
                }
                else
                {
                    Reset();
                }
            }
            else
            {
                Reset();
            }
        }
        else
        {
            // Too many drag events means a slow drag rather than a flick.
            Reset();
        }
    }

    void OnDrag(Vector2 delta)
    {
        this.drag_pos += delta;
        this.time_count++;
    }

    /// <summary>
    /// Clears all gesture state; it runs on each press and after each successful query, so one
    /// flick is never reported twice.
    /// </summary>
    public void Reset()
    {
        this.is_flick = false;
        this.drag_pos = Vector2.zero;
        this.time_count = 0;
        this.flick_type = 0;
    }

    public bool IsFlickUp()
    {
        if (this.is_flick && this.flick_type == 0)
        {
            Reset();
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool IsFlickDown()
    {
        if (this.is_flick && this.flick_type == 1)
        {
            Reset();
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool IsFlickLeft()
    {
        if (this.is_flick && this.flick_type == 2)
        {
            Reset();
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool IsFlickRight()
    {
        if (this.is_flick && this.flick_type == 3)
        {
            Reset();
            return true;
        }
        else
        {
            return false;
        }
    }
}
