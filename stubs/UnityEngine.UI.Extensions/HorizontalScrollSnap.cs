// Stand-in for Unity UI Extensions' HorizontalScrollSnap (UnityEngine.UI.Extensions): a paged
// horizontal scroller. Its pages are the children of its content (the ScrollRect's content on the same
// object, else its own transform); it starts on StartingScreen, and GoToScreen(i) moves to page i,
// firing OnSelectionPageChangedEvent and then OnSelectionChangeEndEvent with the new page. Nothing is
// drawn or swiped.
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        public int StartingScreen;
        public UnityEvent<int> OnSelectionPageChangedEvent = new UnityEvent<int>();
        public UnityEvent<int> OnSelectionChangeEndEvent = new UnityEvent<int>();
        int page;

        public int CurrentPage => page;

        Transform Content
        {
            get
            {
                var scroll = GetComponent<ScrollRect>();
                return scroll != null && scroll.content != null ? scroll.content : transform;
            }
        }

        public int ChildPages => Content.childCount;

        void Awake() { page = Clamp(StartingScreen); }

        public void GoToScreen(int screenIndex)
        {
            if (screenIndex < 0 || screenIndex >= ChildPages) return;
            page = screenIndex;
            OnSelectionPageChangedEvent.Invoke(page);
            OnSelectionChangeEndEvent.Invoke(page);
        }

        int Clamp(int i) => ChildPages == 0 ? 0 : Mathf.Clamp(i, 0, ChildPages - 1);
    }
}
