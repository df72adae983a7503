/*
 * Builds a tappable award badge whose image arrives later from an asset bundle. The static Load
 * creates an empty GameObject, attaches AwardBase, starts the bundle download, sets up the tap
 * handler and returns the object at once. The loaded prefab is attached in the success callback.
 * That callback applies button scaling, widget depth, the optional New icon and the tint, then
 * sets LoadEnd and runs the completion action. Callers poll LoadEnd or pass a completion action to
 * know when the image is shown.
 */
using UnityEngine;
using System;

namespace MyPage
{
    class AwardBase : MonoBehaviour
    {
        /// <summary>
        /// Resources path of the New icon prefab; a fresh copy is instantiated every time
        /// SetNewIcon is called with the flag set.
        /// </summary>
        private const string NEW_ICON_PATH = "Prefabs/MyPage/Emblem/AwardNewIcon";  // NewアイコンのPath

        /// <summary>
        /// Stored by Load before the download finishes so the success callback can apply it once
        /// the prefab exists; SetColor reapplies it to every child widget.
        /// </summary>
        private Color m_Color;                      // 色
        /// <summary>
        /// Only the most recent New icon is tracked, which is why SetNewIcon destroys it before
        /// making another.
        /// </summary>
        private GameObject m_NewIcon = null;        // Newアイコン

        private bool m_IsLoad = false;              // ロード終了
        /// <summary>
        /// Becomes true only inside the success callback, after prefab, depth, icon and color are
        /// in place; the error path never sets it.
        /// </summary>
        public bool LoadEnd
        {
            get { return m_IsLoad; }
            private set { m_IsLoad = value; }
        }

        /// <summary>
        /// The download URL is download_path followed by file_name, e.g. "Award/Guild/" +
        /// "a_guild0012".
        /// </summary>
        public static GameObject Load(string local_path,
                                      string download_path,
                                      Vector2 size,
                                      Vector2 new_icon_pos,
                                      string file_name,
                                      Transform parent = null,
                                      int depth = 0,
                                      bool is_new = false,
                                      Action click = null,
                                      Color? color = null, 
                                      Action complete_action = null)
        {
            GameObject _award_obj = new GameObject();   // ゲームオブジェクト作成
            AwardBase _award = _award_obj.AddComponent<AwardBase>();   // 称号スクリプトを追加
            _award.LoadEnd = false;     // 未ロード状態にする
            // A null color falls back to white, so the badge is shown untinted.
            if (null == color)
            {
                color = Color.white;
            }
            _award.m_Color = (Color)color;

            // 称号ロード
            string _url = download_path + file_name;
            // The download is started before parenting and positioning; the returned object stays
            // empty until the success callback attaches the badge.
            _award.AssetBundleLoad(_url, _award.gameObject, depth, is_new, new_icon_pos, complete_action);
            // タップ時のアクションを設定
            _award.SetClickAction(_award.gameObject, click, size, depth);

            if (null != parent)
            {
                _award.transform.parent = parent;
            }
            // Reset after parenting so the badge sits at its parent's origin at unit scale.
            _award.transform.localScale = Vector3.one;
            _award.transform.localPosition = Vector3.zero;

            return _award.gameObject;
        }

