/*
 * Builds an NGUI widget tree under an existing scene GameObject from XML markup, one incremental
 * pass per onUpdate call, until every element has finished loading. loadXml parses the markup and
 * resets state. Each pass walks the tree from the root node, keying elements by document order in
 * mElements, so records from earlier passes are reused. Only elements not yet at SUCCESS are
 * worked on again, such as images and bundles waiting on XUIManager resources, and a pass with
 * nothing left unfinished marks the layout complete. Conditions, constants and the init, update,
 * complete and back handlers all go through the same manager, and destroy, updateXml and reload
 * tear down the built objects and start again from markup.
 */
using UnityEngine;
using System.Collections.Generic;

using System;
using System.Xml;
using System.Globalization;
using System.Xml.XPath;
using System.IO;
using System.Text.RegularExpressions;

public class XUI {
   /// <summary>
   /// Defaults used when an element omits the matching value: w and h for slide and label, x, y and
   /// zoom for bundle, slide, div and label, and the label font size.
   /// </summary>
   const float DEF_WIDTH = 300;
   const float DEF_HEIGHT = 150;
   const float DEF_X = 0;
   const float DEF_Y = 0;
   const float DEF_ZOOM = 1f;
   const int DEF_FONT_SIZE = 16;

   private XUIManager mManager;
   private string mXml;
   /// <summary>
   /// Element records keyed by their document-order index from _createObj, with key 0 always the
   /// root. Every pass reuses the same keys, which is what lets a pass pick up each element where
   /// the previous one left off.
   /// </summary>
   private Dictionary<int, XUIElement> mElements;
   private XmlNode mRootNode;
   private GameObject mRootGameObj;
   private string mXmlName = string.Empty;
   /// <summary>
   /// Running key counter, reset to 0 at the start of each pass.
   /// </summary>
   private int mElementIdx;
   /// <summary>
   /// Elements reached in the current pass that were not already at SUCCESS. Zero after a pass with
   /// an active root means the layout is complete.
   /// </summary>
   private int mNotSucceedCount;
   /// <summary>
   /// Set by the first pass that ends with the root active; loadXml and updateXml clear it again.
   /// </summary>
   private bool mIsLoaded;
   private bool mIsComplete;
   /// <summary>
   /// While true, _createObj builds nothing; reload clears it.
   /// </summary>
   private bool mIsReload;
   /// <summary>
   /// Callback given to loadXml, invoked once by the next pass and then cleared. It is only
   /// replaced when a non-null one is passed, so updateXml keeps a pending callback.
   /// </summary>
   private System.Action mOnLoadAction;
   /// <summary>
   /// Handler lists. Entries from init, update, complete and back tags are method strings run
   /// through XUIManager.execute; the update and complete lists also invoke System.Action entries
   /// directly.
   /// </summary>
   private List<object> mOnLoadMethod = new List<object> ();
   private List<object> mOnUpdateMethod = new List<object> ();
   private List<object> mOnCompleteMethod = new List<object> ();
   private List<object> mOnBackMethod = new List<object> ();

   /// <summary>
   /// Requires a GameObject named XUIManager carrying an XUIManager component in the scene;
   /// otherwise Find returns null and the GetComponent call throws.
   /// </summary>
   public XUI() {
      mManager = GameObject.Find ("XUIManager").GetComponent<XUIManager>();
   }

   /// <summary>
   /// Runs only when the garbage collector finalizes the instance, not on destroy.
   /// </summary>
   ~XUI() {
      Debug.Log("XUI Destruct");
   }

   /// <summary>
   /// Resets the handler lists, records and flags, then parses the xml into mRootNode; no
   /// GameObjects are built until onUpdate runs. MoveToContent skips past any declaration, so
   /// ReadNode reads just the root element. Malformed markup makes the reader throw from here.
   /// </summary>
   public void loadXml(string name, string xml, System.Action onLoad = null) {
      this.mXml = xml;
      // The old dictionary is dropped without destroying its GameObjects; call destroy first to
      // remove them, as updateXml does.
      this.mElements = new Dictionary<int, XUIElement>();
      this.mOnLoadMethod = new List<object>();
      this.mOnUpdateMethod = new List<object>();
      this.mOnCompleteMethod = new List<object>();
      this.mOnBackMethod = new List<object>();
      this.mIsLoaded = false;
      this.mIsComplete = false;
      this.mIsReload = false;
      if (onLoad != null) {
         this.mOnLoadAction = onLoad;
      }
      XmlDocument doc = new XmlDocument();
      XmlReaderSettings settings = new XmlReaderSettings();
      settings.IgnoreComments = true;
      XmlReader reader = XmlReader.Create(new StringReader(xml), settings);
      if (reader == null) {
         Debug.Log("load xml failed : " + xml);
      } else {
         this.mXmlName = name;
         reader.MoveToContent();
         this.mRootNode = doc.ReadNode(reader);
      }
   }

   /// <summary>
   /// Tears down the built elements and restarts from new markup under the same name. Because the
   /// dictionary is emptied, the next onUpdate binds the root again by name and rebuilds from key
   /// 0.
   /// </summary>
   public void updateXml(string xml) {
      bool was_active = false;
      // If the root was showing, it is hidden during destruction and shown again afterwards, so it
      // ends in the same active state.
      if (this.mRootGameObj != null && this.mRootGameObj.activeInHierarchy) {
         was_active = true;
         this.mRootGameObj.SetActive(false);
      }
      this.destroy();
      if (was_active) {
         this.mRootGameObj.SetActive(true);
      }
      this.mIsLoaded = false;
      this.loadXml(this.mXmlName, xml);
   }

   public bool isReload() {
      return this.mIsReload;
   }

   /// <summary>
   /// Rebuilds from the markup last passed to loadXml.
   /// </summary>
   public void reload() {
      this.mIsReload = false;
      this.updateXml(this.mXml);
   }

