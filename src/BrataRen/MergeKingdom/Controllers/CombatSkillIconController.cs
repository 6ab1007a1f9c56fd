/*
 * Shows a single skill icon on a unit. Awake takes the first child Image and hides it.
 * SetSkillEffect swaps the sprite for the skill type using the inspector-filled list, and
 * SetSkillIconActive shows or hides the image.
 */
using System;
using System.Collections.Generic;
using BrataRen.MergeKingdom.Data;
using UnityEngine;
using UnityEngine.UI;

namespace BrataRen.MergeKingdom.Controllers
{
    [Serializable]
    public class SkillIconMapData
    {
        public SkillType type;
        public Sprite icon;
    }
    public class CombatSkillIconController : MonoBehaviour
    {
        private Image targetSkillImage;
        
        public List<SkillIconMapData> skillIconData;
        
        public void Awake()
        {
            targetSkillImage = gameObject.GetComponentInChildren<Image>();
            targetSkillImage.gameObject.SetActive(false);
        }
        
        public void SetSkillEffect(SkillType skillType)
        {
            // Find returns the first entry whose type matches. If nothing matches, the image keeps
            // whatever sprite it already had.
            SkillIconMapData icon = skillIconData.Find(o => o.type == skillType);
            if (icon != null)
                targetSkillImage.sprite = icon.icon;
        }
        
        public void SetSkillIconActive(bool active)
        {
            targetSkillImage.gameObject.SetActive(active);
        }
    }
}
