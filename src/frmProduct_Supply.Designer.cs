namespace CalriRix
{
    partial class frmProduct_Supply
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
            this.tabBody = new ctsTools.Controls.TabControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabBody
            // 
            this.tabBody.Location = new System.Drawing.Point(85, 50);
            this.tabBody.Name = "tabBody";
            this.tabBody.OfficeDockSides = false;
            this.tabBody.ShowDropSelect = false;
            this.tabBody.Size = new System.Drawing.Size(784, 504);
            this.tabBody.TabIndex = 2;
            this.tabBody.TextTips = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tabBody);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(873, 558);
            this.panel1.TabIndex = 1;
            // 
            // frmProduct_Supply
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(873, 558);
            this.Controls.Add(this.panel1);
            this.Name = "frmProduct_Supply";
            this.Text = "frmProduct_Supply";
            this.Load += new System.EventHandler(this.frmProduct_Supply_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private ctsTools.Controls.TabControl tabBody;
        private System.Windows.Forms.Panel panel1;
    }
}
