using System;
using System.Windows.Forms;

namespace CalriRix
{
    public partial class frmTranExcelToSql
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

        private GroupBox gbFirst;
        private Button btnSelect;
        private Label label3;
        private Label lblInfo;
        private TextBox txtFile;
        private Label lblFile;
        private Label lblFrameInfo;
        private Label lblFrame;
        private Label lblCaption;
        private Button btnNext;
        private Button btnCancel;

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTranExcelToSql));
            this.gbFirst = new System.Windows.Forms.GroupBox();
            this.btnSelect = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.lblInfo = new System.Windows.Forms.Label();
            this.txtFile = new System.Windows.Forms.TextBox();
            this.lblFile = new System.Windows.Forms.Label();
            this.lblFrameInfo = new System.Windows.Forms.Label();
            this.lblFrame = new System.Windows.Forms.Label();
            this.lblCaption = new System.Windows.Forms.Label();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gbFirst.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbFirst
            // 
            this.gbFirst.Controls.Add(this.btnSelect);
            this.gbFirst.Controls.Add(this.label3);
            this.gbFirst.Controls.Add(this.lblInfo);
            this.gbFirst.Controls.Add(this.txtFile);
            this.gbFirst.Controls.Add(this.lblFile);
            this.gbFirst.Location = new System.Drawing.Point(12, 66);
            this.gbFirst.Name = "gbFirst";
            this.gbFirst.Size = new System.Drawing.Size(534, 127);
            this.gbFirst.TabIndex = 2;
            this.gbFirst.TabStop = false;
            this.gbFirst.Text = "数据源";
            // 
            // btnSelect
            // 
            this.btnSelect.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnSelect.Location = new System.Drawing.Point(484, 69);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(21, 21);
            this.btnSelect.TabIndex = 4;
            this.btnSelect.Text = "...";
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // label3
            // 
            this.label3.Image = ((System.Drawing.Image)(resources.GetObject("label3.Image")));
            this.label3.Location = new System.Drawing.Point(6, 20);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 48);
            this.label3.TabIndex = 3;
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(66, 35);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(416, 14);
            this.lblInfo.TabIndex = 2;
            this.lblInfo.Text = "若要连接到Microsoft Excel,必须指定已存在的Excel 文件名、工作表名.";
            // 
            // txtFile
            // 
            this.txtFile.BackColor = System.Drawing.SystemColors.Control;
            this.txtFile.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.txtFile.Location = new System.Drawing.Point(122, 69);
            this.txtFile.Name = "txtFile";
            this.txtFile.Size = new System.Drawing.Size(358, 21);
            this.txtFile.TabIndex = 1;
            // 
            // lblFile
            // 
            this.lblFile.AutoSize = true;
            this.lblFile.Location = new System.Drawing.Point(58, 72);
            this.lblFile.Name = "lblFile";
            this.lblFile.Size = new System.Drawing.Size(59, 12);
            this.lblFile.TabIndex = 0;
            this.lblFile.Text = "Excel文件";
            // 
            // lblFrameInfo
            // 
            this.lblFrameInfo.BackColor = System.Drawing.SystemColors.Window;
            this.lblFrameInfo.Location = new System.Drawing.Point(35, 31);
            this.lblFrameInfo.Name = "lblFrameInfo";
            this.lblFrameInfo.Size = new System.Drawing.Size(336, 20);
            this.lblFrameInfo.TabIndex = 6;
            this.lblFrameInfo.Text = "请选择Microsoft Excel 数据表";
            this.lblFrameInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFrame
            // 
            this.lblFrame.BackColor = System.Drawing.SystemColors.Window;
            this.lblFrame.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblFrame.Location = new System.Drawing.Point(-1, 9);
            this.lblFrame.Name = "lblFrame";
            this.lblFrame.Size = new System.Drawing.Size(186, 24);
            this.lblFrame.TabIndex = 5;
            this.lblFrame.Text = "请选择数据源";
            this.lblFrame.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCaption
            // 
            this.lblCaption.BackColor = System.Drawing.SystemColors.Window;
            this.lblCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblCaption.Image = ((System.Drawing.Image)(resources.GetObject("lblCaption.Image")));
            this.lblCaption.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblCaption.Location = new System.Drawing.Point(0, 0);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(564, 60);
            this.lblCaption.TabIndex = 4;
            // 
            // btnNext
            // 
            this.btnNext.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnNext.Location = new System.Drawing.Point(295, 219);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(90, 26);
            this.btnNext.TabIndex = 9;
            this.btnNext.Text = "开始导入";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnCancel.Location = new System.Drawing.Point(427, 219);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 26);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "取消 (&C)";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frmTranExcelToSql
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(564, 272);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblFrameInfo);
            this.Controls.Add(this.lblFrame);
            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this.gbFirst);
            this.Name = "frmTranExcelToSql";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "数据转换工具—From Excel To SQL Server";
            this.Load += new System.EventHandler(this.frmTranExcelToSql_Load);
            this.gbFirst.ResumeLayout(false);
            this.gbFirst.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
