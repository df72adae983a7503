using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

public sealed class ThreadUtil
{

    /// <summary>
    /// lock
    /// </summary>
    private static object m_Lock = new object();

    /// <summary>
    /// queue
    /// </summary>
    private static volatile List<Action> m_QueueWaiting = new List<Action>();

    /// <summary>
    /// queue
    /// </summary>
    private static volatile List<Action> m_QueueRunning = new List<Action>();

    /// <summary>
    /// updater
    /// </summary>
    private static volatile Updater m_Updater = null;

    /// <summary>
    /// mian thread
    /// </summary>
    private static volatile Thread m_MainThread = null;

    public static void init() {
        // Double-checked locking; init must run first on the main thread, because that thread is
        // recorded as main.
        if (m_Updater == null) {

            lock (m_Lock)
            {
                if (m_Updater == null)
                {
                    m_Updater = new GameObject( "ThreadUtil" ).AddComponent<Updater>();
                    m_MainThread = Thread.CurrentThread;
                }
            }
        }
    }

    /// <summary>
    /// is main thread
    /// </summary>
    public static bool isMainThread
    {
        get {
            // Before init every thread counts as main, so actions run on the caller's thread.
            return (m_MainThread == null || m_MainThread.Equals(Thread.CurrentThread));
        }
    }

    /// <summary>
    /// run in main thus
    /// </summary>
    /// <param name="action">action</param>
    public static void runOnMainThread(Action action)
    {
        if (isMainThread) {
            action.Invoke();
        } else {
            lock (m_Lock)
            {
                m_QueueWaiting.Add(action);
            }
        }
    }

    /// <summary>
    /// run in worker thus
    /// </summary>
    /// <param name="action">method</param>
    public static void runOnWorkerThread(Action action)
    {
        init();
        // init runs first so the Updater exists before worker code posts back to the main thread.
        ThreadPool.QueueUserWorkItem((state) =>
        {
            action.Invoke();
        });
    }

    /// <summary>
    /// runs in main thread
    /// </summary>
    private class Updater : MonoBehaviour
    {
        /// <summary>
        /// on update
        /// </summary>
        private void Update()
        {
            lock (ThreadUtil.m_Lock)
            {
                // swap
                var t = ThreadUtil.m_QueueRunning;
                // Lists are swapped under the lock so actions run without it held, and actions
                // queued while they run wait for the next frame.
                ThreadUtil.m_QueueRunning = ThreadUtil.m_QueueWaiting;
                ThreadUtil.m_QueueWaiting = t;
                ThreadUtil.m_QueueWaiting.Clear();
            }
            foreach (var a in ThreadUtil.m_QueueRunning)
            {
                // run in main thus
                a.Invoke();
            }
            ThreadUtil.m_QueueRunning.Clear();
        }
    }

}