   /// <summary>
   /// Destroys each element's GameObject through NGUITools except the root, which is a scene object
   /// only referenced here, then empties the records. Handler lists and flags are left as they are.
   /// </summary>
   public void destroy() {
      if (this.mElements != null && this.mElements.Count > 0) {
         foreach (XUIElement obj in this.mElements.Values) {
            if (obj.GameObject != null && obj.GameObject.GetInstanceID() != this.mRootGameObj.GetInstanceID()) {
               NGUITools.Destroy(obj.GameObject);
            }
         }
      }
      this.mElements = new Dictionary<int, XUIElement>();
   }

   /// <summary>
   /// Runs one build pass and then the registered handlers; call it repeatedly until it returns
   /// false. It returns false without doing anything when no markup is loaded or the layout is
   /// complete. It also returns false after the first successful pass whenever the root is inactive
   /// or destroyed, and returns true otherwise.
   /// </summary>
   public bool onUpdate() {
      if (this.mRootNode == null) {
         return false;
      } 
      if (this.mIsComplete) {
         return false;
      }
      // After the first successful pass, building pauses while the root is inactive and resumes
      // when it is shown again; it also holds once the root has been destroyed (a scene change).
      if (this.mIsLoaded == true && (this.mRootGameObj == null || this.mRootGameObj.activeInHierarchy == false)) {
         return false;
      }

      // Each pass starts its keys from 0 so the walk maps onto the same records as the earlier
      // passes.
      this.mElementIdx = 0;
      this.mNotSucceedCount = 0;
      this._createObj(null, this.mRootNode);

      // A pass in which the root was not found or was not active counts as neither loaded nor
      // complete, so the next call looks the root up again.
      if (this.mRootGameObj != null && this.mRootGameObj.activeInHierarchy == true) {
         this.mIsLoaded = true;
         // Every element besides the root counts as unfinished on the pass that first reaches it.
         // Completion therefore needs at least one later pass in which all reached elements were
         // already at SUCCESS.
         if (this.mNotSucceedCount <= 0) {
            this.mIsComplete = true;
         }
      }

      // init handlers registered during this pass run here once and are then cleared, so each one
      // runs in the pass that first reached its tag.
      if (this.mOnLoadMethod != null) {
         //1回だけ実行(onLoadイベントみたいなもの)
         foreach (var method in this.mOnLoadMethod) {
            if (method is string) {
               this.mManager.execute((string)method);
            }
         }
         this.mOnLoadMethod.Clear();
      }
      if (this.mOnLoadAction != null) {
         this.mOnLoadAction();
         this.mOnLoadAction = null;
      }

      // complete handlers run once, in the pass that sets mIsComplete, and the list is then
      // cleared.
      if (this.mOnCompleteMethod != null && this.mIsComplete == true) {
         foreach (var method in this.mOnCompleteMethod) {
            if (method is string) {
               this.mManager.execute((string)method);
            } else if (method is System.Action) {
               (method as System.Action)();
            }
         }
         this.mOnCompleteMethod.Clear();
      }

      // update handlers run on every pass that gets this far and are never cleared. They stop once
      // the layout is complete, because onUpdate then returns early.
      if (this.mOnUpdateMethod != null) {
         foreach (var method in this.mOnUpdateMethod) {
            if (method is string) {
               this.mManager.execute((string)method);
            } else if (method is System.Action) {
               (method as System.Action)();
            }
         }
      }

      return true;
   }

   /// <summary>
   /// Number of back handlers still stacked.
   /// </summary>
   public int getOnBackCount() {
      return this.mOnBackMethod.Count;
   }

   /// <summary>
   /// Pops and runs the most recently registered back handler, so handlers fire in reverse order of
   /// registration, one per call. While the root is missing or hidden it does nothing and leaves
   /// the stack intact.
   /// </summary>
   public void onBack() {
      if (this.mOnBackMethod == null || this.mOnBackMethod.Count <= 0) {
         return;
      }
      if (this.mRootGameObj == null || this.mRootGameObj.activeInHierarchy == false) {
         return;
      }
      int last_idx = this.mOnBackMethod.Count - 1;
      this.mManager.execute((string)this.mOnBackMethod[last_idx]);
      mOnBackMethod.RemoveAt(last_idx);
   }

   // How many keys _createObj gives the elements under this node in one pass, whichever way the
   // "if"s among them go.
   private int _countKeys(XmlNode node) {
      int count = 0;
      foreach (XmlNode child in node.ChildNodes) {
         switch (child.Name) {
         // These are the tags _createObj gives a key and then walks into, so each counts itself
         // plus its subtree. Example: an if holding <div><img/></div><init/> counts div 1 + img 1
         // + init 1 = 3.
         case "div": case "img": case "bundle": case "label": case "slide": case "grid": case "if": case "for":
            count += 1 + _countKeys(child);
            break;
         // Handler tags take one key each; their own children are not counted.
         case "init": case "update": case "complete": case "back":
            count++;
            break;
         }
      }
      return count;
   }

   /// <summary>
   /// Each child goes through _createObj, which ignores non-element nodes and unknown tags.
   /// </summary>
   private void _searchChilds(XUIElement parent, XmlNode node) {
      if (mElements == null) {
         return;
      }
      foreach (XmlNode r_node in node.ChildNodes) {
         this._createObj(parent, r_node);
      }
   }

   /// <summary>
   /// Handles the root tag. When key 0 exists the root is already bound, and only its children are
   /// walked. Otherwise the GameObject named by the name attribute is looked up; if it is absent or
   /// inactive nothing is recorded, so the next pass looks it up again. A root tag without a name
   /// attribute builds nothing.
   /// </summary>
   private void _setRoot(XmlNode node) {
      XUIElement parent = null;
      if (mElements.ContainsKey(0)) {
         parent = mElements[0];
         _searchChilds(parent, node);
      } else {
         foreach (XmlAttribute attr in node.Attributes) {
            switch(attr.Name) {
            case "name":
               mRootGameObj = GameObject.Find(attr.InnerText);
               if (mRootGameObj == null || mRootGameObj.activeInHierarchy == false) {
                  return;
               }
               parent = new XUIElement(null);
               // mElementIdx is still 0 here because every pass starts at the root.
               mElements[this.mElementIdx] = parent;
               parent.Type = node.Name;
               parent.GameObject = mRootGameObj;
               _searchChilds(parent, node);
               break;
            }
         }
      }
   }

