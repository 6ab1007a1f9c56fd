/*
 * Hooks the top bar's hero collection button so a click is tracked and opens
 * hero_collection_panel. It keeps hero highlights current, with one check at construction and
 * another for each grid entity ObjectFactory reports as created.
 */
using UnityEngine;
using BrataRen.Framework.Services;
using BrataRen.Framework.GUI;
using BrataRen.MergeKingdom.Tracker;
using BrataRen.MergeKingdom.Helpers;
using BrataRen.MergeKingdom.Data;
using UnityEngine.Events;

namespace BrataRen.MergeKingdom.Controllers
{
    /// <summary>
    /// Registers a click to menu button.
    /// </summary>
    public class HeroCollectionHUDController
    {
        private WorldController worldController;

        public HeroCollectionHUDController(WorldController worldController)
        {
            this.worldController = worldController;
            GramGUI gui = ServiceLocator.Instance.GetService<GramGUI>();
            GramGUIPanelView panel = gui.GetPanelView("top_bar");

            UnityAction OnClickListener = () => {
                GameTracker.TrackUI("hero_collection_panel", "game");
                GUINodeSystem guiNodeSystem = new GUINodeSystem();
                guiNodeSystem.AddStateNode("hero_collection_panel");
            };
            panel.GetView<GramGUIButtonView>("heroCollectionButton").AddListener(OnClickListener);
            
            ObjectFactory.OnCreateGridEntity += this.TryHighlighHero;
            UIDataContext.TryHighlightAnyHero(worldController);
        }

        /// <summary>
        /// Gear entities, found by component or by GEAR object type, trigger a check across all
        /// heroes for gear use. Other entities with HeroLevel are checked alone, and the rest are
        /// ignored.
        /// </summary>
        void TryHighlighHero(GameEntity entity)
        {

            if (entity != null)
            {
                if(entity.hasGear||(entity.hasGameObject&& entity.gameObject.type == GameObjectType.GEAR))
                {
                    UIDataContext.TryHighlightAnyHeroHasGear(worldController);
                }else if (entity.hasHeroLevel)
                {

                    UIDataContext.TryHighlightHero(entity, worldController);
                }
            }

        }
    }

    
}
