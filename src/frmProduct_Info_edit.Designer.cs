namespace CalriRix
{
    partial class frmProduct_Info_edit
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmProduct_Info_edit));
            this.panel1 = new System.Windows.Forms.Panel();
            this.gbProduct_edit = new System.Windows.Forms.GroupBox();
            this.gbCart = new System.Windows.Forms.GroupBox();
            this.dgvProduct_attach = new System.Windows.Forms.DataGridView();
            this.txtProduct_id = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnRemove_fromCart = new System.Windows.Forms.Button();
            this.txtProduct_name = new System.Windows.Forms.TextBox();
            this.btnAdd_toCart = new System.Windows.Forms.Button();
            this.dgvProduct = new System.Windows.Forms.DataGridView();
            this.lstCart = new System.Windows.Forms.ListBox();
            this.txtProduct_cnt = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.panel1.SuspendLayout();
            this.gbProduct_edit.SuspendLayout();
            this.gbCart.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvProduct_attach)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvProduct)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.gbProduct_edit);
            this.panel1.Controls.Add(this.toolStrip1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(955, 604);
            this.panel1.TabIndex = 0;
            // 
            // gbProduct_edit
            // 
            this.gbProduct_edit.Controls.Add(this.gbCart);
            this.gbProduct_edit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbProduct_edit.Location = new System.Drawing.Point(0, 25);
            this.gbProduct_edit.Name = "gbProduct_edit";
            this.gbProduct_edit.Size = new System.Drawing.Size(955, 579);
            this.gbProduct_edit.TabIndex = 1;
            this.gbProduct_edit.TabStop = false;
            this.gbProduct_edit.Text = "groupBox1";
            // 
            // gbCart
            // 
            this.gbCart.Controls.Add(this.dgvProduct_attach);
            this.gbCart.Controls.Add(this.txtProduct_id);
            this.gbCart.Controls.Add(this.label1);
            this.gbCart.Controls.Add(this.btnRemove_fromCart);
            this.gbCart.Controls.Add(this.txtProduct_name);
            this.gbCart.Controls.Add(this.btnAdd_toCart);
            this.gbCart.Controls.Add(this.dgvProduct);
            this.gbCart.Controls.Add(this.lstCart);
            this.gbCart.Controls.Add(this.txtProduct_cnt);
            this.gbCart.Controls.Add(this.label2);
            this.gbCart.Location = new System.Drawing.Point(6, 403);
            this.gbCart.Name = "gbCart";
            this.gbCart.Size = new System.Drawing.Size(907, 170);
            this.gbCart.TabIndex = 1;
            this.gbCart.TabStop = false;
            this.gbCart.Text = "套餐清单";
            this.gbCart.Visible = false;
            // 
            // dgvProduct_attach
            // 
            this.dgvProduct_attach.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvProduct_attach.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvProduct_attach.Location = new System.Drawing.Point(655, 48);
            this.dgvProduct_attach.Name = "dgvProduct_attach";
            this.dgvProduct_attach.RowTemplate.Height = 23;
            this.dgvProduct_attach.Size = new System.Drawing.Size(234, 108);
            this.dgvProduct_attach.TabIndex = 13;
            // 
            // txtProduct_id
            // 
            this.txtProduct_id.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProduct_id.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtProduct_id.Location = new System.Drawing.Point(538, 19);
            this.txtProduct_id.Name = "txtProduct_id";
            this.txtProduct_id.Size = new System.Drawing.Size(53, 21);
            this.txtProduct_id.TabIndex = 12;
            this.txtProduct_id.Visible = false;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(597, 24);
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
            this.txtProduct_name.Location = new System.Drawing.Point(632, 20);
            this.txtProduct_name.Name = "txtProduct_name";
            this.txtProduct_name.Size = new System.Drawing.Size(187, 21);
            this.txtProduct_name.TabIndex = 2;
            this.txtProduct_name.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtProduct_name_KeyPress);
            // 
            // btnAdd_toCart
            // 
            this.btnAdd_toCart.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnAdd_toCart.Image = ((System.Drawing.Image)(resources.GetObject("btnAdd_toCart.Image")));
            this.btnAdd_toCart.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAdd_toCart.Location = new System.Drawing.Point(135, 20);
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
            this.dgvProduct.Location = new System.Drawing.Point(409, 48);
            this.dgvProduct.Name = "dgvProduct";
            this.dgvProduct.RowTemplate.Height = 23;
            this.dgvProduct.Size = new System.Drawing.Size(234, 108);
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
            // txtProduct_cnt
            // 
            this.txtProduct_cnt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProduct_cnt.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtProduct_cnt.Location = new System.Drawing.Point(857, 20);
            this.txtProduct_cnt.Name = "txtProduct_cnt";
            this.txtProduct_cnt.Size = new System.Drawing.Size(32, 21);
            this.txtProduct_cnt.TabIndex = 4;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(826, 25);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 12);
            this.label2.TabIndex = 5;
            this.label2.Text = "数量";
            // 
            // toolStrip1
            // 
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(955, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // frmProduct_Info_edit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(955, 604);
            this.Controls.Add(this.panel1);
            this.Name = "frmProduct_Info_edit";
            this.Text = "frmProduct_Info_edit";
            this.Load += new System.EventHandler(this.frmProduct_Info_edit_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.gbProduct_edit.ResumeLayout(false);
            this.gbCart.ResumeLayout(false);
            this.gbCart.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvProduct_attach)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvProduct)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.GroupBox gbProduct_edit;
        private System.Windows.Forms.GroupBox gbCart;
        private System.Windows.Forms.DataGridView dgvProduct_attach;
        private System.Windows.Forms.TextBox txtProduct_id;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnRemove_fromCart;
        private System.Windows.Forms.TextBox txtProduct_name;
        private System.Windows.Forms.Button btnAdd_toCart;
        private System.Windows.Forms.DataGridView dgvProduct;
        private System.Windows.Forms.ListBox lstCart;
        private System.Windows.Forms.TextBox txtProduct_cnt;
        private System.Windows.Forms.Label label2;
    }
}