   /// <summary>
   /// Visits one node during a pass. It matches the node to its record by key and skips finished
   /// work; otherwise it reads the node's values and runs the loader for its tag before walking its
   /// children.
   /// </summary>
   private void _createObj(XUIElement parent, XmlNode node) {
      if (mElements == null || node == null || node.NodeType != XmlNodeType.Element || this.mIsReload == true) {
         return;
      }

      //rootタグにはGameobjectが指定されている
      //Gameobject取得に失敗したら何もしない
      if (node.Name == "root") {
         _setRoot(node);
         return;
      }
      // Only the root tag may appear without a parent record; any other tag at the top level is
      // ignored.
      if (parent == null) {
         return;
      }

      switch (node.Name) {
         case "div":
         case "img":
         case "bundle":
         case "label":
         case "slide":
         case "grid":
         case "if":
         case "init":
         case "for":
         case "update":
         case "complete":
         case "back":
            //ok
            break;
         // set runs on every pass that reaches it and takes no key, matching _countKeys, which
         // does not count it either.
         case "set":
            this._setConst(node);
            return;
         // Unknown tags take no key, and their children are not visited.
         default:
            return;
      }

      XUIElement obj = null;

      // Keys follow document order. A false "if" skips the keys its children take when it is true,
      // so an "if" that flips between passes leaves every later element its own key.
      this.mElementIdx++;
      // A record is created the first time its key is reached and reused on later passes, keeping
      // its Progress, GameObject and stored values.
      if (!this.mElements.ContainsKey(this.mElementIdx)) {
         obj = new XUIElement(parent);
         this.mElements[this.mElementIdx] = obj;
         obj.Type = node.Name;
      } else {
         obj = this.mElements[this.mElementIdx];
      }

      // An if is transparent: its children are created under the if's own parent, and its record
      // only occupies its key.
      if (node.Name == "if") {
         // 条件に合えば子をオブジェクト解析
         if (_if(node)) {
            _searchChilds(parent, node);
         } else {
            this.mElementIdx += _countKeys(node);
         }
         return;
      } else if (obj.Progress == XUIElement.PROGSTAT.SUCCESS) {
         _searchChilds(obj, node);
         return;
      }

      // This is counted before the loader runs, so an element that finishes in this pass still
      // keeps this pass from completing.
      this.mNotSucceedCount++;

      // Attributes are read first, then child elements. Neither overwrites a key already stored,
      // so attributes win over same-named child elements, and values read on the first pass are
      // kept.
      this._readCommonAttributes(obj, node);
      this._readCommonElements(obj, node);

      // Handler tags register their method and stop here. They get no GameObject, and their
      // children are not walked on this pass.
      switch (node.Name) {
      case "init":
         _setOnLoad(obj, node);
         return;
      case "update":
         _setOnUpdate(obj, node);
         return;
      case "complete":
         _setOnComplete(obj, node);
         return;
      case "back":
         _setOnBack(obj, node);
         return;
      }

      GameObject go = null;
      // The GameObject is created once per record and named from the layout name and the key, e.g.
      // name menu with key 7 gives menu_007, unless a name value overrides it. It is then added to
      // the manager's reverse list under its instance id.
      if (obj.GameObject == null) {
         obj.GameObject = new GameObject(this.mXmlName + "_" + string.Format("{0:D3}", this.mElementIdx));
         go = obj.GameObject;
         go.SetActive(true);
         if (parent.GameObject != null) {
            go.transform.parent = parent.GameObject.transform;
         }
         if (obj.ContainsKey("name")) {
            go.name = (string)obj["name"];
         }
         this.mManager.mReverseList.Add(obj.GameObject.GetInstanceID(), obj);
      } else {
         go = obj.GameObject;
      }

      // for has no loader, so it only gets its GameObject and the walk of its children.
      switch (node.Name) {
      case "div":
         _loadDiv(obj, node);
         break;
      case "img":
         _loadImg(obj, node);
         break;
      case "bundle":
         _loadBundle(obj, node);
         break;
      case "label":
         _loadLabel(obj, node);
         break;
      case "slide":
         _loadSlider(obj, node);
         break;
      case "grid":
         _loadGrid(obj, node);
         break;
      }

      // Children are walked even while this element's loader is still waiting on a resource.
      _searchChilds(obj, node);
   }

   /// <summary>
   /// Copies each XML attribute into the record as its string text, keeping any value already
   /// present.
   /// </summary>
   private void _readCommonAttributes(XUIElement obj, XmlNode node) {
      foreach (XmlAttribute attr in node.Attributes) {
         if (!obj.ContainsKey(attr.Name)) {
            obj[attr.Name] = attr.InnerText;
         }
      }
   }

   /// <summary>
   /// Turns direct child elements into record values. click stores its action attribute, url and
   /// text go through _createText, and any other child stores its inner text under its tag name.
   /// Non-element children such as text nodes are skipped.
   /// </summary>
   private void _readCommonElements(XUIElement obj, XmlNode node) {
      foreach (XmlNode child in node.ChildNodes) {
         if (child.NodeType != XmlNodeType.Element) {
            continue;
         }
         XmlElement element = child as XmlElement;
         switch(element.Name) {
            case "click":
            if (!obj.ContainsKey("click")) {
               foreach (XmlAttribute attr in child.Attributes) {
                  switch (attr.Name) {
                     case "action":
                     obj["click"] = attr.InnerText;
                     break;
                  }
               }
            }
            break;
            case "url":
            if (!obj.ContainsKey("url")) {
               obj[element.Name] = this._createText(child);
            }
            break;
            case "text":
            if (!obj.ContainsKey("text")) {
               obj[element.Name] = this._createText(child);
            }
            break;
            default:
            if (!obj.ContainsKey(element.Name)) {
               obj[element.Name] = element.InnerText;
            }
            break;
         }
      }
   }

