using BrataRen.Framework.Services;
using BrataRen.MergeKingdom.Data;
using UnityEngine;

namespace BrataRen.MergeKingdom.Controllers
{
    /// <summary>
    /// Marks the discovery of a new item where it happened: the vial's effect and the item's name
    /// floating over the spot.
    /// </summary>
    public class VialOfKnowledgeController
    {
        public const string DISCOVER_FX = "vialOfKnowledgeDiscover";
        public const float DISCOVER_TEXT_TIME = 2f;

        public void OnDiscoverItem(Vector3 position, ObjectDataVO objectData)
        {
            ObjectFactory objectFactory = ServiceLocator.Instance.GetService<ObjectFactory>();
            if (objectFactory == null || objectData == null)
            {
                return;
            }

            objectFactory.CreateParticleFX(DISCOVER_FX, position);
            objectFactory.ShowFloatingTextInWorld("New: " + objectData.displayName, position, DISCOVER_TEXT_TIME, Color.white);
        }
    }
}
