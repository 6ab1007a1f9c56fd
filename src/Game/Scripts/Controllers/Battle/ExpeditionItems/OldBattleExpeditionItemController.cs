/*
 * Displays one expedition item in the battle UI. Start fetches the Animator and copies the item's
 * UI text into the label. PlayAnim restarts the named state from its beginning on layer 0. The
 * animation event hooks have no body.
 */
using BrataRen.MergeKingdom.Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Game.Scripts.Controllers.Battle.ExpeditionItems
{
    public class OldBattleExpeditionItemController : MonoBehaviour
    {
        public Image expeditionItemImage; // Expedition item image holder
        public TMPro.TextMeshProUGUI expeditionItemText; //Expedition item text holder
        public Animator animator;
        
        [SerializeField] public ExpeditionItem itemData; //Expedition item data
        
        void Start()
        {
            animator = GetComponent<Animator>();
            expeditionItemText.text = itemData.uiText;
        }

        public void PlayAnim(string animId)
        {
            // ReferenceEquals checks for a missing reference only, bypassing the engine's
            // overloaded null comparison.
            if (ReferenceEquals(animator, null))
            {
                return;
            }

            animator.Play(animId, 0, 0f);
        }

        public void OnExpeditionAnimIntroStart()
        {
           
        }
        
        public void OnExpeditionAnimIntroEnd()
        {

        }
        
        public void OnUseExpeditionAnimItemStart()
        {
        }
        
        public void OnUseExpeditionAnimItemEnd()
        {

        }
    }

    /// <summary>
    /// Pairs a scene transform with the item controller placed under it.
    /// </summary>
    public class OldBattleExpeditionItemSlot
    {
        public Transform root;
        public OldBattleExpeditionItemController item;
    }
}