   /// <summary>
   /// Loads an image in two steps. The first call adds the texture, collider, widget and drag
   /// components, binds an Animator controller when an animator value is given, requests the
   /// texture and moves to BEGIN. Later calls poll the manager, and until a Texture2D comes back
   /// the element stays at BEGIN and keeps the pass from completing.
   /// </summary>
   private void _loadImg(XUIElement obj, XmlNode node) {
      GameObject go = obj.GameObject;
      GameObject parent = obj.Parent.GameObject;
      if (obj.Progress == XUIElement.PROGSTAT.NON) {
         if (!go.GetComponent<UITexture>()) {
            go.AddComponent<UITexture>();
         }
         if (!go.GetComponent<BoxCollider>()) {
            go.AddComponent<BoxCollider>();
         }
         if(!go.GetComponent<UIWidget>()){
            go.AddComponent<UIWidget>();
            go.GetComponent<UIWidget>().autoResizeBoxCollider = true;
         }
         if (!go.GetComponent<UIDragScrollView>()) {
            go.AddComponent<UIDragScrollView>();
         }
         if (obj.ContainsKey("animator") && !go.GetComponent<Animator>()) {
            go.AddComponent<Animator>();
            go.GetComponent<Animator>().runtimeAnimatorController = (this.mManager.getLocalResource("animator", obj["animator"] as string) as Animator).runtimeAnimatorController;
         }
         XUIManager.getInstance().getResource(obj);
         obj.Progress = XUIElement.PROGSTAT.BEGIN;
      }
      else {
         Texture2D texture = this.mManager.getResource(obj) as Texture2D;
         if (texture != null) {
            // x and y accept pixels or a percentage of the screen size through _getVal, e.g. x=25%
            // on an 800-pixel-wide screen gives 200.
            float x = (obj.ContainsKey("x") == false) ? 0 : this._getVal(obj["x"], Screen.width);
            float y = (obj.ContainsKey("y") == false) ? 0 : this._getVal(obj["y"], Screen.height);
            float zoom = (obj.ContainsKey("zoom") == false) ? 1f : float.Parse(obj["zoom"] as string, CultureInfo.InvariantCulture);

            UITexture widget = go.GetComponent<UITexture>();
            widget.mainTexture = texture;

            // w and h size only the collider; the widget rectangle always takes the texture's own
            // size.
            float width = (!obj.ContainsKey("w")) ?  texture.width : float.Parse((string)obj["w"], CultureInfo.InvariantCulture);
            float height = (!obj.ContainsKey("h")) ? texture.height: float.Parse((string)obj["h"], CultureInfo.InvariantCulture);
            go.GetComponent<BoxCollider>().size = new Vector3(width, height, 1);
            widget.SetRect(0, 0, texture.width, texture.height);
            go.GetComponent<UIWidget>().pivot = this._getPivot(obj);

            if (obj.ContainsKey("blink")) {
               this.mManager.addBlink(widget);
            }
            if (obj.ContainsKey("depth")) {
               go.GetComponent<UIWidget>().depth = int.Parse(obj["depth"] as string);
            }

            go.transform.localPosition = new Vector3(x, y, 0);
            go.transform.localScale = new Vector3(zoom, zoom, 1);

            go.SetActive(true);

            // 親が何か
            // 特定のものの場合は親のほうに移譲したいことがある
            switch (obj.Parent.Type) {
               case "grid":
               this._attachToGrid(obj, node);
               break;
            }
            obj.Progress = XUIElement.PROGSTAT.SUCCESS;
         }
      }
      // end of create image
   }

   /// <summary>
   /// Loads an asset bundle in two steps. The first call requests the bundle; later calls wait
   /// until its first object is available, then replace the placeholder GameObject from _createObj
   /// with an instance of that asset under the parent's GameObject. x and y here are plain numbers,
   /// without the percentage form that img and div accept.
   /// </summary>
   private void _loadBundle(XUIElement obj, XmlNode node) {
      float x = (obj.ContainsKey("x") == false) ? DEF_X : float.Parse(obj["x"] as string, CultureInfo.InvariantCulture);
      float y = (obj.ContainsKey("y") == false) ? DEF_Y : float.Parse(obj["y"] as string, CultureInfo.InvariantCulture);
      float zoom = (obj.ContainsKey("zoom") == false) ? DEF_ZOOM : float.Parse(obj["zoom"] as string, CultureInfo.InvariantCulture);

      // アンバンドル生成の場合は、最初に一個自身を破棄してから行う
      XUIElement tmpObj = obj.Parent;
      GameObject tmpGo = tmpObj.GameObject;

      if (obj.Progress == XUIElement.PROGSTAT.NON) {
         this.mManager.getResource(obj);
         obj.Progress = XUIElement.PROGSTAT.BEGIN;
      } else {
         AssetBundleObjects aObj = this.mManager.getResource(obj) as AssetBundleObjects;
         if (aObj != null && aObj.Object[0] != null) {
            // The placeholder is destroyed immediately and the record is pointed at the instance,
            // so later passes and destroy act on the instance.
            GameObject.DestroyImmediate(obj.GameObject);

            GameObject go = GameObject.Instantiate(aObj.Object[0].asset as GameObject) as GameObject;
            go.SetActive(true);

            go.transform.SetParent(tmpGo.transform);
            obj.GameObject = go;

            if (!go.GetComponent<BoxCollider>()) {
               go.AddComponent<BoxCollider>();
            }
            if(!go.GetComponent<UIWidget>()){
               go.AddComponent<UIWidget>();
               go.GetComponent<UIWidget>().autoResizeBoxCollider = true;
            }
            if (!go.GetComponent<UIDragScrollView>()) {
               go.AddComponent<UIDragScrollView>();
            }
            go.GetComponent<UIWidget>().pivot = this._getPivot(obj);
            go.transform.localPosition = new Vector3(x, y, 0);
            go.transform.localScale = new Vector3(zoom, zoom, 1);

            if (obj.ContainsKey("depth")) {
               go.GetComponent<UIWidget>().depth = int.Parse(obj["depth"] as string);
            }

            switch (tmpObj.Type) {
               case "grid":
               this._attachToGrid(obj, node);
               break;
            }
            obj.Progress = XUIElement.PROGSTAT.SUCCESS;
         }
      }
   }

