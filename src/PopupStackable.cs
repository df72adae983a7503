/*
 * Keeps open popups in a stack ordered by panel depth. During init, a popup's panels get depths
 * above every other popup's, and it is added to the stack. The stack is held as weak references by
 * a hidden Controller object. A single shared dimming fence is parented to the newest popup. close
 * removes the popup and passes the fence down, then the Controller closes any run of popups at the
 * top flagged by delayClose; it also checks this every frame. Reading stack returns a fresh list,
 * so callers edit that list and assign it back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public abstract class PopupStackable : PopupBase
{

    //--------------------------------------------------
	private static int scanPanelDepthMax(Transform node, int depthMax) {
		// The node itself counts, as well as all its descendants.
		UIPanel panel = node.GetComponent<UIPanel>();
		if( panel != null && depthMax < panel.depth ) {
			depthMax = panel.depth;
		}

		foreach( Transform grand in node ) {
			depthMax = scanPanelDepthMax(grand, depthMax);
		}

		return depthMax;
	}

    //--------------------------------------------------
	private static int scanPanelDepthMin(Transform node, int depthMin)
	{
		// Only descendants are checked, so the root's own depth never lowers the minimum; with no
		// child panels, int.MaxValue is returned unchanged.
		foreach( Transform grand in node ) {
			UIPanel panel = grand.GetComponent<UIPanel>();
			if( panel != null && panel.depth < depthMin ) {
				depthMin = panel.depth;
			}
			
			depthMin = scanPanelDepthMin(grand, depthMin);
		}

		return depthMin;
	}

    //--------------------------------------------------
	private static void addPanelDepth(Transform node, int depthOffset) {
		// Every panel below the node is shifted, but the node's own panel is not.
		foreach( Transform grand in node ) {
			UIPanel panel = grand.GetComponent<UIPanel>();
			if( panel != null ) {
				panel.depth += depthOffset;
			}

			addPanelDepth(grand, depthOffset);
		}
	}

    //--------------------------------------------------
    public int stackIndex
    {
        get
        {
            var panel = GetComponent<UIPanel>();
            // A popup without a UIPanel reports depth 0.
            return panel != null ? panel.depth : 0;
        }
    }

    //--------------------------------------------------
    public bool isMostStackIndex()
    {
        var stack = Controller.instance.stack;

        int depthMax = 0;
        foreach (var node in stack)
        {
            depthMax = Math.Max(node.stackIndex, depthMax);
        }

        // True when no popup in the stack has a greater root depth; with an empty stack the
        // maximum is 0.
        return depthMax <= stackIndex;
    }

    //--------------------------------------------------
    public static void closeStack(int index = 0)
    {
        var stack = Controller.instance.stack;

        foreach (var node in stack)
        {
			var panel = node.GetComponent<UIPanel>();
			// Popups without a panel always close. A depth equal to index also closes, so passing
			// a popup's stackIndex closes it and every popup above it. The loop runs over a
			// snapshot, so removals made by close do not disturb it.
			if( panel == null || index <= panel.depth ) {
                node.close();
            }
		}
	}

    //--------------------------------------------------
    public static void closeStack(PopupStackable node)
    {
        closeStack(node.stackIndex);
    }

    //--------------------------------------------------
    private class Controller : MonoBehaviour
    {
        //--------------------------------------------------
        [NonSerialized]
        private static WeakReference m_Instance = new WeakReference(null);
        public static Controller instance
        {
            get
            {
                // If the controller has been destroyed or was never created, a new GameObject gets
                // a new Controller.
                var instance = m_Instance.Target as Controller;
			    if(instance == null) {
				    instance = new GameObject("PopupStackable.Controller").AddComponent<Controller>();
                    m_Instance.Target = instance;
                }

                return instance;
            }
        }

        //--------------------------------------------------
        [NonSerialized]
        private List<WeakReference> m_WeakStack = new List<WeakReference>();
        public List<PopupStackable> stack
        {
            get
            {
                // Entries whose target was collected are skipped.
                List<PopupStackable> stack = new List<PopupStackable>();
                foreach (var weakRef in m_WeakStack)
                {
                    var popup = weakRef.Target as PopupStackable;
                    if(popup != null) {
                        stack.Add(popup);
                    }
                }

                return stack;
            }

            set
            {
                // The whole list is replaced, so an assigned list becomes the new order.
                m_WeakStack.Clear();
                foreach(var popup in value)
                {
                    m_WeakStack.Add(new WeakReference(popup));
                }
            }
        }

        //--------------------------------------------------
        public void processDelayClose()
        {
            var stack = this.stack;

            // Walks down from the top while popups are flagged. For [A, B*, C*] with B and C
            // flagged: C and B are passed, A stops the walk, and index ends at 1, so B and
            // everything above it close. If every popup is flagged, index reaches 0.
            var index = stack.Count;
            while (0 < index)
            {
                var node = stack[--index];
                if (!node.m_delayClose)
                {
                    ++index;
                    break;
                }
            }

            // If the top popup is not flagged, index equals Count and nothing closes.
            if (index < stack.Count)
            {
                PopupStackable.closeStack(stack[index]);
            }
        }

        //--------------------------------------------------
        void Update()
        {
            // ボタンイーズインアニメーション中は操作不能になる
            if (WaitIcon.IsMoving())
            {
                return;
            }

            processDelayClose();
        }
    }

    //--------------------------------------------------
    [NonSerialized]
    private static WeakReference m_Fence = new WeakReference(null);

    //--------------------------------------------------
    public void delayClose()
    {
        // Flagged popups close only when they and everything above them are flagged, either on a
        // Controller frame while WaitIcon is idle or right after another popup closes.
        m_delayClose = true;
    }

    //--------------------------------------------------
    private bool m_delayClose;
    protected override void init()
    {
        base.init();

        //--------------------------------------------------
        // 現在生成されている最大のダイアログ深度を検索
        var stack = Controller.instance.stack;
        // Every panel of every open popup counts. For example, with a maximum of 5 the root
        // becomes 6, and the child panels are shifted so the lowest becomes 7.
        int depthMax = 0;
        foreach ( var node in stack ) {
			depthMax = scanPanelDepthMax(node.transform, depthMax);
		}

		UIPanel panelRoot = gameObject.GetComponent<UIPanel>();
		if( panelRoot == null ) {
			panelRoot = gameObject.AddComponent<UIPanel>();
		}

		// 今からのダイアログのパネル深度を変更
		panelRoot.depth = ++depthMax;
		// The offset is the next free depth minus the lowest child depth; with no child panels,
		// nothing is shifted.
		addPanelDepth(transform, ++depthMax - scanPanelDepthMin(transform, int.MaxValue));

        var fence = m_Fence.Target as PopupFence;
        if(fence == null)
        {
            // The fence is created with half alpha only when none is alive, so all popups share
            // one.
            fence = PopupFence.create().setAlpha(0.5f);
            m_Fence.Target = fence;
        }

        // Parenting the fence to the new popup puts it with the newest dialog.
        fence.setParent(transform);

        stack.Add(this);
        // Writing back is needed because the list read from stack is a copy.
        Controller.instance.stack = stack;
    }

    //--------------------------------------------------
    public override void close()
    {
        if (!isClosed)
        {
            var stack = Controller.instance.stack;

            // 次の項目があるなら移譲する
            if (1 < stack.Count && stack[stack.Count - 1] == this)
            {
                // When this popup is on top of others, the fence moves to the popup just below it.
                var fence = m_Fence.Target as PopupFence;
                if (fence != null)
                {
                    fence.setParent(stack[stack.Count - 2].transform);
                }
            }
            else if (0 < stack.Count && stack[stack.Count - 1] != this)
            {
                // こっちは通常あり得ない
                var fence = m_Fence.Target as PopupFence;
                if (fence != null)
                {
                    fence.setParent(stack[stack.Count - 1].transform);
                }
            }
            else
            {
                // When this popup is alone, or the stack is empty, the shared reference is
                // dropped, so the next init creates a fence.
                m_Fence.Target = null;
            }

            stack.Remove(this);
            Controller.instance.stack = stack;

            base.close();
            // Popups left on top after this removal that were flagged for delayed close are closed
            // at once.
            Controller.instance.processDelayClose();
        }
    }

    //--------------------------------------------------
    public override void appear(Action finished = null)
    {
        base.appear(finished);

        var stack = Controller.instance.stack;

        // 初出現に影響アリならここを通る
        if (1 == stack.Count)
        {
		    // Only when this is the sole popup does the fence restart at alpha 0 and get its
		    // appear call.
		    var fence = m_Fence.Target as PopupFence;
            if(fence != null)
            {
                fence.setAlpha(0.0f).appear();
            }
        }
    }

}
