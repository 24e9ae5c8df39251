// Stand-in for the host program's tree grid (torneTec.Common.Types.DataGridTreeView): a DataGridView
// whose rows are tree nodes; the tree column draws indentation, the +/- glyph, a check box and the
// node image, child rows are hidden while their parent is collapsed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace torneTec.Common.Types.DataGridTreeView
{
    /// <summary>
    /// How check boxes work: CheckTree = every node has its own check box.
    /// </summary>
    public enum DataGridTreeViewCheckMode
    {
        CheckTree
    }

    /// <summary>
    /// Special check behaviour of the root nodes: None = as every other node.
    /// </summary>
    public enum DataGridTreeViewNodeCustomCheckMode
    {
        None
    }

    /// <summary>
    /// Event data naming a node.
    /// </summary>
    public class DataGridTreeViewNodeEventArgs : EventArgs
    {
        public DataGridTreeViewNodeEventArgs(DataGridTreeViewNode node)
        {
            this.Node = node;
        }

        public DataGridTreeViewNode Node { get; private set; }
    }

    /// <summary>
    /// Event data naming a node, for a change the handler can cancel.
    /// </summary>
    public class DataGridTreeViewCancelEventArgs : CancelEventArgs
    {
        public DataGridTreeViewCancelEventArgs(DataGridTreeViewNode node)
        {
            this.Node = node;
        }

        public DataGridTreeViewNode Node { get; private set; }
    }

    /// <summary>
    /// A grid whose rows form a tree; the rows are the nodes in tree order.
    /// </summary>
    public class DataGridTreeView : DataGridView
    {
        /// <summary>
        /// Width of one indentation level, of the glyph and of the check box area.
        /// </summary>
        internal const int Indent = 16;

        public DataGridTreeView()
        {
            this.AllowUserToAddRows = false;
            this.AllowUserToDeleteRows = false;
            // Own binding context: Mono's grid rebinds (and moves the current cell to the first cell) when
            // a combo cell first makes the form create its context, inside BeginEdit.
            this.BindingContext = new BindingContext();
            this.Nodes = new DataGridTreeViewNodeCollection(this, null);
        }

        public event EventHandler<DataGridTreeViewCancelEventArgs> BeforeCheck;

        public event EventHandler<DataGridTreeViewNodeEventArgs> AfterCheck;

        public event EventHandler<DataGridTreeViewCancelEventArgs> BeforeExpand;

        public event EventHandler<DataGridTreeViewCancelEventArgs> BeforeCollapse;

        /// <summary>
        /// Gets the root nodes.
        /// </summary>
        public DataGridTreeViewNodeCollection Nodes { get; private set; }

        /// <summary>
        /// Gets or sets whether the nodes show check boxes.
        /// </summary>
        public bool CheckBoxes { get; set; }

        public DataGridTreeViewCheckMode CheckMode { get; set; }

        public DataGridTreeViewNodeCustomCheckMode RootCustomCheckMode { get; set; }

        public ImageList ImageList { get; set; }

        /// <summary>
        /// Gets or sets the colour of the +/- glyph.
        /// </summary>
        public Color LineColor { get; set; }

        /// <summary>
        /// Expands every node.
        /// </summary>
        public void ExpandAll()
        {
            foreach (DataGridViewRow row in this.Rows)
            {
                ((DataGridTreeViewNode)row).Expand();
            }
        }

        /// <summary>
        /// Gets the node shown in a row.
        /// </summary>
        public DataGridTreeViewNode GetNodeForRow(int rowIndex)
        {
            return (DataGridTreeViewNode)this.Rows[rowIndex];
        }

        /// <summary>
        /// A click on the glyph expands or collapses the node, a click on the check box toggles it.
        /// </summary>
        protected override void OnCellMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnCellMouseClick(e);
            if (e.Button != MouseButtons.Left || e.RowIndex < 0 || e.ColumnIndex < 0 || !(this.Columns[e.ColumnIndex] is DataGridTreeViewColumn))
            {
                return;
            }
            DataGridTreeViewNode node = this.GetNodeForRow(e.RowIndex);
            int x = e.X - node.Level * Indent;
            if (x >= 0 && x < Indent && node.Nodes.Count > 0)
            {
                if (node.IsExpanded)
                {
                    node.Collapse();
                }
                else
                {
                    node.Expand();
                }
            }
            else if (this.CheckBoxes && x >= Indent && x < 2 * Indent)
            {
                node.Checked = !node.Checked;
            }
        }

        internal bool Raise(EventHandler<DataGridTreeViewCancelEventArgs> handler, DataGridTreeViewNode node)
        {
            DataGridTreeViewCancelEventArgs e = new DataGridTreeViewCancelEventArgs(node);
            if (handler != null)
            {
                handler(this, e);
            }
            return !e.Cancel;
        }

        internal bool OnBeforeCheck(DataGridTreeViewNode node)
        {
            return this.Raise(this.BeforeCheck, node);
        }

        internal void OnAfterCheck(DataGridTreeViewNode node)
        {
            if (this.AfterCheck != null)
            {
                this.AfterCheck(this, new DataGridTreeViewNodeEventArgs(node));
            }
        }

        internal bool OnBeforeExpand(DataGridTreeViewNode node)
        {
            return this.Raise(this.BeforeExpand, node);
        }

        internal bool OnBeforeCollapse(DataGridTreeViewNode node)
        {
            return this.Raise(this.BeforeCollapse, node);
        }
    }

    /// <summary>
    /// A node of the tree, shown as one row.
    /// </summary>
    public class DataGridTreeViewNode : DataGridViewRow
    {
        private bool expanded;
        private bool isChecked;
        private Image image;

        public DataGridTreeViewNode()
        {
            this.Nodes = new DataGridTreeViewNodeCollection(null, this);
        }

        /// <summary>
        /// Gets the child nodes.
        /// </summary>
        public DataGridTreeViewNodeCollection Nodes { get; private set; }

        /// <summary>
        /// Gets the parent node, null for a root node.
        /// </summary>
        public DataGridTreeViewNode Parent { get; internal set; }

        /// <summary>
        /// Gets the depth of the node (0 for a root node).
        /// </summary>
        public int Level
        {
            get { return this.Parent == null ? 0 : this.Parent.Level + 1; }
        }

        public bool IsExpanded
        {
            get { return this.expanded; }
        }

        /// <summary>
        /// Gets or sets the image drawn before the text.
        /// </summary>
        public Image Image
        {
            get
            {
                return this.image;
            }
            set
            {
                this.image = value;
                this.InvalidateNode();
            }
        }

        /// <summary>
        /// Gets or sets the check state; a change raises BeforeCheck (which can cancel it) and AfterCheck.
        /// </summary>
        public bool Checked
        {
            get
            {
                return this.isChecked;
            }
            set
            {
                if (value == this.isChecked || (this.Tree != null && !this.Tree.OnBeforeCheck(this)))
                {
                    return;
                }
                this.isChecked = value;
                this.InvalidateNode();
                if (this.Tree != null)
                {
                    this.Tree.OnAfterCheck(this);
                }
            }
        }

        internal DataGridTreeView Tree { get; set; }

        /// <summary>
        /// Gets whether the row is shown: all ancestors are expanded.
        /// </summary>
        internal bool IsShown
        {
            get { return this.Parent == null || (this.Parent.IsShown && this.Parent.expanded); }
        }

        /// <summary>
        /// Shows the child rows (after BeforeExpand, which can cancel).
        /// </summary>
        public void Expand()
        {
            if (!this.expanded && (this.Tree == null || this.Tree.OnBeforeExpand(this)))
            {
                this.expanded = true;
                this.Nodes.UpdateVisibility();
                this.InvalidateNode();
            }
        }

        /// <summary>
        /// Hides the child rows (after BeforeCollapse, which can cancel).
        /// </summary>
        public void Collapse()
        {
            if (this.expanded && (this.Tree == null || this.Tree.OnBeforeCollapse(this)))
            {
                this.expanded = false;
                this.Nodes.UpdateVisibility();
                this.InvalidateNode();
            }
        }

        private void InvalidateNode()
        {
            if (this.DataGridView != null && this.Index >= 0)
            {
                this.DataGridView.InvalidateRow(this.Index);
            }
        }
    }

    /// <summary>
    /// The child nodes of a node, or the root nodes of a tree.
    /// </summary>
    public class DataGridTreeViewNodeCollection : IEnumerable<DataGridTreeViewNode>
    {
        private readonly List<DataGridTreeViewNode> nodes = new List<DataGridTreeViewNode>();
        private readonly DataGridTreeView tree;
        private readonly DataGridTreeViewNode owner;

        internal DataGridTreeViewNodeCollection(DataGridTreeView tree, DataGridTreeViewNode owner)
        {
            this.tree = tree;
            this.owner = owner;
        }

        public int Count
        {
            get { return this.nodes.Count; }
        }

        public DataGridTreeViewNode this[int index]
        {
            get { return this.nodes[index]; }
        }

        private DataGridTreeView Tree
        {
            get { return this.tree ?? this.owner.Tree; }
        }

        /// <summary>
        /// Adds a node with these cell values as the last child; its row goes after the rows of
        /// the owner's subtree.
        /// </summary>
        public DataGridTreeViewNode Add(params object[] cellValues)
        {
            DataGridTreeView view = this.Tree;
            DataGridTreeViewNode node = new DataGridTreeViewNode();
            node.CreateCells(view);
            node.Parent = this.owner;
            node.Tree = view;
            int rowIndex = view.Rows.Count;
            if (this.owner != null)
            {
                DataGridTreeViewNode last = this.owner;
                while (last.Nodes.Count > 0)
                {
                    last = last.Nodes[last.Nodes.Count - 1];
                }
                rowIndex = last.Index + 1;
            }
            this.nodes.Add(node);
            view.Rows.Insert(rowIndex, node);
            node.SetValues(cellValues);
            node.Visible = node.IsShown;
            return node;
        }

        /// <summary>
        /// Removes the nodes and their rows.
        /// </summary>
        public void Clear()
        {
            foreach (DataGridTreeViewNode node in this.nodes)
            {
                node.Nodes.Clear();
                this.Tree.Rows.Remove(node);
                node.Tree = null;
            }
            this.nodes.Clear();
        }

        public IEnumerator<DataGridTreeViewNode> GetEnumerator()
        {
            return this.nodes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.nodes.GetEnumerator();
        }

        /// <summary>
        /// Shows or hides the rows of these nodes and their subtrees after an expand or collapse.
        /// </summary>
        internal void UpdateVisibility()
        {
            foreach (DataGridTreeViewNode node in this.nodes)
            {
                if (node.DataGridView != null)
                {
                    node.Visible = node.IsShown;
                }
                node.Nodes.UpdateVisibility();
            }
        }
    }

    /// <summary>
    /// The column that shows the tree.
    /// </summary>
    public class DataGridTreeViewColumn : DataGridViewColumn
    {
        public DataGridTreeViewColumn()
            : base(new DataGridTreeViewCell())
        {
        }
    }

    /// <summary>
    /// A cell of the tree column: indentation, +/- glyph, check box, image, then the text.
    /// </summary>
    public class DataGridTreeViewCell : DataGridViewTextBoxCell
    {
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            DataGridTreeView view = this.DataGridView as DataGridTreeView;
            DataGridTreeViewNode node = view != null ? view.Rows.SharedRow(rowIndex) as DataGridTreeViewNode : null;
            if (node == null)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
                return;
            }
            int x = cellBounds.X + node.Level * DataGridTreeView.Indent;
            int middle = cellBounds.Y + cellBounds.Height / 2;
            int textLeft = x + DataGridTreeView.Indent + (view.CheckBoxes ? DataGridTreeView.Indent : 0) + (node.Image != null ? node.Image.Width + 2 : 0);
            DataGridViewCellStyle style = new DataGridViewCellStyle(cellStyle);
            style.Padding = new Padding(cellStyle.Padding.Left + textLeft - cellBounds.X, cellStyle.Padding.Top, cellStyle.Padding.Right, cellStyle.Padding.Bottom);
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, style, advancedBorderStyle, paintParts);

            if (node.Nodes.Count > 0)
            {
                using (Pen pen = new Pen(view.LineColor))
                {
                    graphics.DrawRectangle(pen, x + 4, middle - 4, 8, 8);
                    graphics.DrawLine(pen, x + 6, middle, x + 10, middle);
                    if (!node.IsExpanded)
                    {
                        graphics.DrawLine(pen, x + 8, middle - 2, x + 8, middle + 2);
                    }
                }
            }
            x += DataGridTreeView.Indent;
            if (view.CheckBoxes)
            {
                ControlPaint.DrawCheckBox(graphics, new Rectangle(x + 1, middle - 7, 14, 14), node.Checked ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
                x += DataGridTreeView.Indent;
            }
            if (node.Image != null)
            {
                graphics.DrawImage(node.Image, x, middle - node.Image.Height / 2, node.Image.Width, node.Image.Height);
            }
        }
    }
}
