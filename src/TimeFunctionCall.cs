/*
 * Runs callFunction every callInterval seconds of wall-clock time once Init turns it on. Awake
 * leaves it inactive, and each call restarts the interval from the moment it fired.
 */
using UnityEngine;
using System;

public class TimeFunctionCall : MonoBehaviour {
    [SerializeField] private EventDelegate callFunction;
    [SerializeField] private double callInterval;

    private DateTime BeforeTime;
    private bool    bActive;

    public void _UpdateBeforeTime() {
        this.BeforeTime = DateTime.Now;
    }

    void Awake() {
        this.bActive = false;
    }

    public void Init( bool act = true ) {
        this._UpdateBeforeTime();
        this.bActive = act;
    }

    void Update() {
        if (this.bActive == false) return;

        // An interval of 0 or less fires on every active frame.
        if ((DateTime.Now - this.BeforeTime).TotalSeconds >= this.callInterval) {
            callFunction.Execute();
            _UpdateBeforeTime();
        }
    }
}
