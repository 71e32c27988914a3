/*
 * Lets the user map import source columns to destination fields by drawing arrows in an AddFlow
 * diagram. The caller fills srcColumns, destColumns and, if it wants, MapFields before showing the
 * form. On load, source columns become nodes down the left and destination columns nodes down the
 * right, so nodes 0 to nSrcColumns-1 are sources and the rest are destinations. Existing mappings
 * are drawn as links, or, when MapFields is null, links are guessed by name similarity. The link
 * event handlers keep each source to one outgoing link and each destination to one incoming link,
 * and OK writes every source's mapping back into MapFields.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Lassalle.Flow;

namespace BraraTia.zkCRM.Utils
{
	public class ImportFieldMappingForm : DevExpress.XtraEditors.XtraForm
	{
		private System.ComponentModel.IContainer components;

        #region Component objects

        private AddFlow flowAppoint;
        private SimpleButton btnDeleteLink;
        private SimpleButton btnReset;
        private SimpleButton btnOk;
        private SimpleButton btnCancel;

        #endregion

        /// <summary>
        /// Source column name to destination column name. It is read to draw the starting links;
        /// after OK it holds an entry for each non-empty source name, and it is created there if
        /// the caller left it null.
        /// </summary>
        public Hashtable MapFields;
        /// <summary>
        /// Both must be set before the form loads. A null destColumns makes loading throw, and the
        /// Load handler shows that as an error message.
        /// </summary>
        public string[] srcColumns, destColumns;
        
		public ImportFieldMappingForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.flowAppoint = new Lassalle.Flow.AddFlow();
            this.btnDeleteLink = new DevExpress.XtraEditors.SimpleButton();
            this.btnReset = new DevExpress.XtraEditors.SimpleButton();
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            // 
            // flowAppoint
            // 
            this.flowAppoint.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flowAppoint.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.flowAppoint.Location = new System.Drawing.Point(12, 12);
            this.flowAppoint.Name = "flowAppoint";
            this.flowAppoint.Size = new System.Drawing.Size(534, 426);
            this.flowAppoint.TabIndex = 0;
            this.flowAppoint.BeforeChangeDst += new Lassalle.Flow.AddFlow.BeforeChangeDstEventHandler(this.flowAppoint_BeforeChangeDst);
            this.flowAppoint.BeforeAddLink += new Lassalle.Flow.AddFlow.BeforeAddLinkEventHandler(this.flowAppoint_BeforeAddLink);
            this.flowAppoint.KeyDown += new System.Windows.Forms.KeyEventHandler(this.flowAppoint_KeyDown);
            // 
            // btnDeleteLink
            // 
            this.btnDeleteLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnDeleteLink.Location = new System.Drawing.Point(12, 444);
            this.btnDeleteLink.Name = "btnDeleteLink";
            this.btnDeleteLink.Size = new System.Drawing.Size(134, 23);
            this.btnDeleteLink.TabIndex = 1;
            this.btnDeleteLink.Text = "删除选定的映射(&D)";
            this.btnDeleteLink.Click += new System.EventHandler(this.btnDeleteLink_Click);
            // 
            // btnReset
            // 
            this.btnReset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnReset.Location = new System.Drawing.Point(152, 444);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(83, 23);
            this.btnReset.TabIndex = 2;
            this.btnReset.Text = "重设映射(&R)";
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(390, 444);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "确定(&O)";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(471, 444);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "取消(&C)";
            // 
            // ImportFieldMappingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(558, 479);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.btnDeleteLink);
            this.Controls.Add(this.flowAppoint);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(420, 430);
            this.Name = "ImportFieldMappingForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "字段映射";
            this.Load += new System.EventHandler(this.ImportFieldMappingForm_Load);
            this.ResumeLayout(false);

        }
		#endregion

        #region Initial control
        
        private void ImportFieldMappingForm_Load(object sender, EventArgs e)
        {
            try
            {
                InitFlowAppoint();
            }
            catch (Exception ex)
            {
                Tools.ShowError(ex.Message);
            }
        }

        #region Private Method

        /// <summary>
        /// A null srcColumns counts as zero, so only destination nodes are shown. This count is
        /// also the node index of the first destination.
        /// </summary>
        private int nSrcColumns
        {
            get {
                if (srcColumns == null)
                    return 0;
                return srcColumns.Length;
            }
        }


        /// <summary>
        /// Gives links made in code the same look as DefLinkProp: a dotted line, bridges where
        /// lines cross, and a filled 30-degree arrow at the destination.
        /// </summary>
        private Link GetNewLink()
        {
            Link lnk = new Link();
            lnk.Line.Style = LineStyle.Dotted;
            lnk.Jump = Jump.Bridge;
            lnk.ArrowDst.Angle = ArrowAngle._30;
            lnk.ArrowDst.Filled = true;
            return lnk;
        }

        /// <summary>
        /// Clears all nodes and rebuilds the diagram, so it serves both for the first load and for
        /// Reset.
        /// </summary>
        private void InitFlowAppoint()
        {
            flowAppoint.Nodes.Clear();
            flowAppoint.PageUnit = GraphicsUnit.Pixel;
            flowAppoint.LinkCreationMode = LinkCreationMode.ManualDraw;
            flowAppoint.CanDrawNode = false;
            flowAppoint.CanLabelEdit = false;
            flowAppoint.AllowDrop = true;
            flowAppoint.AutoScroll = true;
            flowAppoint.AutoScrollMinSize = new Size(556, 447);
            flowAppoint.BorderStyle = BorderStyle.FixedSingle;
            flowAppoint.JumpSize = JumpSize.Small;
            flowAppoint.ScrollbarsDisplayMode = ScrollbarsDisplayMode.IfNeeded;
            flowAppoint.DefNodeProp.Dock = DockStyle.Fill;
            flowAppoint.DefNodeProp.Gradient = true;
            flowAppoint.DefNodeProp.GradientColor = Color.LightBlue;
            flowAppoint.DefNodeProp.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            flowAppoint.DefNodeProp.Shape = new Lassalle.Flow.Shape(Lassalle.Flow.ShapeStyle.Round, Lassalle.Flow.ShapeOrientation.Flat);
            flowAppoint.DefLinkProp.Jump = Jump.Bridge;
            flowAppoint.DefLinkProp.ArrowDst.Angle = ArrowAngle._30;
            flowAppoint.DefLinkProp.ArrowDst.Filled = true;
            flowAppoint.DefLinkProp.Line.Style = Lassalle.Flow.LineStyle.Dotted;
            flowAppoint.BeginUpdate();
            int i;
            Node nd;
            for (i = 0; i < nSrcColumns; i++)
            {
                // Rows are 40 pixels apart, so the third column (i = 2) sits at y = 84.
                // Destination nodes use the same rows at x = 364.
                nd = new Node(4, 4 + i * 40, 100, 30, srcColumns[i], flowAppoint.DefNodeProp);
                flowAppoint.Nodes.Add(nd);
            }
            // Changing the default colour after the source loop makes only the destination nodes
            // green. The blue set above is restored on every rebuild.
            flowAppoint.DefNodeProp.GradientColor = Color.LightGreen;
            for (i = 0; i < destColumns.Length; i++)
            {
                nd = new Node(364, 4 + i * 40, 100, 30, destColumns[i], flowAppoint.DefNodeProp);
                flowAppoint.Nodes.Add(nd);
            }
            // An empty destination name, or one with no matching node, leaves that source
            // unlinked.
            if (MapFields != null)
            {
                for (int i1 = 0; i1 < nSrcColumns; i1++)
                    if (MapFields.Contains(srcColumns[i1]))
                    {
                        string destName = MapFields[srcColumns[i1]].ToString();
                        if (destName != "")
                        {
                            Link lnk = GetNewLink();
                            nd = FindNode(nSrcColumns, destName);
                            if (nd != null)
                                flowAppoint.Nodes[i1].Links.Add(lnk, nd);
                        }
                    }
            }
            else
            {
                // For each non-empty source, the first destination with no incoming link wins if
                // it equals the source, contains it, lies inside it, or shares a two-character run
                // with it. Earlier sources claim destinations first, so the order of srcColumns
                // decides ties.
                for (int i1 = 0; i1 < nSrcColumns; i1++)
                {
                    string srcClmn = srcColumns[i1];
                    if (srcClmn != "")
                    {
                        int j;
                        for (j = 0; j < destColumns.Length; j++)
                        {
                            string dstClmn = destColumns[j];
                            nd = FindNode(nSrcColumns, dstClmn);
                            if ((nd.InLinks.Count == 0) && ((srcClmn == dstClmn) || (srcClmn.IndexOf(dstClmn) >= 0) || (dstClmn.IndexOf(srcClmn) >= 0) || FindSimilarText(srcClmn, dstClmn, 2)))
                                break;
                        }
                        // j reaches destColumns.Length only when no destination qualified.
                        if (j < destColumns.Length)
                        {
                            Link lnk = GetNewLink();
                            nd = FindNode(nSrcColumns, destColumns[j]);
                            if (nd != null)
                                flowAppoint.Nodes[i1].Links.Add(lnk, nd);
                        }
                    }
                }
            }
            flowAppoint.EndUpdate();
        }

        // 比较两个字符串相似度
        private bool FindSimilarText(string s1, string s2, int limit)
        {
            if (s1.Length < limit || s2.Length < limit)
                return false;
            string fp;
            for (int i = 0; i <= s1.Length - limit; i++)
            {
                fp = s1.Substring(i, limit);
                if (fp.IndexOf(s2) >= 0 || s2.IndexOf(fp) >= 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Called with nSrcColumns so that only destination nodes are searched. It returns the
        /// first node whose text matches, or null.
        /// </summary>
        private Node FindNode(int StartIndex, string NodeText)
        {
            for (int i = StartIndex; i < flowAppoint.Nodes.Count; i++)
                if (flowAppoint.Nodes[i].Text == NodeText)
                    return flowAppoint.Nodes[i];
            return null;
        }

        /// <summary>
        /// Empty source names are skipped. Otherwise the entry is overwritten or added, and entries
        /// for names not shown in the diagram stay as they were.
        /// </summary>
        private void SetMapTo(string srcName, string dstName)
        {
            if (srcName == "")
                return;

            if (MapFields.Contains(srcName))
                MapFields[srcName] = dstName;
            else
                MapFields.Add(srcName, dstName);
        }
        #endregion

        #endregion

        #region Event handlers

        #region flowAppoint
        /// <summary>
        /// A new link is refused unless it runs from a source node that has no link yet to a
        /// destination node that has no incoming link.
        /// </summary>
        private void flowAppoint_BeforeAddLink(object sender, Lassalle.Flow.BeforeAddLinkEventArgs e)
        {
            if ((e.Org.Links.Count > 0) || (e.Org.Index >= nSrcColumns)
                || (e.Dst.Index < nSrcColumns) || (e.Dst.InLinks.Count > 0) )
                e.Cancel.Cancel = true;
        }

        /// <summary>
        /// Moving a link's end onto a source node, or onto a destination that already has an
        /// incoming link, is refused.
        /// </summary>
        private void flowAppoint_BeforeChangeDst(object sender, Lassalle.Flow.BeforeChangeDstEventArgs  e)
        {
            if ((e.Dst.Index < nSrcColumns) || (e.Dst.InLinks.Count > 0) )
                e.Cancel.Cancel = true;
        }

        /// <summary>
        /// The Delete key follows the same path as the delete button.
        /// </summary>
        private void flowAppoint_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
                btnDeleteLink.PerformClick();
        }
        #endregion
        #region btnOk
        /// <summary>
        /// Each source node's first link gives its destination name. Unlinked sources are stored
        /// with an empty string, so a mapping removed in the diagram is cleared in MapFields.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            if (MapFields == null)
                MapFields = new Hashtable();
            for (int i = 0; i < nSrcColumns; i++)
                if (flowAppoint.Nodes[i].Links.Count > 0)
                    SetMapTo(flowAppoint.Nodes[i].Text,
                        flowAppoint.Nodes[i].Links[0].Dst.Text);
                else
                    SetMapTo(flowAppoint.Nodes[i].Text, "");
            DialogResult = DialogResult.OK;
            Close();
        }
        #endregion
        #region btnReset
        /// <summary>
        /// MapFields changes only on OK, so Reset brings back the caller's mapping or the guessed
        /// one.
        /// </summary>
        private void btnReset_Click(object sender, EventArgs e)
        {
            InitFlowAppoint();
        }
        #endregion
        #region btnDeleteLink
        /// <summary>
        /// Only links are deleted; a selected node is left in place.
        /// </summary>
        private void btnDeleteLink_Click(object sender, EventArgs e)
        {
            if (flowAppoint.SelectedItem == null)
                return;

            if (flowAppoint.SelectedItem.GetType() == typeof(Link))
                flowAppoint.DeleteSel();
        }
        #endregion

        #endregion
    }
}
