/*
 * Logs the tutorial player in before moving to MyPage. The first Update shows the loading icon and
 * starts MyServerConnect with the Tutorial key, and later frames poll IsFinished. Once that
 * returns true, MyPage is loaded asynchronously with activation held back, and the next frame
 * allows activation and hides the icon.
 */
using UnityEngine;
using CalreTo.SummonRoad;

public class TutorialLogin : MonoBehaviour
{

    private enum STATE
    {
        OPEN,
        WAIT,
        END,

        ASYNC,
        TRANS,
    }

    [SerializeField]
    private UIRoot MyUIRoot = default(UIRoot);

    [SerializeField]
    private ServerConnect MyServerConnect = default(ServerConnect);

    private STATE MyState = default(STATE);

    private AsyncOperation MyAsyncOperation = default(AsyncOperation);

    // Use this for initialization
    void Awake()
    {
        Application.targetFrameRate = Global.DefaultFPS;

        if (dataContainer.Connecting == false)
        {
            Application.LoadLevel("Title");
        }

        MyState = STATE.OPEN;
    }

    void Update()
    {
        switch (MyState)
        {
            case STATE.OPEN:
                LoadingIcon.Instance.ON();
                MyServerConnect.Initialize();
                MyServerConnect.ConnectStart("Tutorial");
                MyState = STATE.WAIT;
                break;

            case STATE.WAIT:
                if (MyServerConnect.IsFinished())
                {
                    MyState = STATE.END;
                }
                break;

            case STATE.END:
                MyAsyncOperation = Application.LoadLevelAsync("MyPage");
                MyAsyncOperation.allowSceneActivation = false;
                MyState = STATE.TRANS;
                break;

            case STATE.ASYNC:
                break;

            // TRANS remains the state until the scene switches, so these two calls repeat on every
            // frame until then.
            case STATE.TRANS:
                MyAsyncOperation.allowSceneActivation = true;
                LoadingIcon.Instance.OFF();
                break;
        }
    }
}
