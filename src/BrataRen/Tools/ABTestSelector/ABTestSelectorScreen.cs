/*
 * Builds the selector screen the way its scene would hold it: a root with the controller, a content
 * list, and an inactive item template (a Button with a Text label) that the controller clones once
 * per variant on its first frame. Each clone is named after its variant.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrataRen.Tools.ABTestSelector
{
    public static class ABTestSelectorScreen
    {
        public static ABTestSelectorController Create()
        {
            GameObject screen = new GameObject("ab_test_selector");
            screen.AddComponent<RectTransform>();

            GameObject content = new GameObject("ab_test_selector_content");
            content.AddComponent<RectTransform>();
            content.transform.SetParent(screen.transform, false);

            GameObject itemObject = new GameObject("ab_test_selector_item");
            itemObject.SetActive(false);
            itemObject.AddComponent<RectTransform>();
            itemObject.transform.SetParent(screen.transform, false);
            ABTestSelectorItemController item = itemObject.AddComponent<ABTestSelectorItemController>();
            item.button = itemObject.AddComponent<Button>();

            GameObject label = new GameObject("label");
            label.AddComponent<RectTransform>();
            label.transform.SetParent(itemObject.transform, false);
            item.text = label.AddComponent<Text>();

            ABTestSelectorController controller = screen.AddComponent<ABTestSelectorController>();
            controller.prefab = item;
            controller.contentList = content;
            return controller;
        }
    }
}
