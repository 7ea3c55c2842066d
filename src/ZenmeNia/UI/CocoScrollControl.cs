using UnityEngine;
using UnityEngine.UI;

namespace ZenmeNia
{
    /// <summary>
    /// A scroll list: its ScrollRect, the grid that holds the items, and the root that lifted items are
    /// dragged under. InitSize fits the grid's height (or width) to its items.
    /// </summary>
    public class CocoScrollControl : MonoBehaviour
    {
        [SerializeField] private ScrollRect m_ScrollRect;
        [SerializeField] private GridLayoutGroup m_GridGroup;
        [SerializeField] private GameObject m_DragRootObj;

        public ScrollRect ScrollRect
        {
            get
            {
                if (m_ScrollRect == null) m_ScrollRect = GetComponent<ScrollRect>();
                return m_ScrollRect;
            }
        }

        public GridLayoutGroup GridGroup
        {
            get
            {
                if (m_GridGroup == null) m_GridGroup = GetComponentInChildren<GridLayoutGroup>(true);
                return m_GridGroup;
            }
        }

        /// <summary>Where lifted items go while dragged: the root set in the scene, else this object.</summary>
        public GameObject DragRootObj
        {
            get { return m_DragRootObj != null ? m_DragRootObj : gameObject; }
        }

        /// <summary>Turns the grid's layout off or on (on lays the items out again).</summary>
        public void SetGridEnable(bool enable)
        {
            GridGroup.enabled = enable;
        }

        /// <summary>Removes every item from the grid at once.</summary>
        public void Clear()
        {
            GridGroup.transform.RemoveAllChildren();
        }

        /// <summary>Sizes the grid to hold its items: rows (or columns) of cells plus spacing and padding.</summary>
        public void InitSize()
        {
            GridLayoutGroup grid = GridGroup;
            RectTransform rect = grid.GetComponent<RectTransform>();
            int count = grid.transform.childCount;
            int perLine = grid.constraint == GridLayoutGroup.Constraint.Flexible ? 1 : Mathf.Max(1, grid.constraintCount);
            int lines = (count + perLine - 1) / perLine;
            bool horizontal = ScrollRect != null && ScrollRect.horizontal && !ScrollRect.vertical;
            Vector2 size = rect.sizeDelta;
            if (horizontal)
            {
                size.x = lines * grid.cellSize.x + Mathf.Max(0, lines - 1) * grid.spacing.x + grid.padding.left + grid.padding.right;
            }
            else
            {
                size.y = lines * grid.cellSize.y + Mathf.Max(0, lines - 1) * grid.spacing.y + grid.padding.top + grid.padding.bottom;
            }
            rect.sizeDelta = size;
        }
    }

    /// <summary>A grid's layout: padding, cell size and spacing.</summary>
    public class GridInfo
    {
        public RectOffset padding = new RectOffset();
        public Vector2 cellSize = new Vector2(100f, 100f);
        public Vector2 spacing = Vector2.zero;
    }

    public static class GridInfoExtensions
    {
        public static void SetInfo(this GridLayoutGroup grid, GridInfo info)
        {
            if (info == null) return;
            grid.padding = info.padding;
            grid.cellSize = info.cellSize;
            grid.spacing = info.spacing;
        }
    }
}