   /// <summary>
   /// Turns the element into an NGUI scroll area in one call. It adds a panel of w by h (defaults
   /// 300 by 150), soft clipping only when a softness value is above 0, a SpringPanel and a scroll
   /// view. Each component is configured only when it is first added.
   /// </summary>
   private void _loadSlider(XUIElement obj, XmlNode node) {
      GameObject go = obj.GameObject;
      float x = (obj.ContainsKey("x") == false) ? DEF_X : float.Parse(obj["x"] as string, CultureInfo.InvariantCulture);
      float y = (obj.ContainsKey("y") == false) ? DEF_Y : float.Parse(obj["y"] as string, CultureInfo.InvariantCulture);
      float width = (obj.ContainsKey("w") == false) ? DEF_WIDTH : float.Parse(obj["w"] as string, CultureInfo.InvariantCulture);
      float height = (obj.ContainsKey("h") == false) ? DEF_HEIGHT : float.Parse(obj["h"] as string, CultureInfo.InvariantCulture);
      float softness_w = (obj.ContainsKey("softness_w") == false) ? 0 : float.Parse(obj["softness_w"] as string, CultureInfo.InvariantCulture);
      float softness_h = (obj.ContainsKey("softness_h") == false) ? 0 : float.Parse(obj["softness_h"] as string, CultureInfo.InvariantCulture);

      //生成先オブジェクトMUST:
      //@see _createObj
      go.transform.localPosition = new Vector3(x, y, 0);
      go.transform.localScale = Vector3.one;

      //スライド領域
      if (!go.GetComponent<UIPanel>()) {
         go.AddComponent<UIPanel>();
         go.GetComponent<UIPanel>().SetRect(0, 0, width, height);
         if (softness_w > 0f || softness_h > 0f) {
            go.GetComponent<UIPanel>().clipOffset = Vector2.zero;
            go.GetComponent<UIPanel>().clipping = UIDrawCall.Clipping.SoftClip;
            go.GetComponent<UIPanel>().clipSoftness = new Vector2(softness_w, softness_h);
         }
         if (obj.ContainsKey("depth")) {
            go.GetComponent<UIPanel>().depth = int.Parse(obj["depth"] as string);
         }
         if (obj.ContainsKey("sort_order")) {
            go.GetComponent<UIPanel>().sortingOrder = int.Parse(obj["sort_order"] as string);
         }
      }
      if (!go.GetComponent<SpringPanel>()) {
         go.AddComponent<SpringPanel>();
      }

      //スライド容器MUST:
      //NGUIがLocalPosition, LocalScaleにゴミを入れてくる bug?
      go.transform.localPosition = Vector3.zero;
      go.transform.localScale =  Vector3.one;

      if (!go.GetComponent<UIScrollView>()) {
         go.AddComponent<UIScrollView>();
         UIScrollView widget = go.GetComponent<UIScrollView>();
         widget.disableDragIfFits = false;
         widget.restrictWithinPanel = true;
         widget.contentPivot = UIWidget.Pivot.Top;

         if (obj.ContainsKey("dir") && ((string)obj["dir"]).Equals("vertical")) {
            widget.movement = UIScrollView.Movement.Vertical;
            // Momentum scales with the size along the scroll axis: vertical uses a third of the
            // height (150 gives 50) and horizontal a fifth of the width (300 gives 60). Any dir
            // other than vertical, or none at all, scrolls horizontally.
            widget.momentumAmount = (float)Math.Round(height / 3d);
         } else {
            widget.movement = UIScrollView.Movement.Horizontal;
            widget.momentumAmount = (float)Math.Round(width / 5d);
         }
         // A bar is added only for the exact string true.
         if (obj.ContainsKey("scrollbar") && ((string)obj["scrollbar"]).Equals("true")) {
            this._attachBar(go);
         }
         //折り返しを有効
         widget.dragEffect = UIScrollView.DragEffect.MomentumAndSpring;
      }

      obj.Progress = XUIElement.PROGSTAT.SUCCESS;
   }

   /// <summary>
   /// Adds a vertical scroll bar as a sibling of the scroll view, at its right edge. x is half the
   /// view width plus 3 and y is minus half the view height, so a 300 by 150 view puts it at (153,
   /// -75). The bar's foreground is 10 wide and as tall as the view.
   /// </summary>
   private void _attachBar(GameObject go_scroll_view) {
      Vector2 view_size = go_scroll_view.GetComponent<UIPanel>().GetViewSize();
      float bar_x = view_size.x / 2 + 3;// 3: scrollbar width
      view_size = go_scroll_view.GetComponent<UIPanel>().GetViewSize();
      float bar_y =  - (view_size.y / 2);
      float bar_w = 10;
      float bar_h = go_scroll_view.GetComponent<UIPanel>().GetViewSize().y;

      GameObject go_bar = new GameObject("bar");
      GameObject go_bar_front = new GameObject("bar_front");
      // A 7 by 10 texture of 70 pixels, all black at alpha 96; Apply uploads the pixels after the
      // filter mode is set.
      Texture2D tex = new Texture2D(7, 10, TextureFormat.ARGB32, false);
      Color32[] texPixel = new Color32[70];
      for (int i = 0; i < 70; i++) {
         texPixel[i].a = 96;  //透過度
         texPixel[i].r = 0; //赤
         texPixel[i].g = 0; //緑
         texPixel[i].b = 0; //青
      }
      tex.SetPixels32(texPixel);  // ピクセルデータを変更

      go_bar_front.AddComponent<UITexture>();
      //テクスチャを割り当て
      go_bar_front.GetComponent<UITexture>().mainTexture = tex;

      tex.SetPixels32(texPixel);
      tex.filterMode = FilterMode.Point;// ドット感出したいので
      tex.Apply();  // 実際にテクスチャに反映

      go_bar.AddComponent<UIScrollBar>();
      UIScrollBar bar_widget = go_bar.GetComponent<UIScrollBar>();
      // GetComponent<UIWidget> finds the UITexture added above, since NGUI's UITexture is a
      // UIWidget.
      go_bar_front.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Top;
      go_bar_front.GetComponent<UIWidget>().SetRect(0, 0, bar_w, bar_h);
      bar_widget.foregroundWidget = go_bar_front.GetComponent<UIWidget>();
      bar_widget.fillDirection = UIProgressBar.FillDirection.TopToBottom;

      UIScrollView scroll_view = go_scroll_view.GetComponent<UIScrollView>();
      scroll_view.verticalScrollBar = bar_widget;

      go_bar.transform.parent = go_scroll_view.transform.parent;
      go_bar_front.transform.parent = go_bar.transform;
      go_bar.transform.localPosition = new Vector3(bar_x, bar_y, 0);
      go_bar.transform.localScale = new Vector3(1, 1, 1);
   }

