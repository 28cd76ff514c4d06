/*
 * Recursively lays out an adaptation node and its descendants as a UI tree. Each builder
 * instantiates its node visual and builds one child builder per non-null child, depth first. It
 * then sizes its own RectTransform to fit the children side by side beneath the node. Children are
 * placed left to right inside that box. A line is drawn from this node to each child's node and
 * registered with the node visual so it can be recolored later. Depth-first order ensures child
 * sizes exist before the parent reads them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WELVAZA
{
    public class AdaptationVisualizerNodeTreeBuilder : MonoBehaviour
    {
        private AdaptationNode _node;
        private AdaptationVisualizerNode _visualizerNode;
        /// <summary>
        /// Filled during Build in ChildNodes order; this order drives the left-to-right placement.
        /// </summary>
        private List<AdaptationVisualizerNodeTreeBuilder> _children = new List<AdaptationVisualizerNodeTreeBuilder>();
        private List<AdaptationVisualizerConnectionLine> _lines = new List<AdaptationVisualizerConnectionLine>();
    
        public GameObject VisualizerNodePrefab;
        public GameObject VisualizerTreeBuilderPrefab;
        public GameObject LinePrefab;

        /// <summary>
        /// CreateTreeBuilder copies this value to children, so the whole tree uses the same
        /// padding.
        /// </summary>
        public Vector2 Padding = new Vector2(10, 10);

        public AdaptationVisualizerNode VisualizerNode
        {
            get { return _visualizerNode; }
        }
    
        public GameObject Build(AdaptationNode node)
        {
            if (node == null)
            {
                return null;
            }
        
            _node = node;
            // The node visual is created before any child builder, under this object.
            GameObject thisVisualizerNodeObject = Instantiate(VisualizerNodePrefab, transform);

            // Get the width of the children trees if we have any
            float treeWidth = -1;
            // -1 means no children were measured. Child widths are added onto the -1 start, so
            // widths 200 and 150 give 349. Height keeps the tallest child.
            float treeHeight = -1;
            if (node.ChildNodes != null)
            {
                foreach (AdaptationNode childNode in _node.ChildNodes)
                {
                    if (childNode == null)
                    {
                        continue;
                    }
                    AdaptationVisualizerNodeTreeBuilder childTreeBuilder = CreateTreeBuilder(childNode.name);
                    childTreeBuilder.VisualizerNodePrefab = VisualizerNodePrefab;
                    // The child builds its own subtree and sets its size before that size is read
                    // below.
                    childTreeBuilder.Build(childNode);
                    _children.Add(childTreeBuilder);

                    Vector2 tSize = childTreeBuilder.GetComponent<RectTransform>().sizeDelta;
                    treeWidth += tSize.x;
                    if (treeHeight < tSize.y)
                    {
                        treeHeight = tSize.y;
                    }
                }
            }
        
            AdaptationVisualizerNode visualizerNode = thisVisualizerNodeObject.GetComponent<AdaptationVisualizerNode>();
            visualizerNode.Init(node);
        
            RectTransform selfSize = GetComponent<RectTransform>();
            // Starts from the node visual's size plus padding. With children, the width becomes
            // the summed child widths plus one padding per child, and the height grows by the
            // tallest child plus padding. With a 100x40 node, padding 10 and children 200x80 and
            // 150x60, the width is 349+20=369 and the height is 50+80+10=140.
            Vector2 newSelfSize = thisVisualizerNodeObject.GetComponent<RectTransform>().sizeDelta + Padding;
            if (treeWidth > -1)
            {
                newSelfSize.x = treeWidth + Padding.x * (_children.Count);
            }

            if (treeHeight > -1)
            {
                newSelfSize.y += treeHeight + Padding.y;
            }

            selfSize.sizeDelta = newSelfSize;
            
            // Set own position with adjustments.
            visualizerNode.transform.localPosition = new Vector3(0, newSelfSize.y/2 - visualizerNode.GetComponent<RectTransform>().sizeDelta.y / 2, 0);
        
            // Place children
            _visualizerNode = visualizerNode;
            float xWidth = 0;
            for (int i = 0; i < _children.Count; i++)
            {
                RectTransform childTreeRect = _children[i].gameObject.GetComponent<RectTransform>();
                Vector2 childSize = childTreeRect.sizeDelta;
                // Child centers start at the left edge and advance by each child's width plus
                // padding, and sit below the node visual and one padding. In the example above,
                // the first child lands at x -184.5+105=-79.5 and y 70-50-45=-25.
                childTreeRect.transform.localPosition = new Vector3(
                    -newSelfSize.x / 2 + (childSize.x + Padding.x) / 2 + xWidth,
                    newSelfSize.y / 2 - (visualizerNode.GetComponent<RectTransform>().sizeDelta.y + Padding.y) - (childSize.y + Padding.y) / 2, 0);
                // The target is the child's node visual: its tree center raised by half the tree
                // height minus half the visual height. This needs the child's VisualizerNode,
                // which the child's own Build has set.
                AdaptationVisualizerConnectionLine line = CreateLineTo(childTreeRect.transform.localPosition + Vector3.up * (childSize.y / 2 - _children[i].VisualizerNode.GetComponent<RectTransform>().sizeDelta.y / 2), _children[i]._node);
                _visualizerNode.AddLine(line);
                xWidth += childSize.x + Padding.x;
            }

            foreach (AdaptationVisualizerConnectionLine line in _lines)
            {
                // Moving this builder's lines to the start of the sibling order draws them behind
                // the node visuals.
                line.Line.transform.SetAsFirstSibling();
            }

            return this.gameObject;
        }

        public AdaptationVisualizerNodeTreeBuilder CreateTreeBuilder(string name)
        {
            // The child builder lives on a new object under this one with unit scale, so its sizes
            // are not scaled.
            GameObject treeObject = new GameObject(name)
            {
                transform =
                {
                    parent = this.transform,
                    localScale = Vector3.one
                }
            };
            treeObject.AddComponent<RectTransform>();
            AdaptationVisualizerNodeTreeBuilder childTreeBuilder = treeObject.AddComponent<AdaptationVisualizerNodeTreeBuilder>();
            childTreeBuilder.VisualizerNodePrefab = VisualizerNodePrefab;
            childTreeBuilder.Padding = Padding;
            childTreeBuilder.LinePrefab = LinePrefab;

            return childTreeBuilder;
        }

        public AdaptationVisualizerConnectionLine CreateLineTo(Vector3 toLocalPosition, AdaptationNode child)
        {
            RectTransform r = _visualizerNode.GetComponent<RectTransform>();
            GameObject lineObject = Instantiate(LinePrefab, transform);
            RectTransform t = lineObject.GetComponent<RectTransform>();
            // Centers the line at the midpoint between this node visual and the target, stretched
            // to their distance and 5 units thick.
            t.localPosition = (r.localPosition + toLocalPosition) / 2;
            Vector3 diff = (toLocalPosition - r.localPosition);
            t.sizeDelta = new Vector3(diff.magnitude, 5);
            // Atan of the slope gives -90 to 90 degrees. An offset of (-100, -100) gives 45, and a
            // target directly below has an infinite slope, giving 90 or -90.
            t.rotation = Quaternion.Euler(new Vector3(0, 0, 180 * Mathf.Atan((diff.y/diff.x)) / Mathf.PI));
            AdaptationVisualizerConnectionLine line = new AdaptationVisualizerConnectionLine();
            line.Line = lineObject;
            line.FromNode = _visualizerNode.Node;
            line.ToNode = child;
            // Recorded here so Build can move it behind the nodes.
            _lines.Add(line);
            return line;
        }

        /// <summary>
        /// A line object with its source and target nodes; node visuals use ToNode to recolor lines
        /// after updates.
        /// </summary>
        public class AdaptationVisualizerConnectionLine
        {
            public GameObject Line;
            public AdaptationNode FromNode;
            public AdaptationNode ToNode;
        }
    }
}
