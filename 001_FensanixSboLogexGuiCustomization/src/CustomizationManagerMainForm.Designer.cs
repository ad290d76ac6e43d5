using System;
using System.Windows.Forms;

namespace Fensanix.Sbo.Logex.Gui.CustomizationManager
{
    partial class CustomizationManagerMainForm
    {
        private System.ComponentModel.IContainer components = null;
        private SplitContainer m_splitContainer;
        private TreeView m_tvWorkflows;
        private Panel m_pnlFilterAndButtons;
        private Label m_lblUser;
        private Label m_lblUserGroup;
        private Label m_lblControl;
        private Label m_lblScreen;
        private GroupBox m_grpFilter;
        private ComboBox m_cmbUser;
        private ComboBox m_cmbUserGroup;
        private ComboBox m_cmbScreen;
        private ComboBox m_cmbControl;
        private GroupBox m_grpCustomizations;
        private CheckBox m_chbUserQueries;
        private CheckBox m_chbControls;
        private CheckBox m_chbScreens;
        private ContextMenuStrip m_cMenuForGrid;
        private ToolStripMenuItem m_miSelectAllLines;
        private ToolStripMenuItem m_miUnselectAllLines;
        private ToolStripSeparator m_miSeparator1;
        private ToolStripMenuItem m_miActivateSelectedLines;
        private ToolStripMenuItem m_miInactivateSelectedLines;
        private ToolStripMenuItem m_miDeleteSelectedLines;
        private Button m_btnReset;
        private DataGridView m_dgvCustData;
        private Label m_lblShowLines;
        private ComboBox m_cmbShowLines;
        private ImageList m_treeViewImageList;
        private ToolStripSeparator m_miSeparator2;
        private ToolStripMenuItem m_miShowQuery;
        private CheckBox m_chbFullWorkflowId;
        private ContextMenuStrip m_cMenuForTree;
        private ToolStripMenuItem m_miRefresh;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomizationManagerMainForm));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.m_splitContainer = new System.Windows.Forms.SplitContainer();
            this.m_tvWorkflows = new System.Windows.Forms.TreeView();
            this.m_treeViewImageList = new System.Windows.Forms.ImageList(this.components);
            this.m_dgvCustData = new System.Windows.Forms.DataGridView();
            this.m_grpFilter = new System.Windows.Forms.GroupBox();
            this.m_lblShowLines = new System.Windows.Forms.Label();
            this.m_cmbShowLines = new System.Windows.Forms.ComboBox();
            this.m_cmbUser = new System.Windows.Forms.ComboBox();
            this.m_lblScreen = new System.Windows.Forms.Label();
            this.m_cmbUserGroup = new System.Windows.Forms.ComboBox();
            this.m_lblControl = new System.Windows.Forms.Label();
            this.m_lblUser = new System.Windows.Forms.Label();
            this.m_cmbScreen = new System.Windows.Forms.ComboBox();
            this.m_lblUserGroup = new System.Windows.Forms.Label();
            this.m_cmbControl = new System.Windows.Forms.ComboBox();
            this.m_pnlFilterAndButtons = new System.Windows.Forms.Panel();
            this.m_chbFullWorkflowId = new System.Windows.Forms.CheckBox();
            this.m_grpCustomizations = new System.Windows.Forms.GroupBox();
            this.m_chbUserQueries = new System.Windows.Forms.CheckBox();
            this.m_chbControls = new System.Windows.Forms.CheckBox();
            this.m_chbScreens = new System.Windows.Forms.CheckBox();
            this.m_btnReset = new System.Windows.Forms.Button();
            this.m_cMenuForGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_miSelectAllLines = new System.Windows.Forms.ToolStripMenuItem();
            this.m_miUnselectAllLines = new System.Windows.Forms.ToolStripMenuItem();
            this.m_miSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_miActivateSelectedLines = new System.Windows.Forms.ToolStripMenuItem();
            this.m_miInactivateSelectedLines = new System.Windows.Forms.ToolStripMenuItem();
            this.m_miDeleteSelectedLines = new System.Windows.Forms.ToolStripMenuItem();
            this.m_miSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.m_miShowQuery = new System.Windows.Forms.ToolStripMenuItem();
            this.m_cMenuForTree = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_miRefresh = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.m_splitContainer)).BeginInit();
            this.m_splitContainer.Panel1.SuspendLayout();
            this.m_splitContainer.Panel2.SuspendLayout();
            this.m_splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvCustData)).BeginInit();
            this.m_grpFilter.SuspendLayout();
            this.m_pnlFilterAndButtons.SuspendLayout();
            this.m_grpCustomizations.SuspendLayout();
            this.m_cMenuForGrid.SuspendLayout();
            this.m_cMenuForTree.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_splitContainer
            // 
            this.m_splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_splitContainer.Location = new System.Drawing.Point(0, 0);
            this.m_splitContainer.Name = "m_splitContainer";
            // 
            // m_splitContainer.Panel1
            // 
            this.m_splitContainer.Panel1.Controls.Add(this.m_tvWorkflows);
            // 
            // m_splitContainer.Panel2
            // 
            this.m_splitContainer.Panel2.Controls.Add(this.m_dgvCustData);
            this.m_splitContainer.Panel2.Controls.Add(this.m_grpFilter);
            this.m_splitContainer.Panel2.Controls.Add(this.m_pnlFilterAndButtons);
            this.m_splitContainer.Size = new System.Drawing.Size(1334, 501);
            this.m_splitContainer.SplitterDistance = 363;
            this.m_splitContainer.TabIndex = 15;
            // 
            // m_tvWorkflows
            // 
            this.m_tvWorkflows.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_tvWorkflows.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_tvWorkflows.ImageIndex = 0;
            this.m_tvWorkflows.ImageList = this.m_treeViewImageList;
            this.m_tvWorkflows.Location = new System.Drawing.Point(0, 0);
            this.m_tvWorkflows.Name = "m_tvWorkflows";
            this.m_tvWorkflows.SelectedImageIndex = 0;
            this.m_tvWorkflows.Size = new System.Drawing.Size(363, 501);
            this.m_tvWorkflows.TabIndex = 0;
            this.m_tvWorkflows.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.m_tvWorkflows_AfterSelect);
            this.m_tvWorkflows.MouseClick += new System.Windows.Forms.MouseEventHandler(this.m_tvWorkflows_MouseClick);
            // 
            // m_treeViewImageList
            // 
            this.m_treeViewImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_treeViewImageList.ImageStream")));
            this.m_treeViewImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.m_treeViewImageList.Images.SetKeyName(0, "Pointer.png");
            this.m_treeViewImageList.Images.SetKeyName(1, "Workflow.png");
            this.m_treeViewImageList.Images.SetKeyName(2, "Screen.png");
            this.m_treeViewImageList.Images.SetKeyName(3, "Button.png");
            this.m_treeViewImageList.Images.SetKeyName(4, "Text.png");
            this.m_treeViewImageList.Images.SetKeyName(5, "All.png");
            // 
            // m_dgvCustData
            // 
            this.m_dgvCustData.AllowUserToAddRows = false;
            this.m_dgvCustData.AllowUserToDeleteRows = false;
            this.m_dgvCustData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.m_dgvCustData.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.m_dgvCustData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_dgvCustData.Location = new System.Drawing.Point(3, 98);
            this.m_dgvCustData.Name = "m_dgvCustData";
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Calibri", 11.25F);
            this.m_dgvCustData.RowsDefaultCellStyle = dataGridViewCellStyle2;
            this.m_dgvCustData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.m_dgvCustData.Size = new System.Drawing.Size(963, 402);
            this.m_dgvCustData.TabIndex = 9;
            this.m_dgvCustData.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.m_dgvCustData_CellBeginEdit);
            this.m_dgvCustData.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_dgvCustData_CellContentClick);
            this.m_dgvCustData.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.m_dgvCustData_CellMouseClick);
            // 
            // m_grpFilter
            // 
            this.m_grpFilter.Controls.Add(this.m_lblShowLines);
            this.m_grpFilter.Controls.Add(this.m_cmbShowLines);
            this.m_grpFilter.Controls.Add(this.m_cmbUser);
            this.m_grpFilter.Controls.Add(this.m_lblScreen);
            this.m_grpFilter.Controls.Add(this.m_cmbUserGroup);
            this.m_grpFilter.Controls.Add(this.m_lblControl);
            this.m_grpFilter.Controls.Add(this.m_lblUser);
            this.m_grpFilter.Controls.Add(this.m_cmbScreen);
            this.m_grpFilter.Controls.Add(this.m_lblUserGroup);
            this.m_grpFilter.Controls.Add(this.m_cmbControl);
            this.m_grpFilter.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_grpFilter.Location = new System.Drawing.Point(3, 5);
            this.m_grpFilter.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.m_grpFilter.Name = "m_grpFilter";
            this.m_grpFilter.Size = new System.Drawing.Size(652, 83);
            this.m_grpFilter.TabIndex = 8;
            this.m_grpFilter.TabStop = false;
            this.m_grpFilter.Text = "Filter";
            // 
            // m_lblShowLines
            // 
            this.m_lblShowLines.AutoSize = true;
            this.m_lblShowLines.Location = new System.Drawing.Point(470, 53);
            this.m_lblShowLines.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.m_lblShowLines.Name = "m_lblShowLines";
            this.m_lblShowLines.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.m_lblShowLines.Size = new System.Drawing.Size(42, 19);
            this.m_lblShowLines.TabIndex = 10;
            this.m_lblShowLines.Text = "Show";
            this.m_lblShowLines.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_cmbShowLines
            // 
            this.m_cmbShowLines.BackColor = System.Drawing.Color.White;
            this.m_cmbShowLines.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbShowLines.FormattingEnabled = true;
            this.m_cmbShowLines.Items.AddRange(new object[] {
            "Everything",
            "All Active",
            "All Inactive",
            "Active + Visible",
            "Active + Invisible"});
            this.m_cmbShowLines.Location = new System.Drawing.Point(514, 50);
            this.m_cmbShowLines.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.m_cmbShowLines.Name = "m_cmbShowLines";
            this.m_cmbShowLines.Size = new System.Drawing.Size(128, 26);
            this.m_cmbShowLines.TabIndex = 9;
            this.m_cmbShowLines.SelectedIndexChanged += new System.EventHandler(this.m_cmbShowLines_SelectedIndexChanged);
            // 
            // m_cmbUser
            // 
            this.m_cmbUser.BackColor = System.Drawing.Color.White;
            this.m_cmbUser.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbUser.FormattingEnabled = true;
            this.m_cmbUser.Location = new System.Drawing.Point(514, 14);
            this.m_cmbUser.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.m_cmbUser.Name = "m_cmbUser";
            this.m_cmbUser.Size = new System.Drawing.Size(128, 26);
            this.m_cmbUser.TabIndex = 7;
            this.m_cmbUser.SelectedIndexChanged += new System.EventHandler(this.m_cmbUser_SelectedIndexChanged);
            // 
            // m_lblScreen
            // 
            this.m_lblScreen.AutoSize = true;
            this.m_lblScreen.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblScreen.Location = new System.Drawing.Point(9, 17);
            this.m_lblScreen.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.m_lblScreen.Name = "m_lblScreen";
            this.m_lblScreen.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.m_lblScreen.Size = new System.Drawing.Size(50, 19);
            this.m_lblScreen.TabIndex = 0;
            this.m_lblScreen.Text = "Screen";
            this.m_lblScreen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_cmbUserGroup
            // 
            this.m_cmbUserGroup.BackColor = System.Drawing.Color.White;
            this.m_cmbUserGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbUserGroup.FormattingEnabled = true;
            this.m_cmbUserGroup.Location = new System.Drawing.Point(329, 15);
            this.m_cmbUserGroup.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.m_cmbUserGroup.Name = "m_cmbUserGroup";
            this.m_cmbUserGroup.Size = new System.Drawing.Size(128, 26);
            this.m_cmbUserGroup.TabIndex = 6;
            this.m_cmbUserGroup.SelectedIndexChanged += new System.EventHandler(this.m_cmbUserGroup_SelectedIndexChanged);
            // 
            // m_lblControl
            // 
            this.m_lblControl.AutoSize = true;
            this.m_lblControl.Location = new System.Drawing.Point(9, 52);
            this.m_lblControl.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.m_lblControl.Name = "m_lblControl";
            this.m_lblControl.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.m_lblControl.Size = new System.Drawing.Size(54, 19);
            this.m_lblControl.TabIndex = 1;
            this.m_lblControl.Text = "Control";
            this.m_lblControl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_lblUser
            // 
            this.m_lblUser.AutoSize = true;
            this.m_lblUser.Location = new System.Drawing.Point(470, 18);
            this.m_lblUser.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.m_lblUser.Name = "m_lblUser";
            this.m_lblUser.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.m_lblUser.Size = new System.Drawing.Size(36, 19);
            this.m_lblUser.TabIndex = 3;
            this.m_lblUser.Text = "User";
            this.m_lblUser.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_cmbScreen
            // 
            this.m_cmbScreen.BackColor = System.Drawing.Color.White;
            this.m_cmbScreen.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbScreen.FormattingEnabled = true;
            this.m_cmbScreen.Location = new System.Drawing.Point(65, 15);
            this.m_cmbScreen.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.m_cmbScreen.Name = "m_cmbScreen";
            this.m_cmbScreen.Size = new System.Drawing.Size(175, 26);
            this.m_cmbScreen.TabIndex = 4;
            this.m_cmbScreen.SelectedIndexChanged += new System.EventHandler(this.m_cmbScreen_SelectedIndexChanged);
            // 
            // m_lblUserGroup
            // 
            this.m_lblUserGroup.AutoSize = true;
            this.m_lblUserGroup.Location = new System.Drawing.Point(247, 17);
            this.m_lblUserGroup.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.m_lblUserGroup.Name = "m_lblUserGroup";
            this.m_lblUserGroup.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.m_lblUserGroup.Size = new System.Drawing.Size(77, 19);
            this.m_lblUserGroup.TabIndex = 2;
            this.m_lblUserGroup.Text = "User Group";
            this.m_lblUserGroup.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_cmbControl
            // 
            this.m_cmbControl.BackColor = System.Drawing.Color.White;
            this.m_cmbControl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbControl.FormattingEnabled = true;
            this.m_cmbControl.Location = new System.Drawing.Point(65, 50);
            this.m_cmbControl.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.m_cmbControl.Name = "m_cmbControl";
            this.m_cmbControl.Size = new System.Drawing.Size(392, 26);
            this.m_cmbControl.TabIndex = 5;
            this.m_cmbControl.SelectedIndexChanged += new System.EventHandler(this.m_cmbControl_SelectedIndexChanged);
            // 
            // m_pnlFilterAndButtons
            // 
            this.m_pnlFilterAndButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pnlFilterAndButtons.Controls.Add(this.m_chbFullWorkflowId);
            this.m_pnlFilterAndButtons.Controls.Add(this.m_grpCustomizations);
            this.m_pnlFilterAndButtons.Controls.Add(this.m_btnReset);
            this.m_pnlFilterAndButtons.Location = new System.Drawing.Point(2, 2);
            this.m_pnlFilterAndButtons.Name = "m_pnlFilterAndButtons";
            this.m_pnlFilterAndButtons.Size = new System.Drawing.Size(964, 95);
            this.m_pnlFilterAndButtons.TabIndex = 0;
            // 
            // m_chbFullWorkflowId
            // 
            this.m_chbFullWorkflowId.AutoSize = true;
            this.m_chbFullWorkflowId.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_chbFullWorkflowId.Location = new System.Drawing.Point(832, 15);
            this.m_chbFullWorkflowId.Name = "m_chbFullWorkflowId";
            this.m_chbFullWorkflowId.Size = new System.Drawing.Size(127, 22);
            this.m_chbFullWorkflowId.TabIndex = 9;
            this.m_chbFullWorkflowId.Text = "Full Workflow Id";
            this.m_chbFullWorkflowId.UseVisualStyleBackColor = true;
            this.m_chbFullWorkflowId.CheckedChanged += new System.EventHandler(this.m_chbFullWorkflowId_CheckedChanged);
            // 
            // m_grpCustomizations
            // 
            this.m_grpCustomizations.Controls.Add(this.m_chbUserQueries);
            this.m_grpCustomizations.Controls.Add(this.m_chbControls);
            this.m_grpCustomizations.Controls.Add(this.m_chbScreens);
            this.m_grpCustomizations.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_grpCustomizations.Location = new System.Drawing.Point(661, 3);
            this.m_grpCustomizations.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.m_grpCustomizations.Name = "m_grpCustomizations";
            this.m_grpCustomizations.Size = new System.Drawing.Size(156, 83);
            this.m_grpCustomizations.TabIndex = 0;
            this.m_grpCustomizations.TabStop = false;
            this.m_grpCustomizations.Text = "Customizations";
            // 
            // m_chbUserQueries
            // 
            this.m_chbUserQueries.AutoSize = true;
            this.m_chbUserQueries.Location = new System.Drawing.Point(23, 57);
            this.m_chbUserQueries.Name = "m_chbUserQueries";
            this.m_chbUserQueries.Size = new System.Drawing.Size(107, 22);
            this.m_chbUserQueries.TabIndex = 2;
            this.m_chbUserQueries.Text = "User Queries";
            this.m_chbUserQueries.UseVisualStyleBackColor = true;
            this.m_chbUserQueries.CheckedChanged += new System.EventHandler(this.m_chbUserQueries_CheckedChanged);
            // 
            // m_chbControls
            // 
            this.m_chbControls.AutoSize = true;
            this.m_chbControls.Location = new System.Drawing.Point(23, 38);
            this.m_chbControls.Name = "m_chbControls";
            this.m_chbControls.Size = new System.Drawing.Size(79, 22);
            this.m_chbControls.TabIndex = 1;
            this.m_chbControls.Text = "Controls";
            this.m_chbControls.UseVisualStyleBackColor = true;
            this.m_chbControls.CheckedChanged += new System.EventHandler(this.m_chbControls_CheckedChanged);
            // 
            // m_chbScreens
            // 
            this.m_chbScreens.AutoSize = true;
            this.m_chbScreens.Location = new System.Drawing.Point(23, 19);
            this.m_chbScreens.Name = "m_chbScreens";
            this.m_chbScreens.Size = new System.Drawing.Size(75, 22);
            this.m_chbScreens.TabIndex = 0;
            this.m_chbScreens.Text = "Screens";
            this.m_chbScreens.UseVisualStyleBackColor = true;
            this.m_chbScreens.CheckedChanged += new System.EventHandler(this.m_chbScreens_CheckedChanged);
            // 
            // m_btnReset
            // 
            this.m_btnReset.BackColor = System.Drawing.SystemColors.ControlDark;
            this.m_btnReset.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnReset.Location = new System.Drawing.Point(827, 41);
            this.m_btnReset.Name = "m_btnReset";
            this.m_btnReset.Size = new System.Drawing.Size(126, 45);
            this.m_btnReset.TabIndex = 8;
            this.m_btnReset.Text = "Reset filters";
            this.m_btnReset.UseVisualStyleBackColor = false;
            this.m_btnReset.Click += new System.EventHandler(this.m_btnReset_Click);
            // 
            // m_cMenuForGrid
            // 
            this.m_cMenuForGrid.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_cMenuForGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_miSelectAllLines,
            this.m_miUnselectAllLines,
            this.m_miSeparator1,
            this.m_miActivateSelectedLines,
            this.m_miInactivateSelectedLines,
            this.m_miDeleteSelectedLines,
            this.m_miSeparator2,
            this.m_miShowQuery});
            this.m_cMenuForGrid.Name = "m_cMenuForGrid";
            this.m_cMenuForGrid.Size = new System.Drawing.Size(229, 148);
            // 
            // m_miSelectAllLines
            // 
            this.m_miSelectAllLines.Name = "m_miSelectAllLines";
            this.m_miSelectAllLines.Size = new System.Drawing.Size(228, 22);
            this.m_miSelectAllLines.Text = "Select All Lines";
            this.m_miSelectAllLines.Click += new System.EventHandler(this.m_miSelectAllLines_Click);
            // 
            // m_miUnselectAllLines
            // 
            this.m_miUnselectAllLines.Name = "m_miUnselectAllLines";
            this.m_miUnselectAllLines.Size = new System.Drawing.Size(228, 22);
            this.m_miUnselectAllLines.Text = "Unselect All Lines";
            this.m_miUnselectAllLines.Click += new System.EventHandler(this.m_miUnselectAllLines_Click);
            // 
            // m_miSeparator1
            // 
            this.m_miSeparator1.Name = "m_miSeparator1";
            this.m_miSeparator1.Size = new System.Drawing.Size(225, 6);
            // 
            // m_miActivateSelectedLines
            // 
            this.m_miActivateSelectedLines.Name = "m_miActivateSelectedLines";
            this.m_miActivateSelectedLines.Size = new System.Drawing.Size(228, 22);
            this.m_miActivateSelectedLines.Text = "Activate Selected Lines";
            this.m_miActivateSelectedLines.Click += new System.EventHandler(this.m_miActivateSelectedLines_Click);
            // 
            // m_miInactivateSelectedLines
            // 
            this.m_miInactivateSelectedLines.Name = "m_miInactivateSelectedLines";
            this.m_miInactivateSelectedLines.Size = new System.Drawing.Size(228, 22);
            this.m_miInactivateSelectedLines.Text = "Inactivate Selected Lines";
            this.m_miInactivateSelectedLines.Click += new System.EventHandler(this.m_miInactivateSelectedLines_Click);
            // 
            // m_miDeleteSelectedLines
            // 
            this.m_miDeleteSelectedLines.Name = "m_miDeleteSelectedLines";
            this.m_miDeleteSelectedLines.Size = new System.Drawing.Size(228, 22);
            this.m_miDeleteSelectedLines.Text = "Delete Selected Lines";
            this.m_miDeleteSelectedLines.Click += new System.EventHandler(this.m_miDeleteSelectedLines_Click);
            // 
            // m_miSeparator2
            // 
            this.m_miSeparator2.Name = "m_miSeparator2";
            this.m_miSeparator2.Size = new System.Drawing.Size(225, 6);
            // 
            // m_miShowQuery
            // 
            this.m_miShowQuery.Name = "m_miShowQuery";
            this.m_miShowQuery.Size = new System.Drawing.Size(228, 22);
            this.m_miShowQuery.Text = "Show Query";
            this.m_miShowQuery.ToolTipText = "This menu item is only active if exactly one row has been selected and it contains" +
    " a user query.";
            this.m_miShowQuery.Click += new System.EventHandler(this.m_miShowQuery_Click);
            // 
            // m_cMenuForTree
            // 
            this.m_cMenuForTree.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_cMenuForTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_miRefresh});
            this.m_cMenuForTree.Name = "m_cMenuForTree";
            this.m_cMenuForTree.Size = new System.Drawing.Size(125, 26);
            // 
            // m_miRefresh
            // 
            this.m_miRefresh.Name = "m_miRefresh";
            this.m_miRefresh.Size = new System.Drawing.Size(180, 22);
            this.m_miRefresh.Text = "Refresh";
            this.m_miRefresh.Click += new System.EventHandler(this.m_miRefresh_Click);
            // 
            // CustomizationManagerMainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1334, 501);
            this.Controls.Add(this.m_splitContainer);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(1000, 540);
            this.Name = "CustomizationManagerMainForm";
            this.Text = "Customization Manager";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CustomizationManagerMainForm_FormClosing);
            this.Shown += new System.EventHandler(this.CustomizationManagerMainForm_Shown);
            this.m_splitContainer.Panel1.ResumeLayout(false);
            this.m_splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_splitContainer)).EndInit();
            this.m_splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvCustData)).EndInit();
            this.m_grpFilter.ResumeLayout(false);
            this.m_grpFilter.PerformLayout();
            this.m_pnlFilterAndButtons.ResumeLayout(false);
            this.m_pnlFilterAndButtons.PerformLayout();
            this.m_grpCustomizations.ResumeLayout(false);
            this.m_grpCustomizations.PerformLayout();
            this.m_cMenuForGrid.ResumeLayout(false);
            this.m_cMenuForTree.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