   /// <summary>
   /// Makes the element a panel at x,y (pixels or screen percentages), scaled by zoom, and finishes
   /// in this one call. The panel is added without a check; a div reaches this only once, because
   /// it always ends at SUCCESS.
   /// </summary>
   private void _loadDiv(XUIElement obj, XmlNode node) {
      GameObject go = obj.GameObject;
      XUIElement objParent = obj.Parent;
      GameObject parent = objParent.GameObject;
      float x = (obj.ContainsKey("x") == false) ?  DEF_X : this._getVal(obj["x"], Screen.width);
      float y = (obj.ContainsKey("y") == false) ?  DEF_Y : this._getVal(obj["y"], Screen.height);
      float zoom = (obj.ContainsKey("zoom") == false) ?  DEF_ZOOM : float.Parse(obj["zoom"] as string, CultureInfo.InvariantCulture);

      //基準点
      //NOTE: panel
      go.AddComponent<UIPanel>();
      go.GetComponent<UIPanel>().SetRect(x, y, 0, 0);

      go.transform.localPosition = new Vector3(x, y, 0);
      go.transform.localScale = new Vector3(zoom, zoom, 1);

      if (obj.ContainsKey("depth")) {
         go.GetComponent<UIPanel>().depth = int.Parse(obj["depth"] as string);
      }
      if (obj.ContainsKey("sort_order")) {
         go.GetComponent<UIPanel>().sortingOrder = int.Parse(obj["sort_order"] as string);
      }

      obj.Progress = XUIElement.PROGSTAT.SUCCESS;
   }

   /// <summary>
   /// Waits for its parent. While the parent is unfinished, missing or inactive, it returns without
   /// changing Progress, so the label counts as unfinished and is retried next pass. Once allowed,
   /// it adds a UILabel of w by h (defaults 300 by 150) using the manager's font1 font, size
   /// font_size (default 16) and the text value, which may be empty.
   /// </summary>
   private void _loadLabel(XUIElement obj, XmlNode node) {
      //親は必ずDIV
      if (!obj.Parent.Progress.Equals(XUIElement.PROGSTAT.SUCCESS) ||
      obj.Parent.GameObject == null || !obj.Parent.GameObject.activeInHierarchy) {
         return;
      }

      GameObject go = obj.GameObject;
      float x = (obj.ContainsKey("x") == false) ? DEF_X : float.Parse(obj["x"] as string, CultureInfo.InvariantCulture);
      float y = (obj.ContainsKey("y") == false) ? DEF_Y : float.Parse(obj["y"] as string, CultureInfo.InvariantCulture);
      float width = (obj.ContainsKey("w") == false) ? DEF_WIDTH : float.Parse(obj["w"] as string, CultureInfo.InvariantCulture);
      float height = (obj.ContainsKey("h") == false) ? DEF_HEIGHT : float.Parse(obj["h"] as string, CultureInfo.InvariantCulture);
      int font_size = (obj.ContainsKey("font_size") == false) ? DEF_FONT_SIZE : int.Parse(obj["font_size"] as string);
      string text = (obj.ContainsKey("text") == false) ? string.Empty : obj["text"] as string;

      //Note: text
      if (!go.GetComponent<UILabel>()) {
         go.AddComponent<UILabel>();
         go.GetComponent<UILabel>().width = (int)width;
         go.GetComponent<UILabel>().height = (int)height;
         UIFont font = this.mManager.getLocalResource("font", "font1") as UIFont;
         go.GetComponent<UILabel>().bitmapFont = font;
         go.GetComponent<UILabel>().fontSize = font_size;

         go.GetComponent<UILabel>().pivot = this._getPivot(obj);
         go.GetComponent<UILabel>().text = text;

         go.transform.localPosition = new Vector3(x, y, 0);
         go.transform.localScale = Vector3.one;

         if (obj.ContainsKey("depth")) {
            go.GetComponent<UIWidget>().depth = int.Parse(obj["depth"] as string);
         }
      }
      obj.Progress = XUIElement.PROGSTAT.SUCCESS;
   }

   /// <summary>
   /// Configures a UIGrid, sorted alphabetically and vertical only for dir=vertical. Under a slide
   /// it also adds wrap and center-on-child behaviour unless wrap or center is 0. The grid is
   /// registered with the manager under its GameObject name and finishes in one call.
   /// </summary>
   private void _loadGrid(XUIElement obj, XmlNode node) {
      GameObject go = obj.GameObject;

      if (obj.Parent.Type == "slide") {
         if (!obj.ContainsKey("wrap") || (string)obj["wrap"] != "0") {
            if (!go.GetComponent<UIWrapContent>()) {
               go.AddComponent<UIWrapContent>();
            }
         }
         if (!obj.ContainsKey("center") || (string)obj["center"] != "0") {
            if (!go.GetComponent<UICenterOnChild>()) {
               go.AddComponent<UICenterOnChild>();
            }
         }
      }

      // tool
      if (!go.GetComponent<UIGrid>()) {
         go.AddComponent<UIGrid>();

         if (obj.ContainsKey("dir") && (string)obj["dir"] == "vertical") {
            go.GetComponent<UIGrid>().arrangement = UIGrid.Arrangement.Vertical;
         }
         else {
            go.GetComponent<UIGrid>().arrangement = UIGrid.Arrangement.Horizontal;
         }
         go.GetComponent<UIGrid>().sorting = UIGrid.Sorting.Alphabetic;
      }
      if (obj.ContainsKey("w")) {
         go.GetComponent<UIGrid>().cellWidth = float.Parse(obj["w"] as string, CultureInfo.InvariantCulture);
      }
      if (obj.ContainsKey("h")) {
         go.GetComponent<UIGrid>().cellHeight = float.Parse(obj["h"] as string, CultureInfo.InvariantCulture);
      }
      go.transform.localPosition = Vector3.zero;
      go.transform.localScale = Vector3.one;

      this.mManager.addGridObject(go.name, go);

      obj.Progress = XUIElement.PROGSTAT.SUCCESS;
   }

