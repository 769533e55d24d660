namespace CalriRix
{
    partial class frmStorage_Outcome_edit
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.gbStorage_outcome = new System.Windows.Forms.GroupBox();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.SuspendLayout();
            // 
            // gbStorage_outcome
            // 
            this.gbStorage_outcome.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbStorage_outcome.Location = new System.Drawing.Point(0, 25);
            this.gbStorage_outcome.Name = "gbStorage_outcome";
            this.gbStorage_outcome.Size = new System.Drawing.Size(955, 579);
            this.gbStorage_outcome.TabIndex = 4;
            this.gbStorage_outcome.TabStop = false;
            this.gbStorage_outcome.Text = "groupBox1";
            // 
            // toolStrip1
            // 
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(955, 25);
            this.toolStrip1.TabIndex = 3;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // frmStorage_Outcome_edit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(955, 604);
            this.Controls.Add(this.gbStorage_outcome);
            this.Controls.Add(this.toolStrip1);
            this.Name = "frmStorage_Outcome_edit";
            this.Text = "frmStorage_Outcome_edit";
            this.Load += new System.EventHandler(this.frmStorage_Outcome_edit_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox gbStorage_outcome;
        private System.Windows.Forms.ToolStrip toolStrip1;
    }
}
