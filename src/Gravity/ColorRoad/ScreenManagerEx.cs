using System.Collections.Generic;
using UnityEngine;

namespace Gravity.ColorRoad
{
    /// <summary>
    /// The game's screens. A state is a whole screen (a child of this object, e.g. MainMenu, InGameMenu,
    /// SettlementMenu), shown as the top of a stack, one at a time; a panel is a box over them (a child of
    /// panelRoot), opened and closed on its own. The first state shows from the start.
    /// </summary>
    public class ScreenManagerEx : MonoBehaviour
    {
        public Transform panelRoot;

        public string firstState = "MainMenu";

        private readonly Stack<string> states = new Stack<string>();

        private static ScreenManagerEx instance;

        public static ScreenManagerEx Instance
        {
            get
            {
                if (!instance)
                {
                    instance = FindObjectOfType(typeof(ScreenManagerEx)) as ScreenManagerEx;
                    if (!instance)
                        Debug.Log("Can not find ScreenManagerEx instance");
                }
                return instance;
            }
        }

        private void Awake()
        {
            instance = this;
            PushState(firstState);
        }

        public void PushState(string state)
        {
            if (states.Count > 0)
            {
                Show(transform, states.Peek(), false);
            }
            states.Push(state);
            Show(transform, state, true);
        }

        /// <summary>
        /// Back to the state under the top one; the first state stays.
        /// </summary>
        public void PopState()
        {
            if (states.Count < 2)
            {
                return;
            }
            Show(transform, states.Pop(), false);
            Show(transform, states.Peek(), true);
        }

        /// <summary>
        /// Straight to a state: the states on the stack close and it becomes the only one.
        /// </summary>
        public void MiniGameJumpState(string state)
        {
            while (states.Count > 0)
            {
                Show(transform, states.Pop(), false);
            }
            PushState(state);
        }

        public void OpenPanel(string panel)
        {
            Show(panelRoot, panel, true);
        }

        public void ClosePanel(string panel)
        {
            Show(panelRoot, panel, false);
        }

        private static void Show(Transform root, string screen, bool show)
        {
            Transform target = root.Find(screen);
            if (target == null)
            {
                Debug.LogFormat("Invalid screen {0}", screen);
                return;
            }
            target.gameObject.SetActive(show);
        }
    }
}
