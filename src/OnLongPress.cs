/*
 * Repeats reAction every frame once a press has lasted more than Application.targetFrameRate
 * frames. Small drag movement accumulates, while a large step or accumulated movement over 10
 * restarts the count.
 */
using UnityEngine;

public class OnLongPress : MonoBehaviour
{
    private bool IsPress = false;
    private float TotalMagnitude = 0f;
    private int ReActionCount = 0;
    public System.Action reAction;
    void Update()
    {
        if (IsPress)
        {
            ReActionCount++;
            // At a target of 60, calls begin on the 61st held frame. At the default target of -1,
            // they begin on the first held frame.
            if (ReActionCount > Application.targetFrameRate)
            {
                if (reAction != null)
                {
                    reAction();
                }
            }
        }
    }

    private void OnEnable()
    {
        IsPress = false;
        ReActionCount = 0;
        TotalMagnitude = 0f;
    }

    private void OnDisable()
    {
        IsPress = false;
        ReActionCount = 0;
        TotalMagnitude = 0f;
    }

    private void OnDrag(Vector2 delta)
    {
        // A single step over 5 resets at once. Steps of 3 accumulate to 3, 6, 9 and 12, and the
        // next drag after the total passes 10 resets.
        if (delta.magnitude > 5f || TotalMagnitude> 10f)
        {
            ReActionCount = 0;
            TotalMagnitude = 0f;
        }
        else
        {
            TotalMagnitude += delta.magnitude;
        }
    }

    private void OnPress(bool pressed)
    {
        IsPress = pressed;
        ReActionCount = 0;
        TotalMagnitude = 0f;
    }



}