   // Attach to grid object
   private void _attachToGrid(XUIElement obj, XmlNode node) {
      // An attached flag in the record stops repeated attachment; an XML attribute named attached
      // would set the same flag.
      if (obj.ContainsKey("attached")) {
         return;
      }
      
      XUIElement objParent = obj.Parent;
      GameObject go_child = obj.GameObject;
      GameObject go_parent = objParent.GameObject;
      
      // NGUIがLocalPosition, LocalScaleにゴミを入れてくる bug?
      go_child.transform.localPosition = Vector3.zero;
      go_child.transform.localScale = Vector3.one;

      UIGrid grid = go_parent.GetComponent<UIGrid>();
      // The grid adopts the child and lays out again. A wrap content then gets the cell width as
      // its item size, truncated to int.
      grid.AddChild(go_child.transform);
      grid.Reposition();

      if (go_parent.GetComponent<UIWrapContent>()) {
         go_parent.GetComponent<UIWrapContent>().itemSize = (int)grid.cellWidth;
      }

      if (go_parent.GetComponent<UICenterOnChild>()) {
         go_parent.GetComponent<UICenterOnChild>().Recenter();
      }

      //UIDragScrollViewのコンポーネントが上から縦に構成すると効く
      UIDragScrollView drag_scroll = go_child.GetComponent<UIDragScrollView>();
      // For vertical scroll views the collider is shifted down by half its height, e.g. size.y 100
      // gives center (0, -50, 0), and the view is reset.
      if (drag_scroll && drag_scroll.scrollView != null && drag_scroll.scrollView.movement == UIScrollView.Movement.Vertical) {
         if (go_child.GetComponent<BoxCollider>()) {
            go_child.GetComponent<BoxCollider>().center = new Vector3(0,- go_child.GetComponent<BoxCollider>().size.y / 2, 0);
         }
         drag_scroll.scrollView.ResetPosition();
      }

      obj["attached"] = true;
   }

   /// <summary>
   /// Stores the node's inner text as a constant under group (default common) and id; without an id
   /// nothing is stored. It runs on every pass that reaches it, so the value is set again each
   /// time.
   /// </summary>
   private void _setConst(XmlNode node) {
      string _group = "common";
      string _id = string.Empty;
      foreach (XmlAttribute attr in node.Attributes) {
         switch (attr.Name) {
         case "id":
            _id = attr.InnerText;
            break;
         case "group":
            _group = attr.InnerText;
            break;
         }
      }
      if (_id != string.Empty) {
         XUIManager.getInstance().getConst().set(_group, _id, node.InnerText);
      }
   }

   /// <summary>
   /// Evaluates an if tag from its comp attribute; without comp the result is false. An expression
   /// joined by and or or is split only once, at the last connector because the first group is
   /// greedy, with no precedence or nesting. Both halves are evaluated by __if before they are
   /// combined.
   /// </summary>
   private bool _if(XmlNode node) {
      // attributes
      foreach (XmlAttribute attr in node.Attributes) {
         switch (attr.Name) {
         case "comp": {
            Match match = Regex.Match(attr.InnerText, "( and | or )");
            if (match.Groups.Count > 0) {
               Match digestMatch = Regex.Match(attr.InnerText, "(.+)( and | or )(.+)");
               if (digestMatch.Groups.Count < 2) {
                  //error
                  return this.__if(attr.InnerText);
               }
               else {
                  bool isLeft = this.__if(digestMatch.Groups[1].Value);
                  bool isRight = this.__if(digestMatch.Groups[3].Value);
                  if (digestMatch.Groups[2].Value == " and ") {
                     return (isLeft == true) ? isRight : false;
                  }
                  else if (digestMatch.Groups[2].Value == " or ") {
                    return (isLeft == true) ? true : isRight;
                  }
               }
            }
            else {
               return this.__if(attr.InnerText);
            }
         }
         break;
         }
      }
      return false;
   }

