/*
 * Gives a lazily created shared instance whose coroutine waits one frame, then calls an optional
 * callback.
 */
using System;
using System.Collections;

public class Core
{
    private static Core _instance;
    public static Core Instance { get { return _instance ?? (_instance = new Core()); } }

    public IEnumerator Such(System.Action callback)
    {
        yield return null;
        if (callback != null) callback();
    }
}
