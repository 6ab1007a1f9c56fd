/*
 * Spawns NumberOfNPC objects at the origin, each showing a yellow "@" at size 96, so the cost of
 * rendering many texts can be compared. SpawnType picks TextMeshPro or the legacy TextMesh for all
 * of them, and everything happens once in Start.
 */
using UnityEngine;

namespace TMPro.Examples
{
    public class Benchmark03 : MonoBehaviour
    {
        /// <summary>
        /// 0 selects TextMeshPro; any other value selects TextMesh drawn with TheFont.
        /// </summary>
        public int SpawnType = 0;
        public int NumberOfNPC = 12;
        /// <summary>
        /// Read only on the TextMesh path, which takes both its material and its glyphs from it.
        /// </summary>
        public Font TheFont;


        void Awake()
        {
        }


        // Use this for initialization
        void Start()
        {
            // Create new GameObject 
            for (int i = 0; i < NumberOfNPC; i++)
            {
                if (SpawnType == 0)
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);
                    TextMeshPro textMeshPro = go.AddComponent<TextMeshPro>();
                    textMeshPro.alignment = TextAlignmentOptions.Center;
                    textMeshPro.fontSize = 96;
                    textMeshPro.text = "@";
                    // Color32 (255, 255, 0, 255) is opaque yellow, the same as on the TextMesh
                    // path.
                    textMeshPro.color = new Color32(255, 255, 0, 255);
                }
                else
                {

                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);
                    TextMesh textMesh = go.AddComponent<TextMesh>();
                    textMesh.GetComponent<Renderer>().sharedMaterial = TheFont.material;
                    textMesh.font = TheFont;
                    textMesh.anchor = TextAnchor.MiddleCenter;
                    textMesh.fontSize = 96;
                    textMesh.color = new Color32(255, 255, 0, 255);
                    textMesh.text = "@";
                }
            }
        }




    }
}
