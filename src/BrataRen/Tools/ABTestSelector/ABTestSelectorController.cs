/*
 * Debug screen that lists the data variants from the "Data/variants" resource as buttons. Clicking
 * one stores its name under the "data_dir" PlayerPrefs key, which the helpers read when no loaded
 * test supplies a folder.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine.UI;

namespace BrataRen.Tools.ABTestSelector
{
    public class DataVariantList
    {
        public List<string> variantList;
    }

    public class ABTestSelectorController : MonoBehaviour
    {
        public ABTestSelectorItemController prefab;
        public GameObject contentList;

        void Start()
        {
            DataVariantList dataVariantList = GetDataVariantList();

            if (dataVariantList == null || dataVariantList.variantList == null)
            {
                return;
            }

            foreach (string variant in dataVariantList.variantList)
            {
                ABTestSelectorItemController item = GameObject.Instantiate(prefab);
                // Each foreach iteration gets its own variable, so each button stores its own
                // variant name.
                item.button.onClick.AddListener(delegate{
                    PlayerPrefs.SetString("data_dir", variant);
                });
                // SetParent with one argument keeps the world position, so local position and
                // scale are reset afterwards to fit the list.
                item.transform.SetParent(contentList.transform);
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
                item.gameObject.SetActive(true);
                item.gameObject.name = variant;
                item.text.text = variant;
            }
        }

        /// <summary>
        /// Returns null when the asset is missing. The JSON needs a "variantList" string array.
        /// </summary>
        public static DataVariantList GetDataVariantList()
        {
            TextAsset variantList = Resources.Load<TextAsset>("Data/variants");

            if (variantList != null)
            {
                return JsonConvert.DeserializeObject<DataVariantList>(variantList.text);
            }

            return null;
        }
    }
}
