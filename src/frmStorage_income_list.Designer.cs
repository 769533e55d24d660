using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ctsTools;

namespace CalriRix
{
    public partial class frmStorage_income_list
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


        private SplitContainer splitContainer1;
        private ToolStrip toolStrip1;
        private DataGridView dgvStorage;
        private Panel pList;

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmStorage_income_list));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.dgvStorage = new System.Windows.Forms.DataGridView();
            this.pList = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.dgvStorage)).BeginInit();
            this.pList.SuspendLayout();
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
            // dgvStorage
            // 
            this.dgvStorage.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvStorage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvStorage.Location = new System.Drawing.Point(0, 25);
            this.dgvStorage.Name = "dgvStorage";
            this.dgvStorage.RowTemplate.Height = 23;
            this.dgvStorage.Size = new System.Drawing.Size(955, 579);
            this.dgvStorage.TabIndex = 1;
            // 
            // pList
            // 
            this.pList.Controls.Add(this.dgvStorage);
            this.pList.Controls.Add(this.toolStrip1);
            this.pList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pList.Location = new System.Drawing.Point(0, 0);
            this.pList.Name = "pList";
            this.pList.Size = new System.Drawing.Size(955, 604);
            this.pList.TabIndex = 2;
            // 
            // frmStorage_income_list
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(955, 604);
            this.Controls.Add(this.pList);
            this.Font = new System.Drawing.Font("宋体", 9F);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmStorage_income_list";
            this.Text = "入库流水列表";
            this.Load += new System.EventHandler(this.frmStorage_income_list_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvStorage)).EndInit();
            this.pList.ResumeLayout(false);
            this.pList.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
