namespace CalriRix
{
    partial class frmCase_edit_order
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox gbCase;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.GroupBox gbCart;
        private System.Windows.Forms.ListBox lstCart;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtProduct_RealPrice;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtProduct_total;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtProduct_cnt;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtProduct_name;
        private System.Windows.Forms.DataGridView dgvProduct;
        private System.Windows.Forms.Button btnAdd_toCart;
        private System.Windows.Forms.Button btnRemove_fromCart;
        private System.Windows.Forms.TextBox txtProduct_id;
        private System.Windows.Forms.RadioButton rdoProductGroup;
        private System.Windows.Forms.RadioButton rdoProduct;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtCounts;
        private System.Windows.Forms.DataGridView dgvProduct_attach;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCase_edit_order));
            this.gbCase = new System.Windows.Forms.GroupBox();
            this.gbCart = new System.Windows.Forms.GroupBox();
            this.dgvProduct_attach = new System.Windows.Forms.DataGridView();
            this.label5 = new System.Windows.Forms.Label();
            this.txtCounts = new System.Windows.Forms.TextBox();
            this.rdoProductGroup = new System.Windows.Forms.RadioButton();
            this.rdoProduct = new System.Windows.Forms.RadioButton();
            this.txtProduct_id = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnRemove_fromCart = new System.Windows.Forms.Button();
            this.txtProduct_name = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.btnAdd_toCart = new System.Windows.Forms.Button();
            this.dgvProduct = new System.Windows.Forms.DataGridView();
            this.lstCart = new System.Windows.Forms.ListBox();
            this.txtProduct_RealPrice = new System.Windows.Forms.TextBox();
            this.txtProduct_total = new System.Windows.Forms.TextBox();
            this.txtProduct_cnt = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.gbCase.SuspendLayout();
            this.gbCart.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvProduct_attach)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvProduct)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbCase
            // 
            this.gbCase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gbCase.Controls.Add(this.gbCart);
            this.gbCase.Location = new System.Drawing.Point(0, 0);
            this.gbCase.Name = "gbCase";
            this.gbCase.Size = new System.Drawing.Size(953, 576);
            this.gbCase.TabIndex = 2;
            this.gbCase.TabStop = false;
            this.gbCase.Text = "工单资料";
            // 
            // gbCart
            // 
            this.gbCart.Controls.Add(this.dgvProduct_attach);
            this.gbCart.Controls.Add(this.label5);
            this.gbCart.Controls.Add(this.txtCounts);
            this.gbCart.Controls.Add(this.rdoProductGroup);
            this.gbCart.Controls.Add(this.rdoProduct);
            this.gbCart.Controls.Add(this.txtProduct_id);
            this.gbCart.Controls.Add(this.label1);
            this.gbCart.Controls.Add(this.btnRemove_fromCart);
            this.gbCart.Controls.Add(this.txtProduct_name);
            this.gbCart.Controls.Add(this.label4);
            this.gbCart.Controls.Add(this.btnAdd_toCart);
            this.gbCart.Controls.Add(this.dgvProduct);
            this.gbCart.Controls.Add(this.lstCart);
            this.gbCart.Controls.Add(this.txtProduct_RealPrice);
            this.gbCart.Controls.Add(this.txtProduct_total);
            this.gbCart.Controls.Add(this.txtProduct_cnt);
            this.gbCart.Controls.Add(this.label2);
            this.gbCart.Controls.Add(this.label3);
            this.gbCart.Location = new System.Drawing.Point(23, 386);
            this.gbCart.Name = "gbCart";
            this.gbCart.Size = new System.Drawing.Size(907, 170);
            this.gbCart.TabIndex = 0;
            this.gbCart.TabStop = false;
            this.gbCart.Text = "购物清单";
            // 
            // dgvProduct_attach
            // 
            this.dgvProduct_attach.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvProduct_attach.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvProduct_attach.Location = new System.Drawing.Point(667, 50);
            this.dgvProduct_attach.Name = "dgvProduct_attach";
            this.dgvProduct_attach.RowTemplate.Height = 23;
            this.dgvProduct_attach.Size = new System.Drawing.Size(234, 108);
            this.dgvProduct_attach.TabIndex = 18;
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(780, 24);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(41, 12);
            this.label5.TabIndex = 17;
            this.label5.Text = "库存量";
            // 
            // txtCounts
            // 
            this.txtCounts.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCounts.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtCounts.Enabled = false;
            this.txtCounts.Location = new System.Drawing.Point(822, 19);
            this.txtCounts.Name = "txtCounts";
            this.txtCounts.Size = new System.Drawing.Size(67, 21);
            this.txtCounts.TabIndex = 16;
            // 
            // rdoProductGroup
            // 
            this.rdoProductGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rdoProductGroup.AutoSize = true;
            this.rdoProductGroup.Location = new System.Drawing.Point(332, 108);
            this.rdoProductGroup.Name = "rdoProductGroup";
            this.rdoProductGroup.Size = new System.Drawing.Size(71, 16);
            this.rdoProductGroup.TabIndex = 15;
            this.rdoProductGroup.Text = "套餐信息";
            this.rdoProductGroup.UseVisualStyleBackColor = true;
            // 
            // rdoProduct
            // 
            this.rdoProduct.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rdoProduct.AutoSize = true;
            this.rdoProduct.Checked = true;
            this.rdoProduct.Location = new System.Drawing.Point(332, 76);
            this.rdoProduct.Name = "rdoProduct";
            this.rdoProduct.Size = new System.Drawing.Size(71, 16);
            this.rdoProduct.TabIndex = 14;
            this.rdoProduct.TabStop = true;
            this.rdoProduct.Text = "产品信息";
            this.rdoProduct.UseVisualStyleBackColor = true;
            this.rdoProduct.CheckedChanged += new System.EventHandler(this.rdoProduct_CheckedChanged);
            // 
            // txtProduct_id
            // 
            this.txtProduct_id.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProduct_id.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtProduct_id.Location = new System.Drawing.Point(256, 19);
            this.txtProduct_id.Name = "txtProduct_id";
            this.txtProduct_id.Size = new System.Drawing.Size(53, 21);
            this.txtProduct_id.TabIndex = 12;
            this.txtProduct_id.Visible = false;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(315, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 12);
            this.label1.TabIndex = 3;
            this.label1.Text = "名称";
            // 
            // btnRemove_fromCart
            // 
            this.btnRemove_fromCart.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnRemove_fromCart.Image = ((System.Drawing.Image)(resources.GetObject("btnRemove_fromCart.Image")));
            this.btnRemove_fromCart.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnRemove_fromCart.Location = new System.Drawing.Point(11, 19);
            this.btnRemove_fromCart.Name = "btnRemove_fromCart";
            this.btnRemove_fromCart.Size = new System.Drawing.Size(54, 23);
            this.btnRemove_fromCart.TabIndex = 11;
            this.btnRemove_fromCart.Text = "取消";
            this.btnRemove_fromCart.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnRemove_fromCart.UseVisualStyleBackColor = true;
            this.btnRemove_fromCart.Click += new System.EventHandler(this.btnRemove_fromCart_Click);
            // 
            // txtProduct_name
            // 
            this.txtProduct_name.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProduct_name.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtProduct_name.Location = new System.Drawing.Point(347, 19);
            this.txtProduct_name.Name = "txtProduct_name";
            this.txtProduct_name.Size = new System.Drawing.Size(125, 21);
            this.txtProduct_name.TabIndex = 2;
            this.txtProduct_name.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtProduct_name_KeyPress);
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(550, 24);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(29, 12);
            this.label4.TabIndex = 9;
            this.label4.Text = "单价";
            // 
            // btnAdd_toCart
            // 
            this.btnAdd_toCart.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnAdd_toCart.Image = ((System.Drawing.Image)(resources.GetObject("btnAdd_toCart.Image")));
            this.btnAdd_toCart.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAdd_toCart.Location = new System.Drawing.Point(71, 19);
            this.btnAdd_toCart.Name = "btnAdd_toCart";
            this.btnAdd_toCart.Size = new System.Drawing.Size(54, 23);
            this.btnAdd_toCart.TabIndex = 10;
            this.btnAdd_toCart.Text = "加入";
            this.btnAdd_toCart.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnAdd_toCart.UseVisualStyleBackColor = true;
            this.btnAdd_toCart.Click += new System.EventHandler(this.btnAdd_toCart_Click);
            // 
            // dgvProduct
            // 
            this.dgvProduct.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvProduct.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvProduct.Location = new System.Drawing.Point(409, 50);
            this.dgvProduct.Name = "dgvProduct";
            this.dgvProduct.RowTemplate.Height = 23;
            this.dgvProduct.Size = new System.Drawing.Size(251, 108);
            this.dgvProduct.TabIndex = 1;
            // 
            // lstCart
            // 
            this.lstCart.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lstCart.FormattingEnabled = true;
            this.lstCart.ItemHeight = 12;
            this.lstCart.Location = new System.Drawing.Point(11, 50);
            this.lstCart.Name = "lstCart";
            this.lstCart.Size = new System.Drawing.Size(298, 112);
            this.lstCart.TabIndex = 0;
            // 
            // txtProduct_RealPrice
            // 
            this.txtProduct_RealPrice.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProduct_RealPrice.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtProduct_RealPrice.Location = new System.Drawing.Point(585, 19);
            this.txtProduct_RealPrice.Name = "txtProduct_RealPrice";
            this.txtProduct_RealPrice.Size = new System.Drawing.Size(53, 21);
            this.txtProduct_RealPrice.TabIndex = 8;
            this.txtProduct_RealPrice.TextChanged += new System.EventHandler(this.txtProduct_RealPrice_TextChanged);
            // 
            // txtProduct_total
            // 
            this.txtProduct_total.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProduct_total.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtProduct_total.Enabled = false;
            this.txtProduct_total.Location = new System.Drawing.Point(681, 19);
            this.txtProduct_total.Name = "txtProduct_total";
            this.txtProduct_total.Size = new System.Drawing.Size(93, 21);
            this.txtProduct_total.TabIndex = 6;
            // 
            // txtProduct_cnt
            // 
            this.txtProduct_cnt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProduct_cnt.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtProduct_cnt.Location = new System.Drawing.Point(510, 19);
            this.txtProduct_cnt.Name = "txtProduct_cnt";
            this.txtProduct_cnt.Size = new System.Drawing.Size(32, 21);
            this.txtProduct_cnt.TabIndex = 4;
            this.txtProduct_cnt.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtProduct_cnt_KeyPress);
            this.txtProduct_cnt.TextChanged += new System.EventHandler(this.txtProduct_cnt_TextChanged);
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(479, 24);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 12);
            this.label2.TabIndex = 5;
            this.label2.Text = "数量";
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(646, 24);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(29, 12);
            this.label3.TabIndex = 7;
            this.label3.Text = "总价";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.toolStrip1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.AutoScroll = true;
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(953, 636);
            this.splitContainer1.SplitterDistance = 26;
            this.splitContainer1.TabIndex = 5;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(953, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.AutoScroll = true;
            this.splitContainer2.Panel1.Controls.Add(this.gbCase);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.AutoScroll = true;
            this.splitContainer2.Panel2Collapsed = true;
            this.splitContainer2.Size = new System.Drawing.Size(953, 606);
            this.splitContainer2.SplitterDistance = 518;
            this.splitContainer2.TabIndex = 2;
            // 
            // frmCase_edit_order
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(953, 636);
            this.Controls.Add(this.splitContainer1);
            this.Name = "frmCase_edit_order";
            this.Text = "订单工单";
            this.Load += new System.EventHandler(this.frmCase_edit_order_Load);
            this.gbCase.ResumeLayout(false);
            this.gbCart.ResumeLayout(false);
            this.gbCart.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvProduct_attach)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvProduct)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
