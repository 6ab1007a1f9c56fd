/*
 * Adds a public buy button field to a list item binding.
 */
using BrataRen.Framework.DataBinding.UnityComponents;
using UnityEngine.UI;

namespace BrataRen.MergeKingdom.UI.Controller
{
    public class CraftingItemListBinding : ListItemComponentBinding
    {
        public Button buyButton;
    }
}
