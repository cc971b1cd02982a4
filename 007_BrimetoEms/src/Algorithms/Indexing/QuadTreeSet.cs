/*
 * Quadtree of boxes where each node keeps its own list and creates child nodes on demand, down to
 * level 8. Add walks from the root, checking the new box at each node against every box in that
 * node's subtree, then drops it into the deepest child whose bounds contain it. Count and
 * SubTreeContents both recurse through the children depth first.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Base.Interfaces;

namespace Brimeto.Ems.Algorithms.Indexing
{
    /// <summary>
    /// Set of boxes that must not overlap. Add checks a new box against the boxes stored at
    /// the node it is visiting and all of its subnodes, and refuses it on the first intersection.
    /// </summary>
    [Code(Developers.Peter)]
    class QuadTreeSet<TBox>
        where TBox : IIntersectable<TBox>, IContainable<TBox>, IHasQuadNodes<TBox>, IsEmpty        
    {
        readonly List<TBox> m_contents = new List<TBox>();
        TBox m_bounds;
        int m_level;
        QuadTreeSet<TBox>[] m_nodes;

        public QuadTreeSet(TBox bounds, int level = 0)
        {
            m_bounds = bounds;
            m_level = level;
        }

        public bool IsEmpty
        {
            // A node whose children exist but hold nothing still reports false, because only a
            // null m_nodes counts.
            get { return m_bounds.IsEmpty || m_nodes == null && m_contents.Count == 0; }
        }

        public TBox Bounds
        {
            get { return m_bounds; }
        }

        public int Level
        {
            get { return m_level; }
        }

        public List<TBox> Contents
        {
            get { return m_contents; }
        }

        public int Count
        {
            get
            {
                int count = 0;
                if (m_nodes != null)
                {
                    foreach (var node in m_nodes)
                        count += node.Count;
                }
                count += m_contents.Count;
                return count;
            }
        }

        public IEnumerable<TBox> SubTreeContents
        {
            get
            {
                // Own boxes come first, then each child's subtree in QuadNodes order.
                foreach (var box in m_contents)
                    yield return box;
                if (m_nodes != null)
                {
                    foreach (var node in m_nodes)
                    {
                        foreach (var box in node.SubTreeContents)
                            yield return box;
                    }
                }
            }
        }

        public bool Add(TBox box)
        {
            // At the root this covers every stored box; at a child, boxes kept in its ancestors
            // were already checked before descending.
            foreach (var item in SubTreeContents)
            {
                if (box.Intersects(item))
                    return false;
            }

            // A box not inside this node's bounds is still stored here, so the root also holds
            // boxes outside the whole tree.
            if (!m_bounds.Contains(box))
            {
                m_contents.Add(box);
                return true;
            }

            if (m_nodes == null)
                CreateSubNodes();

            // Still null when CreateSubNodes hit the level limit.
            if (m_nodes != null)
            {
                foreach (var node in m_nodes)
                {
                    if (node.Bounds.Contains(box))
                        return node.Add(box);
                }
            }
            // The box straddles the children's bounds or no child exists, so it stays at this
            // node.
            m_contents.Add(box);
            return true;
        }

        public void Clear()
        {
            // Children are emptied but kept, so a cleared node that had split does not report
            // IsEmpty.
            if (m_nodes != null)
            {
                foreach (var node in m_nodes)
                    node.Clear();
            }
            m_contents.Clear();
        }

        /// <summary>
        /// Nodes at level 8 or deeper never split, so the tree has at most levels 0 to 8.
        /// </summary>
        private void CreateSubNodes()
        {
            // 防止死循环，避免无谓时间损耗
            if (m_level > 7)
                return;

            var boxes = m_bounds.QuadNodes;
            // The child count follows however many boxes the TBox QuadNodes supplies.
            m_nodes = new QuadTreeSet<TBox>[boxes.Length];
            for (int i = 0; i < boxes.Length; i++)
                m_nodes[i] = new QuadTreeSet<TBox>(boxes[i], m_level + 1);
        }
    }
}
