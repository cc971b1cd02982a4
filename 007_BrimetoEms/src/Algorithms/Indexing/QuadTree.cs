/*
 * Spatial index over items with boxes, built as a single root QuadTreeNode covering the given box
 * at level 0. An optional predicate, passed to the root, decides whether subnodes get created.
 * Each operation forwards to the root, so insertion, removal, counting and area queries all follow
 * the node's own rules.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Shapes;

namespace Brimeto.Ems.Algorithms.Indexing
{
    [Code(Developers.Peter)]
    internal class QuadTree<TItem, TBox>
        where TItem : IQuadTreeItem<TBox>
        where TBox : IIntersectable<TBox>, IContainable<TBox>, IHasQuadNodes<TBox>, IsEmpty
    {
        private QuadTreeNode<TItem, TBox> m_root;
        private TBox m_box;

        public QuadTree(TBox box, Func<QuadTreeNode<TItem, TBox>, bool> ifCreateSubnode = null)
        {
            m_box = box;
            // The root starts at level 0; levels of deeper nodes are counted from here.
            m_root = new QuadTreeNode<TItem, TBox>(m_box, 0, ifCreateSubnode);
        }

        public int Count
        {
            get { return m_root.Count; }
        }

        public bool Insert(TItem item)
        {
            return m_root.Insert(item);
        }

        public bool Remove(TItem item)
        {
            return m_root.Remove(item);
        }

        public void Clear()
        {
            m_root.Clear();
        }

        /// <summary>
        /// Returns whatever sequence the root yields for the area, without copying it.
        /// </summary>
        public IEnumerable<TItem> Query(TBox area)
        {
            return m_root.Query(area);
        }

        public void ForEach(Action<QuadTreeNode<TItem, TBox>> action)
        {
            m_root.ForEach(action);
        }
    }
}
