/*
 * Runs coroutines for code that is not a MonoBehaviour, on a hidden GameObject that is kept across
 * scene loads and created on first use.
 */
using System.Collections;
using UnityEngine;

namespace BrataRen.Framework.SceneAttach
{
    public class SceneAttachment : MonoBehaviour
    {
        private static SceneAttachment _instance;

        public static void AttachCoroutine(IEnumerator i_routine)
        {
            if (!_instance)
            {
                GameObject host = new GameObject("SceneAttachment");
                DontDestroyOnLoad(host);
                _instance = host.AddComponent<SceneAttachment>();
            }
            _instance.StartCoroutine(i_routine);
        }
    }
}
