/*
 * A hero card of the hero collection list: the card itself is the hero button, clickable only while
 * the card's state (its "state" field) shows an owned hero; a child shop button (named by the card
 * path plus ".shop") with its image leads to the shop.
 */
using BrataRen.Framework.DataBinding.UnityComponents;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace BrataRen.MergeKingdom.DataBinding.UnityComponents
{
    public class HeroCollectionCardItemComponentBinding : ListItemComponentBinding
    {
        public Button ShopButton;
        public GameObject shopButtonImage;

        protected override void OnBound()
        {
            base.OnBound();
            if (ShopButton == null)
            {
                GameObject shopObject = new GameObject(ContextPath + ".shop");
                shopObject.transform.SetParent(transform, false);
                ShopButton = shopObject.AddComponent<Button>();
                shopButtonImage = new GameObject(ContextPath + ".shopImage");
                shopButtonImage.transform.SetParent(shopObject.transform, false);
            }
        }

        protected override void OnValueChanged(object i_value)
        {
            base.OnValueChanged(i_value);
            if (context != null)
            {
                string state = context.GetValue<string>(ContextPath + ".state");
                GetComponent<Button>().enabled = state == "heroUnlocked" || state == "heroHighlight";
            }
        }

        public void OnShopButton(UnityAction i_onClick)
        {
            ShopButton.onClick.RemoveAllListeners();
            ShopButton.onClick.AddListener(i_onClick);
        }

        public void OnHeroButton(UnityAction i_onClick)
        {
            Button heroButton = GetComponent<Button>();
            heroButton.onClick.RemoveAllListeners();
            heroButton.onClick.AddListener(i_onClick);
        }
    }
}
