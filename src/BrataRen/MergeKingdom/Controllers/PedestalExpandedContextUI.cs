/*
 * The context UI of a selected hero pedestal: title, rarity, the stones gathered of those needed,
 * and a shop button.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace BrataRen.MergeKingdom.Controllers
{
    /// <summary>
    /// Adds pedestal fields to the base context UI: the fill and rarity text join the base lines
    /// through GetLines, while the icon and rarity image paths are only stored in public fields.
    /// </summary>
    public class PedestalExpandedContextUI : ContextUIView
    {
        public const string SHOP_BUTTON_SUFFIX = ".shop";

        private string fillText;
        private string rarityText;
        public string iconPath;
        public string rarityImagePath;
        public string rarityColor;

        public void SetFill(float i_current, float i_target)
        {
            // Both numbers are formatted as floats in the current culture, so 3 of 10 reads "3/10"
            // and 2.5 of 10 reads "2.5/10".
            fillText = string.Format("{0}/{1}", i_current, i_target);
            Refresh();
        }

        public void SetIcon(string i_imagePath)
        {
            // Unlike SetFill and SetRarityTextAndColor, this does not call Refresh.
            iconPath = i_imagePath;
        }

        public void SetRarityImage(string i_imagePath)
        {
            rarityImagePath = i_imagePath;
        }

        public void SetRarityTextAndColor(string i_text, string i_color)
        {
            rarityText = i_text;
            rarityColor = i_color;
            Refresh();
        }

        public void SetShopButtonCallback(Action i_onClick)
        {
            Button shopButton = GetButton(SHOP_BUTTON_SUFFIX);
            // Clearing the old listeners first means repeated calls leave only the latest callback
            // on the button.
            shopButton.onClick.RemoveAllListeners();
            shopButton.onClick.AddListener(() => i_onClick());
        }

        /// <summary>
        /// Base lines come first, then rarity, then fill; an empty or unset one is skipped, so
        /// before any setter runs only the base lines appear.
        /// </summary>
        protected override IEnumerable<string> GetLines()
        {
            foreach (string line in base.GetLines())
            {
                yield return line;
            }
            if (!string.IsNullOrEmpty(rarityText))
            {
                yield return rarityText;
            }
            if (!string.IsNullOrEmpty(fillText))
            {
                yield return fillText;
            }
        }
    }
}
