/*
 * Base for scene roots. PressCall_Click passes a clicked key to its registered handler and ignores
 * unknown keys. Awake resets the frame rate, loads Title when not connected and stops BGM. Update
 * pumps dataContainer.Cm each frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SceneRootBase : MonoBehaviour {
    protected Dictionary<string, Action<string>> MyClickCallDictionary = new Dictionary<string, Action<string>>();

    public void PressCall_Click( string key ) {
        if (this.MyClickCallDictionary.ContainsKey( key ) == true) {
            this.MyClickCallDictionary[key]( key );
        }
    }

    virtual protected void Awake() {
        Global.FrameRate(0, dataContainer.DefaultFPS );
        if (dataContainer.Connecting == false) {
            Application.LoadLevel( "Title" );
        }

        CommonAudio.StopBGM();
    }

	virtual protected void Start() {}

    virtual protected void Update() {
        if (dataContainer.Cm != null) {
            dataContainer.Cm.update();
        }
    }
}
