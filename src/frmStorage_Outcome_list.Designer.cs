namespace CalriRix
{
    partial class frmStorage_Outcome_list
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
            this.dgvStorage_outcome = new System.Windows.Forms.DataGridView();
            this.pList = new System.Windows.Forms.Panel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            ((System.ComponentModel.ISupportInitialize)(this.dgvStorage_outcome)).BeginInit();
            this.pList.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvStorage_outcome
            // 
            this.dgvStorage_outcome.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvStorage_outcome.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvStorage_outcome.Location = new System.Drawing.Point(0, 25);
            this.dgvStorage_outcome.Name = "dgvStorage_outcome";
            this.dgvStorage_outcome.RowTemplate.Height = 23;
            this.dgvStorage_outcome.Size = new System.Drawing.Size(955, 579);
            this.dgvStorage_outcome.TabIndex = 1;
            // 
            // pList
            // 
            this.pList.Controls.Add(this.dgvStorage_outcome);
            this.pList.Controls.Add(this.toolStrip1);
            this.pList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pList.Location = new System.Drawing.Point(0, 0);
            this.pList.Name = "pList";
            this.pList.Size = new System.Drawing.Size(955, 604);
            this.pList.TabIndex = 3;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(955, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // frmStorage_Outcome_list
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(955, 604);
            this.Controls.Add(this.pList);
            this.Name = "frmStorage_Outcome_list";
            this.Text = "frmStorage_Outcome_list";
            this.Load += new System.EventHandler(this.frmStorage_Outcome_list_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvStorage_outcome)).EndInit();
            this.pList.ResumeLayout(false);
            this.pList.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.DataGridView dgvStorage_outcome;
        private System.Windows.Forms.Panel pList;
        private System.Windows.Forms.ToolStrip toolStrip1;
    }
}
