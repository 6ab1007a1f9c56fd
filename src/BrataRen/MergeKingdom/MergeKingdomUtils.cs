using System;
using System.Collections;
using System.Collections.Generic;
using BrataRen.Framework.GUI;
using BrataRen.Framework.SceneAttach;
using BrataRen.Framework.Services;
using BrataRen.MergeKingdom.Data;
using UnityEngine;

namespace BrataRen.MergeKingdom
{
    /// <summary>
    /// Small helpers of the kingdom game: delayed calls, number and time formatting, footprint to
    /// grid coordinates, and lookups of well-known entities and UI positions.
    /// </summary>
    public static class MergeKingdomUtils
    {
        /// <summary>
        /// Calls the action once the delay (seconds) has passed; the game runs at a time scale of
        /// 1, so unscaledTime makes no difference.
        /// </summary>
        public static void DelayedCall(float delay, Action action, bool unscaledTime)
        {
            SceneAttachment.AttachCoroutine(CallAfter(delay, action));
        }

        private static IEnumerator CallAfter(float delay, Action action)
        {
            yield return new WaitForSeconds(delay);
            if (action != null)
            {
                action();
            }
        }

        #region Formatting
        public static string GetFormattedValue(string format, double value)
        {
            string formatted = value.ToString(format, System.Globalization.CultureInfo.InvariantCulture);
            return formatted.Length > 0 ? formatted : "0";
        }

        /// <summary>
        /// The value rounded up, shortened from ten thousand on: 1234 gives "1234", 12345 "12.3K",
        /// 2500000 "2.5M".
        /// </summary>
        public static string GetFormattedCeilingValue(double value)
        {
            return Shorten(Math.Ceiling(value));
        }

        public static string GetFormattedFloorValue(double value)
        {
            return Shorten(Math.Floor(value));
        }

        private static string Shorten(double value)
        {
            string[] suffixes = { "K", "M", "B" };
            if (Math.Abs(value) < 10000)
            {
                return GetFormattedValue("0", value);
            }

            int index = -1;
            while (Math.Abs(value) >= 1000 && index < suffixes.Length - 1)
            {
                value /= 1000;
                index++;
            }

            return GetFormattedValue("0.#", Math.Floor(value * 10) / 10) + suffixes[index];
        }

        /// <summary>
        /// Seconds as "1h 05m", "4m 09s" or "12s".
        /// </summary>
        public static string GetFormattedTime(float seconds)
        {
            int total = Math.Max(0, (int)Math.Ceiling(seconds));
            int hours = total / 3600;
            int minutes = (total % 3600) / 60;
            int secs = total % 60;
            if (hours > 0)
            {
                return string.Format("{0}h {1:00}m", hours, minutes);
            }

            return minutes > 0 ? string.Format("{0}m {1:00}s", minutes, secs) : string.Format("{0}s", secs);
        }
        #endregion

        #region Footprint
        /// <summary>
        /// The grid row under footprint column col of an entity standing at row entityRow: a
        /// footprint's columns run along the grid's rows, and its anchor tile is the entity's cell.
        /// </summary>
        public static int FootprintColToCartCoord(int entityRow, int col, FootprintDataVO footprint)
        {
            return entityRow + col - footprint.anchorCol;
        }

        /// <summary>
        /// The grid column under footprint row row of an entity standing at column entityCol.
        /// </summary>
        public static int FootprintRowToCartCoord(int entityCol, int row, FootprintDataVO footprint)
        {
            return entityCol + row - footprint.anchorRow;
        }
        #endregion

        #region Entities
        public static GameEntity GetKeepObject()
        {
            foreach (GameEntity entity in Contexts.sharedInstance.game.GetEntities(GameMatcher.AllOf(GameMatcher.GameObject, GameMatcher.View)))
            {
                if (entity.gameObject.type == GameObjectType.KEEP)
                {
                    return entity;
                }
            }

            return null;
        }

        public static List<Entitas.Entity> GetAllGearHolders()
        {
            return new List<Entitas.Entity>(Contexts.sharedInstance.game.GetEntities(GameMatcher.AllOf(GameMatcher.GameObject, GameMatcher.GearHolder)));
        }

        /// <summary>
        /// Draws the entity's sprites on the named sorting layer (e.g. "AboveUI" while it flies to
        /// the HUD, "ObjectLayer" on the map).
        /// </summary>
        public static void SetEntitySpriteSortingLayer(GameEntity entity, string layer)
        {
            if (entity == null || !entity.hasView || entity.view.renderers == null)
            {
                return;
            }

            foreach (SpriteRenderer renderer in entity.view.renderers)
            {
                if (renderer != null)
                {
                    renderer.sortingLayerName = layer;
                }
            }
        }

        /// <summary>
        /// The world position under a view of a GUI panel (the view's position is in screen
        /// pixels); the screen's centre when the panel or view is absent.
        /// </summary>
        public static Vector3 GetUIObjectWorldPosition(string panelId, string viewId)
        {
            Vector3 screenPos = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            GramGUI gramGUI = ServiceLocator.Instance.GetService<GramGUI>();
            GramGUIPanelView panel = gramGUI != null ? gramGUI.GetPanelView(panelId) : null;
            var view = panel != null ? panel.GetView(viewId) : null;
            if (view != null)
            {
                screenPos = view.gameObject.transform.position;
            }

            Vector3 world = Camera.main.ScreenToWorldPoint(screenPos);
            world.z = 0f;
            return world;
        }
        #endregion
    }
}
