// Stand-in for the LeanTween tweening library: only delayedCall, which runs an action after a delay
// in game time, through a coroutine on a hidden GameObject of the Unity stand-in.
using System;
using System.Collections;
using UnityEngine;

public static class LeanTween
{
    private static LeanTweenRunner _runner;

    public static void delayedCall(float delayTime, Action callback)
    {
        if (!_runner)
        {
            GameObject host = new GameObject("~LeanTween");
            UnityEngine.Object.DontDestroyOnLoad(host);
            _runner = host.AddComponent<LeanTweenRunner>();
        }
        _runner.StartCoroutine(CallAfter(delayTime, callback));
    }

    private static IEnumerator CallAfter(float delayTime, Action callback)
    {
        yield return new WaitForSeconds(delayTime);
        callback();
    }
}

internal class LeanTweenRunner : MonoBehaviour
{
}
