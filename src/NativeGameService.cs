/*
 * Keeps one persistent Google Play games connection object and mirrors its state into
 * dataContainer.GameService and the GAME_SERVICE PlayerPrefs key. The value is 1 after a
 * successful connect and 2 after a failed connect or End. ConnectAction switches between Init and
 * End based on that value. The achievement calls remember unlocked ids for the life of the
 * instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class NativeGameService : MonoBehaviour
{
    private static NativeGameService MyInstance = null;

    private bool MyInited = false;
    private List<string> MyUnlockAchievmentList = new List<string>();
    
    public static NativeGameService GetInstance{ get{ return MyInstance; } }
    
    public bool isInit { get{ return this.MyInited; } }

    void Awake() {
        Debug.Log ("NativeGameService");
        if (NativeGameService.MyInstance != null) {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad( this.gameObject );
        NativeGameService.MyInstance = this;
        this.MyInited = false;
    }

    private void ActionConnectionResultReceived( GooglePlayConnectionResult result ) {
        // isInit becomes true once any result arrives, whether it succeeded or not.
        this.MyInited = true;
        if (result.IsSuccess == true) {
            dataContainer.GameService = 1;
        } else {
            dataContainer.GameService = 2;
        }
        PlayerPrefs.SetInt( "GAME_SERVICE", dataContainer.GameService );
        PlayerPrefs.Save();
    }
    
    public void Init() {
        this.MyInited = false;
        GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
        GooglePlayConnection.Instance.Connect();
    }

    public void End() {
        this.MyInited = false;
        GooglePlusAPI.Instance.ClearDefaultAccount();
        GooglePlayConnection.Instance.Disconnect();
        dataContainer.GameService = 2;
        PlayerPrefs.SetInt( "GAME_SERVICE", dataContainer.GameService );
        PlayerPrefs.Save();
    }

    public void ConnectAction() {
        if (dataContainer.GameService == 1) {
            this.End();
        } else {
            this.Init();
        }
    }

    public void ShowAchievements() {
        GooglePlayManager.Instance.ShowAchievementsUI();
    }

    public void UnlockAchievements( List<LitJson.CalreTo.AchievedContainer> achieveList ) {
        foreach (LitJson.CalreTo.AchievedContainer achieve in achieveList) {
            // Ids this instance has already unlocked are skipped; the single-id overload below has
            // no such check and records every id it is given.
            if (this.MyUnlockAchievmentList.Contains( achieve.achieve_id ) == false) {
                this.UnlockAchievements( achieve.achieve_id );
            }
        }
    }

    public void UnlockAchievements( string id ) {
        GooglePlayManager.Instance.UnlockAchievementById( id );
        GooglePlayManager.Instance.reportAchievementById( id );
        this.MyUnlockAchievmentList.Add( id );
    }

    public void ResetAchievements() {
        GooglePlayManager.Instance.ResetAllAchievements();
        // Clearing the local list lets the list overload unlock the same ids again.
        this.MyUnlockAchievmentList.Clear();
    }
}
