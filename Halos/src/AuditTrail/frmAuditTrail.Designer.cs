namespace Halos.AuditTrail
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using global::Halos.Properties;

    partial class frmAuditTrail
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle7 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle8 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle9 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle10 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle11 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle12 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle13 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle14 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle15 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle16 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle17 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle18 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle19 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle20 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle21 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle22 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle23 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle24 = new DataGridViewCellStyle();
            tabAuditTrail = new TabControl();
            tpUsers = new TabPage();
            this.dgUsersAuditTrail = new System.Windows.Forms.DataGridView();
            tpRecipes = new TabPage();
            this.dgRecipesAuditTrail = new System.Windows.Forms.DataGridView();
            tpEnvironment = new TabPage();
            this.dgEnvironmentAuditTrail = new System.Windows.Forms.DataGridView();
            tpSessions = new TabPage();
            this.dgSessionsAuditTrail = new System.Windows.Forms.DataGridView();
            tpVersions = new TabPage();
            this.dgVersionsAuditTrail = new System.Windows.Forms.DataGridView();
            tpResultGroups = new TabPage();
            this.dgResultGroupsAuditTrail = new System.Windows.Forms.DataGridView();
            tpFailedLogins = new TabPage();
            this.dgFailedLoginsAuditTrail = new System.Windows.Forms.DataGridView();
            tpCalibrationResults = new TabPage();
            this.dgCalibrationResultsAuditTrail = new System.Windows.Forms.DataGridView();
            dtpTimeFrom = new DateTimePicker();
            dtpTimeTo = new DateTimePicker();
            lblTimeFrom = new Label();
            lblTimeTo = new Label();
            this.contextMenuStrip = new ContextMenuStrip(this.components);
            tabAuditTrail.SuspendLayout();
            tpUsers.SuspendLayout();
            ((ISupportInitialize)(dgUsersAuditTrail)).BeginInit();
            tpRecipes.SuspendLayout();
            ((ISupportInitialize)(dgRecipesAuditTrail)).BeginInit();
            tpEnvironment.SuspendLayout();
            ((ISupportInitialize)(dgEnvironmentAuditTrail)).BeginInit();
            tpSessions.SuspendLayout();
            ((ISupportInitialize)(dgSessionsAuditTrail)).BeginInit();
            tpVersions.SuspendLayout();
            ((ISupportInitialize)(dgVersionsAuditTrail)).BeginInit();
            tpResultGroups.SuspendLayout();
            ((ISupportInitialize)(dgResultGroupsAuditTrail)).BeginInit();
            tpFailedLogins.SuspendLayout();
            ((ISupportInitialize)(dgFailedLoginsAuditTrail)).BeginInit();
            tpCalibrationResults.SuspendLayout();
            ((ISupportInitialize)(dgCalibrationResultsAuditTrail)).BeginInit();
            SuspendLayout();
            // 
            // tabAuditTrail
            // 
            tabAuditTrail.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tabAuditTrail.Controls.Add(tpUsers);
            tabAuditTrail.Controls.Add(tpRecipes);
            tabAuditTrail.Controls.Add(tpEnvironment);
            tabAuditTrail.Controls.Add(tpSessions);
            tabAuditTrail.Controls.Add(tpVersions);
            tabAuditTrail.Controls.Add(tpResultGroups);
            tabAuditTrail.Controls.Add(tpFailedLogins);
            tabAuditTrail.Controls.Add(tpCalibrationResults);
            tabAuditTrail.Location = new Point(12, 38);
            tabAuditTrail.Name = "tabAuditTrail";
            tabAuditTrail.SelectedIndex = 0;
            tabAuditTrail.Size = new Size(984, 679);
            tabAuditTrail.TabIndex = 0;
            // 
            // tpUsers
            // 
            tpUsers.BackColor = Color.Transparent;
            tpUsers.Controls.Add(this.dgUsersAuditTrail);
            tpUsers.Location = new Point(4, 22);
            tpUsers.Name = "tpUsers";
            tpUsers.Padding = new Padding(3);
            tpUsers.Size = new Size(976, 653);
            tpUsers.TabIndex = 0;
            tpUsers.Text = "Users";
            tpUsers.ToolTipText = "Users audit trail";
            // 
            // dgUsersAuditTrail
            // 
            this.dgUsersAuditTrail.AllowUserToAddRows = false;
            this.dgUsersAuditTrail.AllowUserToDeleteRows = false;
            this.dgUsersAuditTrail.AllowUserToOrderColumns = true;
            dataGridViewCellStyle1.BackColor = Color.LightCyan;
            this.dgUsersAuditTrail.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgUsersAuditTrail.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgUsersAuditTrail.BackgroundColor = Color.PaleTurquoise;
            this.dgUsersAuditTrail.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = Color.LightSeaGreen;
            dataGridViewCellStyle2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.True;
            this.dgUsersAuditTrail.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = Color.PaleTurquoise;
            dataGridViewCellStyle3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.False;
            this.dgUsersAuditTrail.DefaultCellStyle = dataGridViewCellStyle3;
            this.dgUsersAuditTrail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgUsersAuditTrail.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgUsersAuditTrail.GridColor = Color.PowderBlue;
            this.dgUsersAuditTrail.Location = new System.Drawing.Point(3, 3);
            this.dgUsersAuditTrail.Name = "dgUsersAuditTrail";
            this.dgUsersAuditTrail.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgUsersAuditTrail.Size = new System.Drawing.Size(970, 647);
            this.dgUsersAuditTrail.TabIndex = 0;
            this.dgUsersAuditTrail.CellFormatting += this.dataGridView_CellFormatting;
            this.dgUsersAuditTrail.DataBindingComplete += this.dataGridView_DataBindingComplete;
            // 
            // tpRecipes
            // 
            tpRecipes.Controls.Add(this.dgRecipesAuditTrail);
            tpRecipes.Location = new System.Drawing.Point(4, 22);
            tpRecipes.Name = "tpRecipes";
            tpRecipes.Padding = new Padding(3);
            tpRecipes.Size = new Size(949, 555);
            tpRecipes.TabIndex = 1;
            tpRecipes.Text = "Recipes";
            tpRecipes.UseVisualStyleBackColor = true;
            // 
            // dgRecipesAuditTrail
            // 
            this.dgRecipesAuditTrail.AllowUserToAddRows = false;
            this.dgRecipesAuditTrail.AllowUserToDeleteRows = false;
            this.dgRecipesAuditTrail.AllowUserToOrderColumns = true;
            dataGridViewCellStyle4.BackColor = Color.LightCyan;
            this.dgRecipesAuditTrail.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dgRecipesAuditTrail.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgRecipesAuditTrail.BackgroundColor = Color.PaleTurquoise;
            this.dgRecipesAuditTrail.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = Color.LightSeaGreen;
            dataGridViewCellStyle5.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle5.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle5.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = DataGridViewTriState.True;
            this.dgRecipesAuditTrail.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = Color.PaleTurquoise;
            dataGridViewCellStyle6.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle6.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle6.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = DataGridViewTriState.False;
            this.dgRecipesAuditTrail.DefaultCellStyle = dataGridViewCellStyle6;
            this.dgRecipesAuditTrail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgRecipesAuditTrail.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgRecipesAuditTrail.GridColor = Color.PowderBlue;
            this.dgRecipesAuditTrail.Location = new System.Drawing.Point(3, 3);
            this.dgRecipesAuditTrail.Name = "dgRecipesAuditTrail";
            this.dgRecipesAuditTrail.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgRecipesAuditTrail.Size = new System.Drawing.Size(943, 549);
            this.dgRecipesAuditTrail.TabIndex = 1;
            this.dgRecipesAuditTrail.CellFormatting += this.dataGridView_CellFormatting;
            this.dgRecipesAuditTrail.DataBindingComplete += this.dataGridView_DataBindingComplete;
            // 
            // tpEnvironment
            // 
            tpEnvironment.Controls.Add(this.dgEnvironmentAuditTrail);
            tpEnvironment.Location = new System.Drawing.Point(4, 22);
            tpEnvironment.Name = "tpEnvironment";
            tpEnvironment.Padding = new Padding(3);
            tpEnvironment.Size = new Size(949, 555);
            tpEnvironment.TabIndex = 2;
            tpEnvironment.Text = "Environment";
            tpEnvironment.UseVisualStyleBackColor = true;
            // 
            // dgEnvironmentAuditTrail
            // 
            this.dgEnvironmentAuditTrail.AllowUserToAddRows = false;
            this.dgEnvironmentAuditTrail.AllowUserToDeleteRows = false;
            this.dgEnvironmentAuditTrail.AllowUserToOrderColumns = true;
            dataGridViewCellStyle7.BackColor = Color.LightCyan;
            this.dgEnvironmentAuditTrail.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle7;
            this.dgEnvironmentAuditTrail.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgEnvironmentAuditTrail.BackgroundColor = Color.PaleTurquoise;
            this.dgEnvironmentAuditTrail.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            dataGridViewCellStyle8.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle8.BackColor = Color.LightSeaGreen;
            dataGridViewCellStyle8.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle8.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle8.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle8.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle8.WrapMode = DataGridViewTriState.True;
            this.dgEnvironmentAuditTrail.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle8;
            dataGridViewCellStyle9.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle9.BackColor = Color.PaleTurquoise;
            dataGridViewCellStyle9.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle9.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle9.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle9.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle9.WrapMode = DataGridViewTriState.False;
            this.dgEnvironmentAuditTrail.DefaultCellStyle = dataGridViewCellStyle9;
            this.dgEnvironmentAuditTrail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgEnvironmentAuditTrail.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgEnvironmentAuditTrail.GridColor = Color.PowderBlue;
            this.dgEnvironmentAuditTrail.Location = new System.Drawing.Point(3, 3);
            this.dgEnvironmentAuditTrail.Name = "dgEnvironmentAuditTrail";
            this.dgEnvironmentAuditTrail.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgEnvironmentAuditTrail.Size = new System.Drawing.Size(943, 549);
            this.dgEnvironmentAuditTrail.TabIndex = 2;
            this.dgEnvironmentAuditTrail.CellFormatting += this.dataGridView_CellFormatting;
            this.dgEnvironmentAuditTrail.DataBindingComplete += this.dataGridView_DataBindingComplete;
            // 
            // tpSessions
            // 
            tpSessions.Controls.Add(this.dgSessionsAuditTrail);
            tpSessions.Location = new System.Drawing.Point(4, 22);
            tpSessions.Name = "tpSessions";
            tpSessions.Padding = new Padding(3);
            tpSessions.Size = new Size(949, 555);
            tpSessions.TabIndex = 3;
            tpSessions.Text = "Sessions";
            tpSessions.UseVisualStyleBackColor = true;
            // 
            // dgSessionsAuditTrail
            // 
            this.dgSessionsAuditTrail.AllowUserToAddRows = false;
            this.dgSessionsAuditTrail.AllowUserToDeleteRows = false;
            this.dgSessionsAuditTrail.AllowUserToOrderColumns = true;
            dataGridViewCellStyle10.BackColor = Color.LightCyan;
            this.dgSessionsAuditTrail.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle10;
            this.dgSessionsAuditTrail.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgSessionsAuditTrail.BackgroundColor = Color.PaleTurquoise;
            this.dgSessionsAuditTrail.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            dataGridViewCellStyle11.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle11.BackColor = Color.LightSeaGreen;
            dataGridViewCellStyle11.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle11.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle11.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle11.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle11.WrapMode = DataGridViewTriState.True;
            this.dgSessionsAuditTrail.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle11;
            dataGridViewCellStyle12.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle12.BackColor = Color.PaleTurquoise;
            dataGridViewCellStyle12.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle12.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle12.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle12.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle12.WrapMode = DataGridViewTriState.False;
            this.dgSessionsAuditTrail.DefaultCellStyle = dataGridViewCellStyle12;
            this.dgSessionsAuditTrail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgSessionsAuditTrail.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgSessionsAuditTrail.GridColor = Color.PowderBlue;
            this.dgSessionsAuditTrail.Location = new System.Drawing.Point(3, 3);
            this.dgSessionsAuditTrail.Name = "dgSessionsAuditTrail";
            this.dgSessionsAuditTrail.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgSessionsAuditTrail.Size = new System.Drawing.Size(943, 549);
            this.dgSessionsAuditTrail.TabIndex = 3;
            this.dgSessionsAuditTrail.CellFormatting += this.dataGridView_CellFormatting;
            this.dgSessionsAuditTrail.DataBindingComplete += this.dataGridView_DataBindingComplete;
            // 
            // tpVersions
            // 
            tpVersions.Controls.Add(this.dgVersionsAuditTrail);
            tpVersions.Location = new System.Drawing.Point(4, 22);
            tpVersions.Name = "tpVersions";
            tpVersions.Padding = new Padding(3);
            tpVersions.Size = new Size(949, 555);
            tpVersions.TabIndex = 4;
            tpVersions.Text = "Versions";
            tpVersions.UseVisualStyleBackColor = true;
            // 
            // dgVersionsAuditTrail
            // 
            this.dgVersionsAuditTrail.AllowUserToAddRows = false;
            this.dgVersionsAuditTrail.AllowUserToDeleteRows = false;
            this.dgVersionsAuditTrail.AllowUserToOrderColumns = true;
            dataGridViewCellStyle13.BackColor = Color.LightCyan;
            this.dgVersionsAuditTrail.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle13;
            this.dgVersionsAuditTrail.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgVersionsAuditTrail.BackgroundColor = Color.PaleTurquoise;
            this.dgVersionsAuditTrail.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            dataGridViewCellStyle14.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle14.BackColor = Color.LightSeaGreen;
            dataGridViewCellStyle14.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle14.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle14.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle14.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle14.WrapMode = DataGridViewTriState.True;
            this.dgVersionsAuditTrail.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle14;
            dataGridViewCellStyle15.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle15.BackColor = Color.PaleTurquoise;
            dataGridViewCellStyle15.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle15.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle15.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle15.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle15.WrapMode = DataGridViewTriState.False;
            this.dgVersionsAuditTrail.DefaultCellStyle = dataGridViewCellStyle15;
            this.dgVersionsAuditTrail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgVersionsAuditTrail.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgVersionsAuditTrail.GridColor = Color.PowderBlue;
            this.dgVersionsAuditTrail.Location = new System.Drawing.Point(3, 3);
            this.dgVersionsAuditTrail.Name = "dgVersionsAuditTrail";
            this.dgVersionsAuditTrail.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgVersionsAuditTrail.Size = new System.Drawing.Size(943, 549);
            this.dgVersionsAuditTrail.TabIndex = 4;
            this.dgVersionsAuditTrail.CellFormatting += this.dataGridView_CellFormatting;
            this.dgVersionsAuditTrail.DataBindingComplete += this.dataGridView_DataBindingComplete;
            // 
            // tpResultGroups
            // 
            tpResultGroups.Controls.Add(this.dgResultGroupsAuditTrail);
            tpResultGroups.Location = new System.Drawing.Point(4, 22);
            tpResultGroups.Name = "tpResultGroups";
            tpResultGroups.Padding = new Padding(3);
            tpResultGroups.Size = new Size(949, 555);
            tpResultGroups.TabIndex = 5;
            tpResultGroups.Text = "Result Groups";
            tpResultGroups.UseVisualStyleBackColor = true;
            // 
            // dgResultGroupsAuditTrail
            // 
            this.dgResultGroupsAuditTrail.AllowUserToAddRows = false;
            this.dgResultGroupsAuditTrail.AllowUserToDeleteRows = false;
            this.dgResultGroupsAuditTrail.AllowUserToOrderColumns = true;
            dataGridViewCellStyle16.BackColor = Color.LightCyan;
            this.dgResultGroupsAuditTrail.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle16;
            this.dgResultGroupsAuditTrail.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgResultGroupsAuditTrail.BackgroundColor = Color.PaleTurquoise;
            this.dgResultGroupsAuditTrail.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            dataGridViewCellStyle17.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle17.BackColor = Color.LightSeaGreen;
            dataGridViewCellStyle17.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle17.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle17.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle17.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle17.WrapMode = DataGridViewTriState.True;
            this.dgResultGroupsAuditTrail.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle17;
            dataGridViewCellStyle18.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle18.BackColor = Color.PaleTurquoise;
            dataGridViewCellStyle18.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle18.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle18.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle18.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle18.WrapMode = DataGridViewTriState.False;
            this.dgResultGroupsAuditTrail.DefaultCellStyle = dataGridViewCellStyle18;
            this.dgResultGroupsAuditTrail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgResultGroupsAuditTrail.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgResultGroupsAuditTrail.GridColor = Color.PowderBlue;
            this.dgResultGroupsAuditTrail.Location = new System.Drawing.Point(3, 3);
            this.dgResultGroupsAuditTrail.Name = "dgResultGroupsAuditTrail";
            this.dgResultGroupsAuditTrail.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgResultGroupsAuditTrail.Size = new System.Drawing.Size(943, 549);
            this.dgResultGroupsAuditTrail.TabIndex = 5;
            this.dgResultGroupsAuditTrail.CellFormatting += this.dataGridView_CellFormatting;
            this.dgResultGroupsAuditTrail.DataBindingComplete += this.dataGridView_DataBindingComplete;
            // 
            // tpFailedLogins
            // 
            tpFailedLogins.Controls.Add(this.dgFailedLoginsAuditTrail);
            tpFailedLogins.Location = new System.Drawing.Point(4, 22);
            tpFailedLogins.Name = "tpFailedLogins";
            tpFailedLogins.Padding = new Padding(3);
            tpFailedLogins.Size = new Size(949, 555);
            tpFailedLogins.TabIndex = 6;
            tpFailedLogins.Text = "Failed Logins";
            tpFailedLogins.UseVisualStyleBackColor = true;
            // 
            // dgFailedLoginsAuditTrail
            // 
            this.dgFailedLoginsAuditTrail.AllowUserToAddRows = false;
            this.dgFailedLoginsAuditTrail.AllowUserToDeleteRows = false;
            this.dgFailedLoginsAuditTrail.AllowUserToOrderColumns = true;
            dataGridViewCellStyle19.BackColor = Color.LightCyan;
            this.dgFailedLoginsAuditTrail.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle19;
            this.dgFailedLoginsAuditTrail.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgFailedLoginsAuditTrail.BackgroundColor = Color.PaleTurquoise;
            this.dgFailedLoginsAuditTrail.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            dataGridViewCellStyle20.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle20.BackColor = Color.LightSeaGreen;
            dataGridViewCellStyle20.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle20.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle20.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle20.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle20.WrapMode = DataGridViewTriState.True;
            this.dgFailedLoginsAuditTrail.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle20;
            dataGridViewCellStyle21.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle21.BackColor = Color.PaleTurquoise;
            dataGridViewCellStyle21.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle21.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle21.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle21.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle21.WrapMode = DataGridViewTriState.False;
            this.dgFailedLoginsAuditTrail.DefaultCellStyle = dataGridViewCellStyle21;
            this.dgFailedLoginsAuditTrail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgFailedLoginsAuditTrail.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgFailedLoginsAuditTrail.GridColor = Color.PowderBlue;
            this.dgFailedLoginsAuditTrail.Location = new System.Drawing.Point(3, 3);
            this.dgFailedLoginsAuditTrail.Name = "dgFailedLoginsAuditTrail";
            this.dgFailedLoginsAuditTrail.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgFailedLoginsAuditTrail.Size = new System.Drawing.Size(943, 549);
            this.dgFailedLoginsAuditTrail.TabIndex = 6;
            this.dgFailedLoginsAuditTrail.CellFormatting += this.dataGridView_CellFormatting;
            this.dgFailedLoginsAuditTrail.DataBindingComplete += this.dataGridView_DataBindingComplete;
            // 
            // tpCalibrationResults
            // 
            tpCalibrationResults.Controls.Add(this.dgCalibrationResultsAuditTrail);
            tpCalibrationResults.Location = new System.Drawing.Point(4, 22);
            tpCalibrationResults.Name = "tpCalibrationResults";
            tpCalibrationResults.Padding = new Padding(3);
            tpCalibrationResults.Size = new Size(949, 555);
            tpCalibrationResults.TabIndex = 7;
            tpCalibrationResults.Text = "Calibration Results";
            tpCalibrationResults.UseVisualStyleBackColor = true;
            // 
            // dgCalibrationResultsAuditTrail
            // 
            this.dgCalibrationResultsAuditTrail.AllowUserToAddRows = false;
            this.dgCalibrationResultsAuditTrail.AllowUserToDeleteRows = false;
            this.dgCalibrationResultsAuditTrail.AllowUserToOrderColumns = true;
            dataGridViewCellStyle22.BackColor = Color.LightCyan;
            this.dgCalibrationResultsAuditTrail.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle22;
            this.dgCalibrationResultsAuditTrail.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgCalibrationResultsAuditTrail.BackgroundColor = Color.PaleTurquoise;
            this.dgCalibrationResultsAuditTrail.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            dataGridViewCellStyle23.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle23.BackColor = Color.LightSeaGreen;
            dataGridViewCellStyle23.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle23.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle23.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle23.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle23.WrapMode = DataGridViewTriState.True;
            this.dgCalibrationResultsAuditTrail.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle23;
            dataGridViewCellStyle24.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle24.BackColor = Color.PaleTurquoise;
            dataGridViewCellStyle24.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle24.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle24.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle24.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle24.WrapMode = DataGridViewTriState.False;
            this.dgCalibrationResultsAuditTrail.DefaultCellStyle = dataGridViewCellStyle24;
            this.dgCalibrationResultsAuditTrail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgCalibrationResultsAuditTrail.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgCalibrationResultsAuditTrail.GridColor = Color.PowderBlue;
            this.dgCalibrationResultsAuditTrail.Location = new System.Drawing.Point(3, 3);
            this.dgCalibrationResultsAuditTrail.Name = "dgCalibrationResultsAuditTrail";
            this.dgCalibrationResultsAuditTrail.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgCalibrationResultsAuditTrail.Size = new System.Drawing.Size(943, 549);
            this.dgCalibrationResultsAuditTrail.TabIndex = 7;
            this.dgCalibrationResultsAuditTrail.CellFormatting += this.dataGridView_CellFormatting;
            this.dgCalibrationResultsAuditTrail.DataBindingComplete += this.dataGridView_DataBindingComplete;
            // 
            // dtpTimeFrom
            // 
            dtpTimeFrom.Location = new Point(89, 12);
            dtpTimeFrom.Name = "dtpTimeFrom";
            dtpTimeFrom.Size = new Size(210, 20);
            dtpTimeFrom.TabIndex = 1;
            // 
            // dtpTimeTo
            // 
            dtpTimeTo.Location = new Point(379, 12);
            dtpTimeTo.Name = "dtpTimeTo";
            dtpTimeTo.Size = new Size(210, 20);
            dtpTimeTo.TabIndex = 2;
            // 
            // lblTimeFrom
            // 
            lblTimeFrom.AutoSize = true;
            lblTimeFrom.Location = new Point(13, 13);
            lblTimeFrom.Name = "lblTimeFrom";
            lblTimeFrom.Size = new Size(71, 13);
            lblTimeFrom.TabIndex = 3;
            lblTimeFrom.Text = "Desde fecha:";
            lblTimeFrom.TextAlign = ContentAlignment.BottomRight;
            // 
            // lblTimeTo
            // 
            lblTimeTo.AutoSize = true;
            lblTimeTo.Location = new Point(305, 13);
            lblTimeTo.Name = "lblTimeTo";
            lblTimeTo.Size = new Size(68, 13);
            lblTimeTo.TabIndex = 4;
            lblTimeTo.Text = "Hasta fecha:";
            lblTimeTo.TextAlign = ContentAlignment.BottomRight;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.ImageScalingSize = new Size(20, 20);
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new Size(61, 4);
            // 
            // frmAuditTrail
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new Size(1008, 729);
            Controls.Add(lblTimeTo);
            Controls.Add(lblTimeFrom);
            Controls.Add(dtpTimeTo);
            Controls.Add(dtpTimeFrom);
            Controls.Add(tabAuditTrail);
            MinimumSize = new System.Drawing.Size(622, 185);
            Name = "frmAuditTrail";
            this.ShowIcon = false;
            Text = "Audit Trail";
            Load += this.frmAuditTrail_Load;
            tabAuditTrail.ResumeLayout(false);
            tpUsers.ResumeLayout(false);
            ((ISupportInitialize)(dgUsersAuditTrail)).EndInit();
            tpRecipes.ResumeLayout(false);
            ((ISupportInitialize)(dgRecipesAuditTrail)).EndInit();
            tpEnvironment.ResumeLayout(false);
            ((ISupportInitialize)(dgEnvironmentAuditTrail)).EndInit();
            tpSessions.ResumeLayout(false);
            ((ISupportInitialize)(dgSessionsAuditTrail)).EndInit();
            tpVersions.ResumeLayout(false);
            ((ISupportInitialize)(dgVersionsAuditTrail)).EndInit();
            tpResultGroups.ResumeLayout(false);
            ((ISupportInitialize)(dgResultGroupsAuditTrail)).EndInit();
            tpFailedLogins.ResumeLayout(false);
            ((ISupportInitialize)(dgFailedLoginsAuditTrail)).EndInit();
            tpCalibrationResults.ResumeLayout(false);
            ((ISupportInitialize)(dgCalibrationResultsAuditTrail)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        #region fields
        private TabControl tabAuditTrail;
        private TabPage tpUsers;
        private TabPage tpRecipes;
        private DataGridView dgUsersAuditTrail;
        private DateTimePicker dtpTimeFrom;
        private DateTimePicker dtpTimeTo;
        private Label lblTimeFrom;
        private Label lblTimeTo;
        private DataGridView dgRecipesAuditTrail;
        private TabPage tpEnvironment;
        private DataGridView dgEnvironmentAuditTrail;
        private TabPage tpSessions;
        private DataGridView dgSessionsAuditTrail;
        private TabPage tpVersions;
        private DataGridView dgVersionsAuditTrail;
        private TabPage tpResultGroups;
        private DataGridView dgResultGroupsAuditTrail;
        private ContextMenuStrip contextMenuStrip;
        private TabPage tpFailedLogins;
        private DataGridView dgFailedLoginsAuditTrail;
        private TabPage tpCalibrationResults;
        private DataGridView dgCalibrationResultsAuditTrail;
        #endregion
    }
}
