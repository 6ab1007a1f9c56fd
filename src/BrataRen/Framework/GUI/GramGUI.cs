/*
 * The game's GUI, on the root GameObject of all panels. Panels are made on demand (a GameObject
 * named by the panel id, hidden until opened) and filled by the builder registered for their id;
 * a panel with no builder gets a "close" button that goes back. A state shows a set of panels
 * (by default the one panel of the state's id); panels opened over the state are popups. The back
 * stack of states and popups is kept here and driven through GUINodeSystem; the root's "back"
 * button (the device's back key) goes back one node.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BrataRen.Framework.GUI
{
    public class GramGUI : MonoBehaviour
    {
        public const string DEFAULT_STATE = "game";
        public const string DEFAULT_CLOSE_VIEW = "close";
        public const string BACK_BUTTON = "back";

        private readonly Dictionary<string, GramGUIPanelView> panelViews = new Dictionary<string, GramGUIPanelView>();
        private readonly Dictionary<string, Action<GramGUIPanelView>> panelBuilders = new Dictionary<string, Action<GramGUIPanelView>>();
        private readonly Dictionary<string, string[]> statePanels = new Dictionary<string, string[]>();
        private readonly List<string> openPanels = new List<string>();
        private readonly List<GUINode> nodes = new List<GUINode>();

        public GramGUIState currentState { get; private set; } = new GramGUIState(DEFAULT_STATE);

        private void Awake()
        {
            GameObject backObject = new GameObject(BACK_BUTTON);
            backObject.transform.SetParent(transform, false);
            backObject.AddComponent<Button>().onClick.AddListener(() => PopNode());
        }

        /// <summary>
        /// Sets what a panel holds (its views, bindings); called once, when the panel is made.
        /// </summary>
        public void RegisterPanel(string i_panelId, Action<GramGUIPanelView> i_builder)
        {
            panelBuilders[i_panelId] = i_builder;
        }

        /// <summary>
        /// Sets the panels a state shows.
        /// </summary>
        public void RegisterState(string i_stateId, params string[] i_panelIds)
        {
            statePanels[i_stateId] = i_panelIds;
        }

        public GramGUIPanelView GetPanelView(string i_panelId)
        {
            GramGUIPanelView panelView;
            if (panelViews.TryGetValue(i_panelId, out panelView) && panelView != null)
            {
                return panelView;
            }
            GameObject panelObject = new GameObject(i_panelId);
            panelObject.transform.SetParent(transform, false);
            panelObject.SetActive(false);
            panelView = panelObject.AddComponent<GramGUIPanelView>();
            panelView.Init();
            panelViews[i_panelId] = panelView;

            Action<GramGUIPanelView> builder;
            if (panelBuilders.TryGetValue(i_panelId, out builder))
            {
                builder(panelView);
            }
            else
            {
                Text title = panelObject.AddComponent<Text>();
                title.text = i_panelId;
                panelView.GetView<GramGUIButtonView>(DEFAULT_CLOSE_VIEW).AddListener(() => PopNode());
            }
            return panelView;
        }

        public bool IsPanelOpen(string i_panelId)
        {
            GramGUIPanelView panelView;
            return panelViews.TryGetValue(i_panelId, out panelView) && panelView != null && panelView.gameObject.activeSelf;
        }

        /// <summary>
        /// Opens a popup over the current state. Unless asked to keep them, the other popups close
        /// first. A popup already open is refreshed.
        /// </summary>
        public void OpenPanelView(string i_panelId, bool i_keepOpenPanels)
        {
            if (!i_keepOpenPanels)
            {
                foreach (string panelId in openPanels.ToArray())
                {
                    if (panelId != i_panelId)
                    {
                        ClosePanelView(panelId);
                    }
                }
            }
            if (openPanels.Contains(i_panelId))
            {
                RefreshPanel(i_panelId);
                return;
            }
            openPanels.Add(i_panelId);
            ShowPanel(i_panelId);
        }

        public void ClosePanelView(string i_panelId)
        {
            if (openPanels.Remove(i_panelId))
            {
                HidePanel(i_panelId);
            }
        }

        /// <summary>
        /// Closes the popups, hides the panels of the current state and shows those of the new one.
        /// </summary>
        public void ChangeState(string i_stateId)
        {
            foreach (string panelId in openPanels.ToArray())
            {
                ClosePanelView(panelId);
            }
            while (nodes.Count > 0 && nodes[nodes.Count - 1].type == GUINodeType.PANEL)
            {
                nodes.RemoveAt(nodes.Count - 1);
            }
            string[] oldPanels = GetStatePanels(currentState.state);
            string[] newPanels = GetStatePanels(i_stateId);
            currentState = new GramGUIState(i_stateId);
            foreach (string panelId in oldPanels)
            {
                if (Array.IndexOf(newPanels, panelId) < 0)
                {
                    HidePanel(panelId);
                }
            }
            foreach (string panelId in newPanels)
            {
                if (IsPanelOpen(panelId))
                {
                    RefreshPanel(panelId);
                }
                else
                {
                    ShowPanel(panelId);
                }
            }
        }

        internal void PushStateNode(string i_stateId, string i_data)
        {
            GUINode topState = nodes.FindLast(n => n.type == GUINodeType.STATE);
            ChangeState(i_stateId);
            if (topState == null || topState.id != i_stateId)
            {
                nodes.Add(new GUINode(i_stateId, GUINodeType.STATE, i_data));
            }
        }

        internal void PushPanelNode(string i_panelId, bool i_keepOpenPanels)
        {
            OpenPanelView(i_panelId, i_keepOpenPanels);
            nodes.RemoveAll(n => n.type == GUINodeType.PANEL && (n.id == i_panelId || !openPanels.Contains(n.id)));
            nodes.Add(new GUINode(i_panelId, GUINodeType.PANEL, null));
        }

        /// <summary>
        /// Goes back: closes the top popup, or leaves the top state for the one below it (the
        /// default state when none). False when there is nothing to go back from.
        /// </summary>
        internal bool PopNode()
        {
            nodes.RemoveAll(n => n.type == GUINodeType.PANEL && !openPanels.Contains(n.id));
            if (nodes.Count == 0)
            {
                return false;
            }
            GUINode top = nodes[nodes.Count - 1];
            nodes.RemoveAt(nodes.Count - 1);
            if (top.type == GUINodeType.PANEL)
            {
                ClosePanelView(top.id);
            }
            else
            {
                GUINode below = nodes.FindLast(n => n.type == GUINodeType.STATE);
                ChangeState(below != null ? below.id : DEFAULT_STATE);
            }
            return true;
        }

        public int nodeCount
        {
            get { return nodes.Count; }
        }

        private string[] GetStatePanels(string i_stateId)
        {
            string[] panelIds;
            return statePanels.TryGetValue(i_stateId, out panelIds) ? panelIds : new[] { i_stateId };
        }

        private void ShowPanel(string i_panelId)
        {
            GramGUIPanelView panelView = GetPanelView(i_panelId);
            panelView.gameObject.SetActive(true);
            if (panelView.controller != null)
            {
                panelView.controller.OnAppear();
            }
        }

        private void HidePanel(string i_panelId)
        {
            GramGUIPanelView panelView;
            if (!panelViews.TryGetValue(i_panelId, out panelView) || panelView == null || !panelView.gameObject.activeSelf)
            {
                return;
            }
            panelView.gameObject.SetActive(false);
            if (panelView.controller != null)
            {
                panelView.controller.OnDisappear();
            }
        }

        private void RefreshPanel(string i_panelId)
        {
            GramGUIPanelView panelView = GetPanelView(i_panelId);
            if (panelView.controller != null)
            {
                panelView.controller.OnRefresh();
            }
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            foreach (GramGUIPanelView panelView in panelViews.Values)
            {
                if (panelView != null && panelView.controller != null)
                {
                    panelView.controller.OnApplicationPause(pauseStatus);
                }
            }
        }
    }
}
