/*
 * Runs the XML-driven UI layer as a scene singleton. Layouts fetched through dataContainer become
 * XUI objects keyed by path, and a touch that ends near where it began is matched by GameObject
 * instance ID to a registered element. Update reads input every frame and runs three passes on
 * local-millisecond timers: queued requests every 200 ms; layout updates, resource loading and
 * deferred teardown every 500 ms; and blink alpha every 100 ms. Actions are strings of the form
 * Class.Method(args), resolved by reflection in execute.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Reflection;
using System;
using CalreTo.SummonRoad;

public class XUIManager : MonoBehaviour
{
    /// <summary>
    /// Greatest distance, in UICamera touch-position units, between press and release for the
    /// release to count as a click.
    /// </summary>
    private const float TOUCH_RANGE = 20f;
    private Vector2 TouchPos = Vector2.zero;

    private static XUIManager _instance;
    private Dictionary<string, XUI> mXUIList = new Dictionary<string, XUI>();
    /// <summary>
    /// Maps a GameObject instance ID to its layout element; updateInput and getLastClickElement
    /// read it, and _destroyAll clears it.
    /// </summary>
    public Dictionary<int, XUIElement> mReverseList = new Dictionary<int, XUIElement>();
    Dictionary<string, Dictionary<string, object>> mLocalResources = new Dictionary<string, Dictionary<string, object>>();
    /// <summary>
    /// Actions run on every main pass, keyed by the delegate's hash code.
    /// </summary>
    private Dictionary<int, System.Action> mUpdateAction = new Dictionary<int, Action>();
    private XUIConst mConst = new XUIConst();

    private Dictionary<string, GameObject> mScrollGrid = new Dictionary<string, GameObject>();

    private Dictionary<string, XUIResource> mResources = new Dictionary<string, XUIResource>();
    private Dictionary<string, XUIConnecter> mConnects = new Dictionary<string, XUIConnecter>();

    private const int FRAME_RATE_MAIN = 2;
    private const int FRAME_RATE_INPUT = 30;
    private const int FRAME_RATE_RENDER = 10;
    private const int FRAME_RATE_CONNECT = 5;
    private long prev_time;
    private long prev_time_render;
    private long prev_time_connect;
    private long prev_time_input;
    private const int DECOMPRESS_BUF_SIZE = 512000;
    private const int LOAD_RESOURCE_LIMIT = 5;

    /// <summary>
    /// Teardown flags: destroyAll and destroyResourceAll only set these, and updateMain does the
    /// work at the end of its pass.
    /// </summary>
    private bool mIsDestroy  = false;
    private bool mIsDestroyResource  = false;
    private Dictionary<int, UITexture> mBlinkList = new Dictionary<int, UITexture>();
    /// <summary>
    /// Alpha applied to every blink texture; the iTween loop in Start moves it between 0 and 1.
    /// </summary>
    private float mBlinkValue = 1;

    /// <summary>
    /// Instance ID of the element whose click ran most recently; -1 until a click happens.
    /// </summary>
    private int mLastClickInstanceID = -1;

    public XUIManager()
    {
        
    }



    /// <summary>
    /// Returns null before Awake has run and after OnDestroy.
    /// </summary>
    public static XUIManager getInstance()
    {
        return _instance;
    }


    /// <summary>
    /// The first call for a path creates and loads a new XUI with onLoad. Later calls pass only the
    /// new XML to the existing XUI, so onLoad is not used for an already known path.
    /// </summary>
    public void setXml(string xml_path, string xml, Action onLoad = null)
    {
        XUI xui = null;

        if (!mXUIList.ContainsKey(xml_path))
        {
            xui = new XUI();
            xui.loadXml(xml_path, xml, onLoad);
            mXUIList[xml_path] = xui;
        }
        else
        {
            mXUIList[xml_path].updateXml(xml);
        }
    }

    public void setConstXml(string name, string xml)
    {
        mConst.loadXml(name, xml);
    }

    public XUIConst getConst()
    {
        return mConst;
    }

    public void loadXml(string xml_path, bool enable_error_popup = false)
    {
		// loadXmlへ処理変更
        dataContainer.Cm.setTask (
			dataContainer.Con.GetLayoutXml(xml_path,
		                               (GetLayoutXmlResponse GetLayoutXmlRes) => {
			// Only a successful response is stored; the name under which it is stored comes from
			// the response, not from xml_path.
			if ( GetLayoutXmlRes.Rescode == Connecter.RESCODE.SUCCESS ) {
			    getInstance ().setXml (GetLayoutXmlRes.XmlName, GetLayoutXmlRes.XmlData);
			}
		},
        PopupError.GetHandler(() => {
            // The retry calls loadXml with the flag left at its default of false, so this callback
            // itself retries at most once.
            if (enable_error_popup)
            {
                loadXml(xml_path);
            }
        }),
		() => {
		},
             progress)
		);

    }

    public void loadXmlEx(string xml_path, Action onLoad, Action onError = null)
    {
        // loadXmlへ処理変更
        dataContainer.Cm.setTask (
            dataContainer.Con.GetLayoutXml(xml_path,
                                           (GetLayoutXmlResponse GetLayoutXmlRes) => {
                if ( GetLayoutXmlRes.Rescode == Connecter.RESCODE.SUCCESS ) {
                    getInstance ().setXml (GetLayoutXmlRes.XmlName, GetLayoutXmlRes.XmlData, onLoad);
                }
            },
                                           PopupError.GetHandler(() => {
                // The error callback is optional; without it a failure does nothing further here.
                if (onError != null)
                {
                    onError();
                }

            }),
                                           () => {
            },
                                           progress)
        );

    }

    public void loadConstXml(string xml_path)
    {
        // loadXmlへ処理変更
        dataContainer.Cm.setTask (
            dataContainer.Con.GetLayoutXml(xml_path,
                                           (GetLayoutXmlResponse GetLayoutXmlRes) => {
                if ( GetLayoutXmlRes.Rescode == Connecter.RESCODE.SUCCESS ) {
                    getInstance ().setConstXml (GetLayoutXmlRes.XmlName, GetLayoutXmlRes.XmlData);
                }
            },
                                           PopupError.GetHandler(() => {
                // Retries with no limit or flag, so each failure queues another request for the
                // same path.
                loadConstXml(xml_path);
            }),
                                           () => {
            },
                                           progress)
        );

    }

    public void progress(float progress)
    {

    }

    void Awake()
    { 
        // Set in Awake so that other components can call getInstance from their own Start.
        _instance = gameObject.GetComponent<XUIManager>();
        preLoadLocalResources();
    }

    // Use this for initialization
    void Start()
    {
        // prev_time_input is not set here; Update does not read it.
        prev_time = prev_time_connect = prev_time_render = dataContainer.getLocalTimeMs();

        // Ping-pongs the blink value between 0 and 1 over 1.5 s each way by calling
        // updateBlinkValue on every tween step.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 1.5f, "easeType", "linear", "onupdate", "updateBlinkValue", "loopType", iTween.LoopType.pingPong));
    }

    /// <summary>
    /// Destroys and forgets a single layout at once; an unknown path is ignored.
    /// </summary>
    public void destroy(string xml)
    {
        if (mXUIList.ContainsKey(xml))
        {
            mXUIList[xml].destroy();
            mXUIList.Remove(xml);
        }
    }

    public void destroyAll()
    {
        mIsDestroy = true;
    }

    /// <summary>
    /// Clears the flag first, then destroys every XUI and empties both lookups.
    /// </summary>
    private void _destroyAll()
    {
        mIsDestroy = false;
        foreach (XUI xui in mXUIList.Values)
        {      
            xui.destroy(); 
        }
        mXUIList.Clear();
        mReverseList.Clear();
    }


    void OnDestroy()
    {
        Debug.Log("OnDestroy");
        _instance = null;
    }

    void Update()
    {
        updateInput();

        // Each pass compares against its own timestamp. When a frame takes longer than an
        // interval, the pass still runs only once, and its timer restarts from the current time.
        if (dataContainer.getLocalTimeMs() - prev_time_connect >= 200)
        {
            prev_time_connect = dataContainer.getLocalTimeMs();
            updateConnect();
        }

        if (dataContainer.getLocalTimeMs() - prev_time >= 500)
        {
            prev_time = dataContainer.getLocalTimeMs();
            updateMain();
        }

        if (dataContainer.getLocalTimeMs() - prev_time_render >= 100)
        {
            prev_time_render = dataContainer.getLocalTimeMs();
            updateRender();       
        }
    }


    /// <summary>
    /// タッチ処理を入れ@動かし過ぎていなければclick扱いに
    /// </summary>
    public void updateInput()
    {
        if (Input.touchCount > 0) {
            // タッチの瞬間だけ実行
            Touch touch = Input.GetTouch(0);
            // Records where the first touch began; the release check below measures movement from
            // here.
            if ( touch.phase == UnityEngine.TouchPhase.Began) {
                TouchPos.x = UICamera.lastTouchPosition.x;
                TouchPos.y = UICamera.lastTouchPosition.y;

            }

        }

        if ( Input.touchCount > 0 ) {
            // 離した瞬間だけ実行
            if ( Input.GetTouch(0).phase == UnityEngine.TouchPhase.Ended) {
                
                Vector2 TouchEndPos = new Vector2(UICamera.lastTouchPosition.x, UICamera.lastTouchPosition.y);
                // 移動量計算
                TouchEndPos -= TouchPos;
                // Example: a press at (100,100) and a release at (112,116) give a move of (12,16),
                // which has length 20. That is not below TOUCH_RANGE, so the release is treated as
                // a drag, not a click.
                double sqrtLen = System.Math.Sqrt((double)(TouchEndPos.x * TouchEndPos.x + TouchEndPos.y * TouchEndPos.y));
                // 距離が短い場合はtouchfalseを返す
                if ( sqrtLen < TOUCH_RANGE && UICamera.selectedObject != null ) {
                    int instanceID = UICamera.selectedObject.GetInstanceID();
                    if ( mReverseList.ContainsKey( instanceID ) ) {
                        XUIElement element = mReverseList[instanceID];
                        // Only elements that have a "click" attribute react. The ID is recorded
                        // before execute runs, so the handler can call getLastClickElement to read
                        // its own element.
                        if (element.ContainsKey("click"))
                        {
                            Debug.Log("XUIManager : click : " + element["click"]);

                            // クリックした情報をためる
                            mLastClickInstanceID = instanceID;

                            execute(element["click"] as string);
                            CommonAudio.PlaySE (CommonAudio.SE.NOMAL_TAP);
                        }
                    }
                }
            }
        }

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // 一番上の画面の戻るボタンを実行
            XUI xui = null;
            // Only the first layout found in the enumeration with a registered back handler
            // receives the Escape press.
            foreach (KeyValuePair<string, XUI> item in mXUIList)
            {
                if ( item.Value.getOnBackCount() > 0 )
                {
                    xui = item.Value;
                    break;
                }
            }
            if ( xui != null )
            {
                xui.onBack();
            }
        }
    }


    

    public void updateMain()
    {
        // onUpdate runs on every layout; its return value is not used.
        foreach (KeyValuePair<string, XUI> item in mXUIList)
        {
                // キャッシュされているupdateActionを実行
            if (item.Value.onUpdate())
            {
            }
        }

        // At most LOAD_RESOURCE_LIMIT (5) load coroutines start per pass. A resource that still
        // reports isLoad() is picked up on a later pass.
        int loaded_count = 0;
        foreach (KeyValuePair<string, XUIResource> item in mResources)
        {
            if ( item.Value != null && item.Value.isLoad() ) {
                // ロード制限数で止める
                if (loaded_count >= LOAD_RESOURCE_LIMIT )
                {
                    break;
                }
                loaded_count++;
                StartCoroutine(item.Value.loadResource(item.Key));
            }
        }


        foreach (KeyValuePair<int, System.Action> action in mUpdateAction)
        {
            action.Value();
        }

        // Teardown comes after all of the loops above, so mXUIList is not changed while it is
        // being enumerated.
        if (mIsDestroy)
        {
            _destroyAll();
        }

        if (mIsDestroyResource)
        {
            _destroyResourceAll();
        }
    }
    public void updateRender()
    {
        foreach (KeyValuePair<int, UITexture> item in mBlinkList)
        {
            UITexture tex = item.Value;
            if ( tex == null) { continue; }
            // Textures whose parent is inactive in the hierarchy keep their last alpha until they
            // become visible again.
            if ( ! tex.transform.parent.gameObject.activeInHierarchy ) { continue; }

            tex.alpha = mBlinkValue;
        } 
    }


    public void updateConnect()
    {
        // Keys are copied first because entries are removed during the loop. Each queued connecter
        // starts once and is then dropped, and null entries are discarded.
        List<string> keyList = new List<string>(mConnects.Keys);
        foreach (var key in keyList)
        {
            if (mConnects[key] == null)
            {
                mConnects.Remove(key);
                continue;
            }

            StartCoroutine(mConnects[key].connect());
            mConnects.Remove(key);
        }
    }


    /// <summary>
    /// アップデート予約
    /// </summary>
    /// <param name="a">更新毎に実行するAction</param>
    public void setActionOnUpdate(System.Action a)
    {
        // An action with the same hash code as one already registered replaces it instead of
        // running twice.
        int key = a.GetHashCode();
        mUpdateAction[key] = a;
    }



    public void destroyResourceAll()
    {
        mIsDestroyResource = true;
    }

    /// <summary>
    /// Calls destroy on each resource, but the entries stay in mResources, so getResource keeps
    /// returning the same objects for their URLs.
    /// </summary>
    private void _destroyResourceAll()
    {
        foreach (var item in mResources)
        {
            item.Value.destroy();
        }
        mIsDestroyResource = false;
    }

    /// <summary>
    /// Caches one XUIResource per "url" value. It returns whatever Resource holds at this moment,
    /// and updateMain starts the actual loading later.
    /// </summary>
    public object getResource(XUIElement obj)
    {
        string url = (string)obj["url"];

        if ( !mResources.ContainsKey(url) )
        {
            mResources[url] = XUIResource.getInstance(obj);
        }

        return mResources[url].Resource;
    }

    /// <summary>
    /// Groups each child of the XUILocalResources object by that child's name. Only the "font" and
    /// "animator" groups are filled with components; any other group ends up as an empty
    /// dictionary. The root is then deactivated.
    /// </summary>
    public void preLoadLocalResources()
    {
        Transform localResourcesRoot = transform.Find("XUILocalResources");
        for (int i = 0; i < localResourcesRoot.childCount; i++)
        {
            Transform localResourcesChild = localResourcesRoot.GetChild(i);
            mLocalResources[localResourcesChild.name] = new Dictionary<string, object>();
            for (int j = 0; j < localResourcesChild.transform.childCount; j++)
            {
                Transform localResourcesGrandson = localResourcesChild.transform.GetChild(j);
                switch (localResourcesChild.name)
                {
                    case "font":
                        mLocalResources["font"][localResourcesGrandson.name] = localResourcesGrandson.GetComponent<UIFont>();
                        break;
                    case "animator":
                        mLocalResources["animator"][localResourcesGrandson.name] = localResourcesGrandson.GetComponent<Animator>();
                        break;
                }
            }
        }
        localResourcesRoot.gameObject.SetActive(false);
    }

    public object getLocalResource(string res_type, string res_name)
    {
        // Returns null for an unknown type or name instead of throwing.
        if ( ! mLocalResources.ContainsKey(res_type) || ! mLocalResources[res_type].ContainsKey(res_name) ) {
            return null;
        }

        return mLocalResources[res_type][res_name];
    }

    /// <summary>
    /// とりあえず引数は、以下限定として実装する
    ///
    ///  * プリミティブな値（数値、文字列、bool値）をカンマ区切りで文字列として渡す
    ///  * {hoge:1, piyo:2 } の形式は分割せず、1つの文字列として渡す
    /// </summary>
    /// <param name="_method">Method.</param>
    /// <param name="_arg">Arguments.</param>
    public System.Object execute(string _method, System.Object _arg = null)
    {
        System.Object _ret = null;
        
        // Splits "Class.Method(args)": the text before the first dot, then the text up to the next
        // "(", then any single character, then everything that is not a parenthesis. Example:
        // "Foo.Bar(1,2)" gives Foo, Bar and "1,2".
        Match _match_method = Regex.Match(_method, "^([^" + Regex.Escape(".") + "]+)" + Regex.Escape(".") + "([^" + Regex.Escape("(") + "]+).{1}([^" + Regex.Escape(")") + Regex.Escape("(") + "]*)");
        if ( _match_method.Length <= 1) {
            return null;
        }

        string class_name = _match_method.Groups[1].Value;
        string method_name = _match_method.Groups[2].Value;

        string[] _args = null;
        if (_match_method.Length > 2) {
            string str_args = _match_method.Groups[3].Value;
            if (str_args != string.Empty) {
                // Example: "{a:1,b:2}" matches, so it is passed as one string. "1,a" does not
                // match, so it becomes the two strings "1" and "a".
                Match _match = Regex.Match(str_args, "{.+}");
                if (_match.Length > 1) {
                    _args = new string[]{str_args};
                } else {
                    _args = str_args.Split(',');
                }
            }
        }

        // A class name without an assembly qualifier is looked up only in the calling assembly and
        // the core library.
        Type t = Type.GetType(class_name);
        if (t == null) {
            return null;
        }

        // GetMethod with only a name finds public methods. The method is invoked with a null
        // target, so it must be static and accept the string arguments and the optional extra
        // argument.
        MethodInfo mi = t.GetMethod(method_name);
        if (mi == null) {
            return null;
        }

        object[] _argv = null;
        // The extra argument goes after the parsed strings. Example: "Foo.Bar(1)" with _arg x is
        // invoked as Bar("1", x).
        if (_arg != null && _args != null) {
            _argv = new object[_args.Length+1];

            object[] _a1 = {
                _arg
            };
            _args.CopyTo(_argv, 0);
            _a1.CopyTo(_argv, _args.Length);
        } else if (_args != null) {
            _argv = _args;
        } else if (_arg != null) {
            _argv = new object[] { _arg };
        }
        _ret = mi.Invoke(null, _argv);

        return _ret;
    }

    /// <summary>
    /// Returns null when nothing has been clicked or when the element has since been removed from
    /// mReverseList, for example by _destroyAll.
    /// </summary>
    public XUIElement getLastClickElement()
    {
        if (!mReverseList.ContainsKey(mLastClickInstanceID))
        {
            return null;
        }

        return mReverseList[mLastClickInstanceID];
    }

    public void addGridObject(string name, GameObject grid)
    {
        mScrollGrid[name] = grid;
    }

    public void addBlink(UITexture tex)
    {
        // Dictionary.Add throws if the same texture is registered twice.
        mBlinkList.Add(tex.GetInstanceID(), tex);
    }

    public void updateBlinkValue(float val)
    {
        mBlinkValue = val;
    }

    public void connect(string _url, string _json_params, System.Action<string> _success, System.Action _error, bool _isCompress)
    {
        // A second request for a URL that is still queued is dropped. Once updateConnect has
        // started the request and removed it, the same URL can be queued again.
        if ( mConnects.ContainsKey(_url) ) {
            return ;
        }

        mConnects.Add(_url, new XUIConnecter(_url, _json_params, _success, _error, _isCompress));
    }
}
