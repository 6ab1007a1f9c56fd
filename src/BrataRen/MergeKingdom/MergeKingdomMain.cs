/*
 * The game's start: a MonoBehaviour the host puts on the scene's "Main" GameObject.
 * Placeholder until the start is written: it only logs that the game started.
 */
using UnityEngine;

namespace BrataRen.MergeKingdom
{
    public class MergeKingdomMain : MonoBehaviour
    {
        void Start()
        {
            Debug.Log("MergeKingdom started");
        }
    }
}