        // AssetBundleで画像取得
        private void AssetBundleLoad(string url, GameObject obj, int depth, bool is_new, Vector2 new_icon_pos, Action complete_action)
        {
            // Each call, including every retry, instantiates its own loader from this prefab.
            AssetBundleLoadAuto _ab_load_auto = Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto");
            AssetBundleLoadAuto _ab_load = (AssetBundleLoadAuto)Instantiate(_ab_load_auto);
            AssetBundleObjects load_obj = null;

            // 終了時アクション
            Action<UnityEngine.Object> end_action = ((UnityEngine.Object asset) => {
                // 親が存在したら表示
                if (null != obj && null != this && null != gameObject)
                {
                    // Unity's overloaded null check makes the guard above fail once the award
                    // object has been destroyed, so a late download does nothing; otherwise the
                    // loaded prefab is cloned under the award root.
                    GameObject _check_badge = Instantiate(asset) as GameObject;
                    _check_badge.transform.parent = obj.transform;
                    _check_badge.transform.localScale = Vector3.one;
                    _check_badge.transform.localPosition = Vector3.zero;

                    // ボタン反応を配置
                    SetButtonScale(obj, _check_badge.transform);

                    // 深度を設定
                    UIWidget[] _widget_list = _check_badge.GetComponentsInChildren<UIWidget>();
                    // Every widget in the badge gets the caller's depth; the New icon later uses
                    // depth + 1 so it draws on top.
                    foreach (UIWidget _widget in _widget_list)
                    {
                        _widget.depth = depth;
                    }

                    // Newアイコンを設置
                    if (is_new)
                    {
                        // Runs before SetColor, so the New icon is tinted along with the badge.
                        SetNewIcon(is_new, _check_badge.transform, new_icon_pos, depth);
                    }

                    // 色の設定
                    SetColor(m_Color);
                    
                    // ロード完了
                    LoadEnd = true;

                    // Invoked only after LoadEnd is true and the tint is applied, so the action
                    // can rely on a finished badge.
                    if (null != complete_action)
                    {
                        complete_action.Invoke();
                    }

                    load_obj = null;
                }
            });

            // エラー時アクション
            Action err_action = () =>
            {
                if (null != obj && null != this && null != gameObject)
                {
                    WaitIcon.Stop();
                    // The retry callback reruns the whole load with the same arguments, which
                    // creates a fresh loader.
                    PopupError.Open(load_obj, () => { AssetBundleLoad(url, obj, depth, is_new, new_icon_pos, complete_action); });
                }
            };

            // The returned handle is stored in load_obj, which both callbacks capture; the error
            // popup receives it.
            load_obj = _ab_load.LoadStart(url, end_action, err_action, true);
        }

        // タップ時のアクション登録
        private void SetClickAction(GameObject obj, Action click, Vector2 size, int depth)
        {
            // Without a click action the award gets no collider and cannot be tapped.
            if (null == click)  return;

            // コライダーを追加
            BoxCollider _box_col = obj.AddComponent<BoxCollider>();
            if (null == _box_col) { return; }

            // autoResizeBoxCollider keeps the BoxCollider matched to this widget; size is
            // truncated to ints, e.g. 116×116 for guild awards.
            UIWidget _widget = obj.AddComponent<UIWidget>();
            _widget.autoResizeBoxCollider = true;
            _widget.SetDimensions((int)size.x, (int)size.y);
            _widget.depth = depth;

            // クリック時にアクション
            OnClickCallAction _click_action = obj.AddComponent<OnClickCallAction>();
            _click_action.m_Action = click;
        }

        // ボタンスケールを追加
        private void SetButtonScale(GameObject obj, Transform tween_target)
        {
            UIButtonScale _button_scale = obj.AddComponent<UIButtonScale>();
            if (null != _button_scale)
            {
                // The press animation scales the loaded badge, not the root that holds the
                // collider.
                _button_scale.tweenTarget = tween_target;
                _button_scale.hover = Vector3.one;
                // Pressing shrinks the badge to 95% over 0.05 seconds; hover stays at unit scale,
                // so hovering changes nothing.
                _button_scale.pressed = Vector3.one * 0.95f;
                _button_scale.duration = 0.05f;
            }
        }

        // 色の設定
        public void SetColor(Color _color)
        {
            m_Color = _color;

            // The children include the click-area widget on the root, the loaded badge and any New
            // icon, so all of them are tinted.
            UIWidget[] _widget_list = this.GetComponentsInChildren<UIWidget>();
            foreach (UIWidget _widget in _widget_list)
            {
                _widget.color = m_Color;
            }
        }

        // Newアイコンを設置
        public void SetNewIcon(bool flag, Transform parent = null, Vector2 icon_pos = default(Vector2), int depth = 0)
        {
            // すでに生成されていれば削除
            if (m_NewIcon != null)
            {
                // Unity destroys the object at the end of the frame, so the old icon can still be
                // seen for the rest of the current frame.
                Destroy(m_NewIcon);
            }

            // Passing false only removes the current icon.
            if (false == flag) { return; }

            m_NewIcon = Instantiate(Resources.Load<GameObject>(NEW_ICON_PATH)) as GameObject;
            // With a null parent the icon sits at scene root, with icon_pos as its position.
            m_NewIcon.transform.parent = parent;
            m_NewIcon.transform.localScale = Vector3.one;
            m_NewIcon.transform.localPosition = icon_pos;

            // 深度を設定
            UIWidget[] _widget_list = m_NewIcon.GetComponentsInChildren<UIWidget>();
            foreach (UIWidget _widget in _widget_list)
            {
                // One above the badge's depth so the icon draws over it.
                _widget.depth = depth + 1;
            }
        }
    }
}
