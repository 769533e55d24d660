namespace CalriRix
{
    partial class frmCustomer_telno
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

        private void InitializeComponent()
        {
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.gbTelno = new System.Windows.Forms.GroupBox();
            this.dgvTelno = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTelno)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(600, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // gbTelno
            // 
            this.gbTelno.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbTelno.Location = new System.Drawing.Point(0, 25);
            this.gbTelno.Name = "gbTelno";
            this.gbTelno.Size = new System.Drawing.Size(600, 100);
            this.gbTelno.TabIndex = 1;
            this.gbTelno.TabStop = false;
            this.gbTelno.Text = "关联电话";
            // 
            // dgvTelno
            // 
            this.dgvTelno.AllowUserToAddRows = false;
            this.dgvTelno.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvTelno.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvTelno.Location = new System.Drawing.Point(0, 125);
            this.dgvTelno.Name = "dgvTelno";
            this.dgvTelno.ReadOnly = true;
            this.dgvTelno.RowTemplate.Height = 23;
            this.dgvTelno.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvTelno.Size = new System.Drawing.Size(600, 255);
            this.dgvTelno.TabIndex = 2;
            // 
            // frmCustomer_telno
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(600, 380);
            this.Controls.Add(this.dgvTelno);
            this.Controls.Add(this.gbTelno);
            this.Controls.Add(this.toolStrip1);
            this.Font = new System.Drawing.Font("宋体", 9F);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCustomer_telno";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "关联电话";
            this.Load += new System.EventHandler(this.frmCustomer_telno_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvTelno)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.GroupBox gbTelno;
        private System.Windows.Forms.DataGridView dgvTelno;
    }
}
