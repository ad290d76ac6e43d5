namespace Fensanix.Sbo.Logex.Gui.CustomizationManager
{
    partial class ShowUserQueryForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TextBox m_txtUserQuery;
        private System.Windows.Forms.Button m_btnClose;
        private System.Windows.Forms.CheckBox m_chbWordWrap;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_txtUserQuery = new System.Windows.Forms.TextBox();
            this.m_btnClose = new System.Windows.Forms.Button();
            this.m_chbWordWrap = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // m_txtUserQuery
            // 
            this.m_txtUserQuery.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_txtUserQuery.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtUserQuery.Location = new System.Drawing.Point(-2, -1);
            this.m_txtUserQuery.Multiline = true;
            this.m_txtUserQuery.Name = "m_txtUserQuery";
            this.m_txtUserQuery.ReadOnly = true;
            this.m_txtUserQuery.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.m_txtUserQuery.Size = new System.Drawing.Size(786, 432);
            this.m_txtUserQuery.TabIndex = 0;
            // 
            // m_btnClose
            // 
            this.m_btnClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.m_btnClose.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnClose.Location = new System.Drawing.Point(360, 433);
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.Size = new System.Drawing.Size(80, 25);
            this.m_btnClose.TabIndex = 1;
            this.m_btnClose.Text = "Close";
            this.m_btnClose.UseVisualStyleBackColor = true;
            this.m_btnClose.Click += new System.EventHandler(this.m_btnClose_Click);
            // 
            // m_chbWordWrap
            // 
            this.m_chbWordWrap.AutoSize = true;
            this.m_chbWordWrap.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_chbWordWrap.Location = new System.Drawing.Point(12, 435);
            this.m_chbWordWrap.Name = "m_chbWordWrap";
            this.m_chbWordWrap.Size = new System.Drawing.Size(96, 22);
            this.m_chbWordWrap.TabIndex = 2;
            this.m_chbWordWrap.Text = "Word Wrap";
            this.m_chbWordWrap.UseVisualStyleBackColor = true;
            this.m_chbWordWrap.CheckedChanged += new System.EventHandler(this.m_chbWrapLines_CheckedChanged);
            // 
            // ShowUserQueryForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 461);
            this.Controls.Add(this.m_chbWordWrap);
            this.Controls.Add(this.m_btnClose);
            this.Controls.Add(this.m_txtUserQuery);
            this.MinimizeBox = false;
            this.Name = "ShowUserQueryForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "User Query";
            this.Shown += new System.EventHandler(this.ShowUserQueryForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