   /// <summary>
   /// Evaluates one comparison of the form value sign compare, split at the first two spaces. value
   /// is run through XUIManager.execute, and the result is compared with compare, tried first as a
   /// date, then as an int, then as an invariant float, and otherwise as a string. [ means the
   /// result is less than compare, ] greater, and = equal; strings support only =. Example:
   /// getLevel [ 10 is true when execute returns 7.
   /// </summary>
   private bool __if(string if_str) {
      bool isContinue = false;

      // NOTE: valueはUnity上のメソッドの実行結果で得たいので、条件分岐予約的な物に置き換えられる
      Match match = Regex.Match(if_str, "([^ ]+) ([^ ]+) (.+)");
      if (match.Groups.Count < 4) {
         return false; // error
      }
      // 宣言
      string value = match.Groups[1].Value;
      string sign = match.Groups[2].Value;
      string compare = match.Groups[3].Value;

      object actions = this.mManager.execute(value);
      if (actions != null) {
         // 型比較 compare
         DateTime dateTime;
         int iVal;
         float fVal;
         if (DateTime.TryParse(compare, out dateTime)) {
            // The result is cast straight to DateTime, so value must yield one here. CompareTo is
            // taken compare-first, which is why ] tests for a later result.
            DateTime actionsTime = (DateTime)actions;
            int result = dateTime.CompareTo(actionsTime);
            if (sign == "]" && result == -1) {
               isContinue = true;
            } else if (sign == "=" && result == 0) {
               isContinue = true;
            } else if(sign == "[" && result == 1) {
               isContinue = true;
            }
         } else if (Int32.TryParse(compare, out iVal)) {
            int actionsValue;
            // A string result is parsed, an empty one gives false, and any other result goes
            // through Convert.ToInt32.
            if (actions.GetType() == typeof(System.String)) {
               if ((string)actions == string.Empty) {
                  return false;
               }
               actionsValue = Int32.Parse((string)actions);
            } else {
               actionsValue = Convert.ToInt32(actions);
            }
            if (sign == "[" && actionsValue < iVal) {
               isContinue = true;
            } else if (sign == "=" && actionsValue == iVal) {
               isContinue = true;
            } else if (sign == "]" && actionsValue > iVal) {
               isContinue = true;
            }
         } else if (float.TryParse(compare, NumberStyles.Float, CultureInfo.InvariantCulture, out fVal)) {
            float actionsValue;
            if (actions.GetType() == typeof(System.String)) {
               if ((string)actions == string.Empty) {
                  return false;
               }
               actionsValue = float.Parse((string)actions, CultureInfo.InvariantCulture);
            } else {
               actionsValue = (float)Convert.ToDouble(actions);
            }
            if (sign == "[" && actionsValue < fVal) {
               isContinue = true;
            } else if (sign == "=" && actionsValue == fVal) {
               isContinue = true;
            } else if (sign == "]" && actionsValue > fVal) {
               isContinue = true;
            }
         } else { // 文字列比較オンリー
            if (sign == "=" && compare == (actions as string)) {
               isContinue = true;
            }
         }
      }

      return isContinue;
   }

   // replaceをいい感じに使う
   private string _createText(XmlNode node) {
      string text = node.InnerText;
      foreach (XmlAttribute attr in node.Attributes) {
         switch (attr.Name) {
         case "replace": {
            string action = attr.InnerText;
            string id = (node as XmlElement).InnerText;
            text = this.mManager.execute(action, id) as string;
            break;
         }
         }
      }
      return text;
   }

   /// <summary>
   /// Maps a pivot name to an NGUI pivot. A missing pivot gives Center, and an unrecognised name,
   /// including one in different casing, gives TopLeft.
   /// </summary>
   private UIWidget.Pivot _getPivot(XUIElement obj) {
      UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
      string pivotarg = (obj.ContainsKey("pivot") == false) ? "Center" : obj["pivot"] as string;
      switch (pivotarg) {
      case "Bottom":
         pivot = UIWidget.Pivot.Bottom;
         break;
      case "BottomLeft":
         pivot = UIWidget.Pivot.BottomLeft;
         break;
      case "BottomRight":
         pivot = UIWidget.Pivot.BottomRight;
         break;
      case "Center":
         pivot = UIWidget.Pivot.Center;
         break;
      case "Left":
         pivot = UIWidget.Pivot.Left;
         break;
      case "Right":
         pivot = UIWidget.Pivot.Right;
         break;
      case "Top":
         pivot = UIWidget.Pivot.Top;
         break;
      case "TopLeft":
         pivot = UIWidget.Pivot.TopLeft;
         break;
      case "TopRight":
         pivot = UIWidget.Pivot.TopRight;
         break;
      }
      return pivot;
   }

   /// <summary>
   /// Registers the tag's method attribute once, on the pass that first reaches it, then marks the
   /// tag finished so later passes skip it. The three methods below do the same for update,
   /// complete and back.
   /// </summary>
   private void _setOnLoad(XUIElement obj, XmlNode node) {
      if (obj.Progress != XUIElement.PROGSTAT.NON) {
         return;
      }
      foreach (XmlAttribute attr in node.Attributes) {
         switch (attr.Name) {
         case "method":
            this.mOnLoadMethod.Add(attr.Value);
            break;
         }
      }
      obj.Progress = XUIElement.PROGSTAT.SUCCESS;
   }

   private void _setOnUpdate(XUIElement obj, XmlNode node) {
      if (obj.Progress != XUIElement.PROGSTAT.NON) {
         return;
      }
      foreach (XmlAttribute attr in node.Attributes) {
         switch (attr.Name) {
         case "method":
            this.mOnUpdateMethod.Add(attr.Value);
            break;
         }
      }
      obj.Progress = XUIElement.PROGSTAT.SUCCESS;
   }

   private void _setOnComplete(XUIElement obj, XmlNode node) {
      if (obj.Progress != XUIElement.PROGSTAT.NON) {
         return;
      }
      foreach (XmlAttribute attr in node.Attributes) {
         switch (attr.Name) {
         case "method":
            this.mOnCompleteMethod.Add(attr.Value);
            break;
         }
      }
      obj.Progress = XUIElement.PROGSTAT.SUCCESS;
   }

   /// <summary>
   /// back handlers form a stack that onBack pops from the end.
   /// </summary>
   private void _setOnBack(XUIElement obj, XmlNode node) {
      if (obj.Progress != XUIElement.PROGSTAT.NON) {
         return;
      }
      foreach (XmlAttribute attr in node.Attributes) {
         switch (attr.Name) {
         case "method":
            this.mOnBackMethod.Add(attr.Value);
            break;
         }
      }
      obj.Progress = XUIElement.PROGSTAT.SUCCESS;
   }

   /// <summary>
   /// Reads a coordinate. When the text contains digits followed by %, those digits are taken as a
   /// percentage of base_size, e.g. 50% of 1920 gives 960. Otherwise the whole text is parsed as an
   /// invariant float, e.g. -12.5, and text that is neither throws a FormatException.
   /// </summary>
   private float _getVal(object _val, float base_size = 0) {
      string val = (string)_val;
      float parseVal = 0;
      Match m = Regex.Match(val, "([0-9]+)%");
      if (m.Length>0) {
         float num = float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
         num = num / 100;
         parseVal = base_size * num;
      } else {
         parseVal = float.Parse(val, CultureInfo.InvariantCulture);
      }
      return parseVal;
   }
}
