using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Algorithms.Indexing
{
    /// <summary>
    /// An item a quad tree can hold: it has a box.
    /// </summary>
    [Code(Developers.Peter)]
    internal interface IQuadTreeItem<TBox>
    {
        TBox Extent { get; }
    }

    /// <summary>
    /// One node of a quad tree: it keeps the items that no child quadrant wholly contains, and
    /// splits into its box's QuadNodes when ifCreateSubnode allows it (always when none is given).
    /// </summary>
    [Code(Developers.Peter)]
    internal class QuadTreeNode<TItem, TBox>
        where TItem : IQuadTreeItem<TBox>
        where TBox : IIntersectable<TBox>, IContainable<TBox>, IHasQuadNodes<TBox>, IsEmpty
    {
        private readonly Func<QuadTreeNode<TItem, TBox>, bool> ifCreateSubnode;
        private readonly List<TItem> items = new List<TItem>();
        private QuadTreeNode<TItem, TBox>[] nodes;

        public QuadTreeNode(TBox box, int level, Func<QuadTreeNode<TItem, TBox>, bool> ifCreateSubnode = null)
        {
            Box = box;
            Level = level;
            this.ifCreateSubnode = ifCreateSubnode;
        }

        public TBox Box { get; private set; }
        public int Level { get; private set; }

        public int Count
        {
            get { return items.Count + (nodes == null ? 0 : nodes.Sum(n => n.Count)); }
        }

        /// <summary>
        /// Items outside this node's box are refused.
        /// </summary>
        public bool Insert(TItem item)
        {
            if (!Box.Contains(item.Extent))
                return false;
            if (nodes == null && (ifCreateSubnode == null || ifCreateSubnode(this)))
                nodes = Box.QuadNodes.Select(b => new QuadTreeNode<TItem, TBox>(b, Level + 1, ifCreateSubnode)).ToArray();
            if (nodes != null)
            {
                foreach (var node in nodes)
                {
                    if (node.Box.Contains(item.Extent))
                        return node.Insert(item);
                }
            }
            items.Add(item);
            return true;
        }

        public bool Remove(TItem item)
        {
            if (items.Remove(item))
                return true;
            return nodes != null && nodes.Any(n => n.Box.Contains(item.Extent) && n.Remove(item));
        }

        public void Clear()
        {
            items.Clear();
            nodes = null;
        }

        /// <summary>
        /// The items whose boxes intersect the area.
        /// </summary>
        public IEnumerable<TItem> Query(TBox area)
        {
            if (area.IsEmpty || !Box.Intersects(area))
                yield break;
            foreach (var item in items)
            {
                if (item.Extent.Intersects(area))
                    yield return item;
            }
            if (nodes == null)
                yield break;
            foreach (var node in nodes)
            {
                foreach (var item in node.Query(area))
                    yield return item;
            }
        }

        public void ForEach(Action<QuadTreeNode<TItem, TBox>> action)
        {
            action(this);
            if (nodes == null)
                return;
            foreach (var node in nodes)
                node.ForEach(action);
        }
    }
}
