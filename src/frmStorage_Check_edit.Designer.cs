namespace CalriRix
{
    partial class frmStorage_Check_edit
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
            this.gbCheck = new System.Windows.Forms.GroupBox();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(955, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // gbCheck
            // 
            this.gbCheck.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbCheck.Location = new System.Drawing.Point(0, 25);
            this.gbCheck.Name = "gbCheck";
            this.gbCheck.Size = new System.Drawing.Size(955, 579);
            this.gbCheck.TabIndex = 1;
            this.gbCheck.TabStop = false;
            this.gbCheck.Text = "库存盘点";
            // 
            // frmStorage_Check_edit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(955, 604);
            this.Controls.Add(this.gbCheck);
            this.Controls.Add(this.toolStrip1);
            this.Font = new System.Drawing.Font("宋体", 9F);
            this.Name = "frmStorage_Check_edit";
            this.Text = "库存盘点记录";
            this.Load += new System.EventHandler(this.frmStorage_Check_edit_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.GroupBox gbCheck;
    }
}
