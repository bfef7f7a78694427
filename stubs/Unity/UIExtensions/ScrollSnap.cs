// Stand-in for the Unity UI Extensions scroll snaps (namespace UnityEngine.UI.Extensions),
// HorizontalScrollSnap and VerticalScrollSnap, in the version the scripts call (StartScroll,
// MoveElement, RemoveAllChildren, _currentPage). The pages are the children of the content of the
// ScrollRect on the same object (when the scene's link to it is missing, the snap's first child
// stands in as the content). The current page is kept for real and the content is placed on it at
// once: one page step per page, the snap's own width (horizontal) or height (vertical).
using System.Collections.Generic;

namespace UnityEngine.UI.Extensions
{
    public abstract class ScrollSnapBase : EventSystems.UIBehaviour
    {
        /// <summary>The page shown; kept public because the scripts read it by this name.</summary>
        public int _currentPage;

        internal abstract bool Horizontal { get; }

        public int CurrentPage => _currentPage;

        RectTransform Content
        {
            get
            {
                var scroll = GetComponent<ScrollRect>();
                if (scroll.content == null)
                {
                    var t = transform.GetChild(0);
                    scroll.content = t as RectTransform ?? t.gameObject.AddComponent<RectTransform>();
                }
                return scroll.content;
            }
        }

        float Step
        {
            get
            {
                var size = (transform as RectTransform)?.sizeDelta ?? new Vector2(Screen.width, Screen.height);
                return Horizontal ? size.x : size.y;
            }
        }

        /// <summary>Takes in the pages under the content and shows the first.</summary>
        public void StartScroll() => GoTo(0);
        /// <summary>Takes in the pages under the content and shows the page given.</summary>
        public void StartScroll(int page) => GoTo(page);
        /// <summary>Takes in the pages under the content and shows the first (the flag changes nothing here).</summary>
        public void StartScroll(bool flag) => GoTo(0);

        public void NextScreen() => GoTo(_currentPage + 1);

        /// <summary>Slides the content by that many units along the scroll, without changing page.</summary>
        public void MoveElement(float distance)
        {
            var content = Content;
            var d = Horizontal ? new Vector2(-distance, 0) : new Vector2(0, distance);
            content.anchoredPosition = content.anchoredPosition + d;
        }

        /// <summary>Takes every page out of the content and gives them back, first to last.</summary>
        public void RemoveAllChildren(out GameObject[] childrenRemoved)
        {
            var content = Content;
            var list = new List<GameObject>();
            while (content.childCount > 0)
            {
                var child = content.GetChild(0);
                child.SetParent(null);
                list.Add(child.gameObject);
            }
            childrenRemoved = list.ToArray();
            _currentPage = 0;
            content.anchoredPosition = Vector2.zero;
        }

        void GoTo(int page)
        {
            var content = Content;
            int count = content.childCount;
            _currentPage = count == 0 ? 0 : Mathf.Clamp(page, 0, count - 1);
            float offset = _currentPage * Step;
            content.anchoredPosition = Horizontal ? new Vector2(-offset, content.anchoredPosition.y) : new Vector2(content.anchoredPosition.x, offset);
        }
    }

    public class HorizontalScrollSnap : ScrollSnapBase
    {
        internal override bool Horizontal => true;
    }

    public class VerticalScrollSnap : ScrollSnapBase
    {
        internal override bool Horizontal => false;
    }
}
