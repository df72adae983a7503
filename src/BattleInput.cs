/*
 * Static helpers over Unity touch input, addressed by touch index. Each query first checks
 * Input.touchCount > no, so a touch that does not exist gives false, 0 or a zero vector instead of
 * throwing.
 */
using UnityEngine;

public class BattleInput
{
#region Public
    /// <summary>
    /// For example, with one finger down, no = 1 returns false, and no = 0 returns true only in the
    /// frame that touch began.
    /// </summary>
    public static bool GetTouchDown(int no)
    {
        if (Input.touchCount > no)
        {
            return (Input.GetTouch(no).phase == TouchPhase.Began ? true : false);
        }
        return false;
    }
	
	public static bool GetTouchUp(int no)
    {
        if (Input.touchCount > no)
        {
            return (Input.GetTouch(no).phase == TouchPhase.Ended ? true : false);
        }
        return false;
    }
	
	/// <summary>
	/// True whenever the indexed touch exists, whatever its phase.
	/// </summary>
	public static bool GetTouch(int no)
    {
        if (Input.touchCount > no)
        {
            return (true);
        }
        return false;
    }

    public static float GetPositionX(int no = 0)
    {
        if (Input.touchCount > no)
        {
            return Input.GetTouch(no).position.x;
        }
        return 0;
    }
	
	public static float GetPositionY(int no = 0)
    {
        if (Input.touchCount > no)
        {
            return Input.GetTouch(no).position.y;
        }
        return 0;
    }

    public static Vector3 GetPosition(int no = 0)
    {
        if (Input.touchCount > no)
        {
            return (Vector3)Input.GetTouch(no).position;
        }
        // A real touch at the screen's bottom-left also gives zeros, so call GetTouch first to
        // tell the two cases apart.
        return new Vector3(0.0f, 0.0f, 0.0f);
    }
    public static int GetTouchCount()
    {
        return Input.touchCount;
    }
#endregion
}
