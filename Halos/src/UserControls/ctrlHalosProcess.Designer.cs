namespace Halos.UserControls
{
    partial class ctrlHalosProcess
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle alternatingRowsStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowHeadersStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowsStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.btnClose = new System.Windows.Forms.Button();
            this.lblHalosProcess = new System.Windows.Forms.Label();
            this.tabCtrlHalosProcess = new System.Windows.Forms.TabControl();
            this.tabOperationData = new System.Windows.Forms.TabPage();
            this.lblRecipeComments = new System.Windows.Forms.Label();
            this.gbResultGroup = new System.Windows.Forms.GroupBox();
            this.btnManageResultGroups = new System.Windows.Forms.Button();
            this.cmbResultGroups = new System.Windows.Forms.ComboBox();
            this.txtRecipeComments = new System.Windows.Forms.TextBox();
            this.cmbRecipe = new System.Windows.Forms.ComboBox();
            this.lblRecipe = new System.Windows.Forms.Label();
            this.txtPlateComments_01 = new System.Windows.Forms.TextBox();
            this.lblPlateComments_01 = new System.Windows.Forms.Label();
            this.txtPlateId_01 = new System.Windows.Forms.TextBox();
            this.lblPlateId_01 = new System.Windows.Forms.Label();
            this.tabResults = new System.Windows.Forms.TabPage();
            this.btnDiscardChanges = new System.Windows.Forms.Button();
            this.btnSaveChanges = new System.Windows.Forms.Button();
            this.gbInputValues = new System.Windows.Forms.GroupBox();
            this.lblThreshold = new System.Windows.Forms.Label();
            this.tbThreshold = new System.Windows.Forms.TrackBar();
            this.gbDiameters = new System.Windows.Forms.GroupBox();
            this.txtD08 = new System.Windows.Forms.TextBox();
            this.lblD08 = new System.Windows.Forms.Label();
            this.txtD07 = new System.Windows.Forms.TextBox();
            this.lblD07 = new System.Windows.Forms.Label();
            this.txtD06 = new System.Windows.Forms.TextBox();
            this.lblD06 = new System.Windows.Forms.Label();
            this.txtD05 = new System.Windows.Forms.TextBox();
            this.lblD05 = new System.Windows.Forms.Label();
            this.txtD04 = new System.Windows.Forms.TextBox();
            this.lblD04 = new System.Windows.Forms.Label();
            this.txtD03 = new System.Windows.Forms.TextBox();
            this.lblD03 = new System.Windows.Forms.Label();
            this.txtD02 = new System.Windows.Forms.TextBox();
            this.lblD02 = new System.Windows.Forms.Label();
            this.txtD01 = new System.Windows.Forms.TextBox();
            this.lblD01 = new System.Windows.Forms.Label();
            this.txtPlateComments_02 = new System.Windows.Forms.TextBox();
            this.lblPlateComments_02 = new System.Windows.Forms.Label();
            this.txtPlateId_02 = new System.Windows.Forms.TextBox();
            this.lblPlateId_02 = new System.Windows.Forms.Label();
            this.tabRemote = new System.Windows.Forms.TabPage();
            this.gbWorksheetManagement = new System.Windows.Forms.GroupBox();
            this.lblWorksheetName = new System.Windows.Forms.Label();
            this.dgWorksheet = new System.Windows.Forms.DataGridView();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnExportWorksheet = new System.Windows.Forms.Button();
            this.btnImportWorksheet = new System.Windows.Forms.Button();
            this.btnEditWorksheet = new System.Windows.Forms.Button();
            this.btnCreateWorksheet = new System.Windows.Forms.Button();
            this.btnReadWorksheet = new System.Windows.Forms.Button();
            this.gbRemoteInputMode = new System.Windows.Forms.GroupBox();
            this.rbWorksheet = new System.Windows.Forms.RadioButton();
            this.rbInputFolder = new System.Windows.Forms.RadioButton();
            this.chkRemoteInputEnabled = new System.Windows.Forms.CheckBox();
            this.tlpButtons = new System.Windows.Forms.TableLayoutPanel();
            this.btnRecipeSettings = new System.Windows.Forms.Button();
            this.btnDiscardResults = new System.Windows.Forms.Button();
            this.btnAcceptResults = new System.Windows.Forms.Button();
            this.btnPlay = new System.Windows.Forms.Button();
            this.tabCtrlHalosProcess.SuspendLayout();
            this.tabOperationData.SuspendLayout();
            this.gbResultGroup.SuspendLayout();
            this.tabResults.SuspendLayout();
            this.gbInputValues.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbThreshold)).BeginInit();
            this.gbDiameters.SuspendLayout();
            this.tabRemote.SuspendLayout();
            this.gbWorksheetManagement.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgWorksheet)).BeginInit();
            this.gbRemoteInputMode.SuspendLayout();
            this.tlpButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnClose.FlatAppearance.BorderSize = 0;
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.Image = global::Halos.Properties.Resources.DiscardImg;
            this.btnClose.Location = new System.Drawing.Point(352, 3);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(33, 36);
            this.btnClose.TabIndex = 0;
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // lblHalosProcess
            // 
            this.lblHalosProcess.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblHalosProcess.Font = new System.Drawing.Font("Arial", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.lblHalosProcess.Location = new System.Drawing.Point(3, 3);
            this.lblHalosProcess.Name = "lblHalosProcess";
            this.lblHalosProcess.Size = new System.Drawing.Size(343, 36);
            this.lblHalosProcess.TabIndex = 1;
            this.lblHalosProcess.Text = "Process Halos";
            this.lblHalosProcess.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabCtrlHalosProcess
            // 
            this.tabCtrlHalosProcess.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tabCtrlHalosProcess.Controls.Add(this.tabOperationData);
            this.tabCtrlHalosProcess.Controls.Add(this.tabResults);
            this.tabCtrlHalosProcess.Controls.Add(this.tabRemote);
            this.tabCtrlHalosProcess.Location = new System.Drawing.Point(3, 46);
            this.tabCtrlHalosProcess.Name = "tabCtrlHalosProcess";
            this.tabCtrlHalosProcess.SelectedIndex = 0;
            this.tabCtrlHalosProcess.Size = new System.Drawing.Size(382, 488);
            this.tabCtrlHalosProcess.TabIndex = 2;
            // 
            // tabOperationData
            // 
            this.tabOperationData.Controls.Add(this.lblRecipeComments);
            this.tabOperationData.Controls.Add(this.gbResultGroup);
            this.tabOperationData.Controls.Add(this.txtRecipeComments);
            this.tabOperationData.Controls.Add(this.cmbRecipe);
            this.tabOperationData.Controls.Add(this.lblRecipe);
            this.tabOperationData.Controls.Add(this.txtPlateComments_01);
            this.tabOperationData.Controls.Add(this.lblPlateComments_01);
            this.tabOperationData.Controls.Add(this.txtPlateId_01);
            this.tabOperationData.Controls.Add(this.lblPlateId_01);
            this.tabOperationData.Location = new System.Drawing.Point(4, 22);
            this.tabOperationData.Name = "tabOperationData";
            this.tabOperationData.Padding = new System.Windows.Forms.Padding(3);
            this.tabOperationData.Size = new System.Drawing.Size(374, 462);
            this.tabOperationData.TabIndex = 0;
            this.tabOperationData.Text = "Operation Data";
            this.tabOperationData.UseVisualStyleBackColor = true;
            // 
            // lblRecipeComments
            // 
            this.lblRecipeComments.AutoSize = true;
            this.lblRecipeComments.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblRecipeComments.Location = new System.Drawing.Point(25, 205);
            this.lblRecipeComments.Name = "lblRecipeComments";
            this.lblRecipeComments.Size = new System.Drawing.Size(174, 22);
            this.lblRecipeComments.TabIndex = 6;
            this.lblRecipeComments.Text = "Recipe Comments:";
            this.lblRecipeComments.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // gbResultGroup
            // 
            this.gbResultGroup.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.gbResultGroup.Controls.Add(this.btnManageResultGroups);
            this.gbResultGroup.Controls.Add(this.cmbResultGroups);
            this.gbResultGroup.Font = new System.Drawing.Font("Arial", 14.25F);
            this.gbResultGroup.Location = new System.Drawing.Point(6, 303);
            this.gbResultGroup.Name = "gbResultGroup";
            this.gbResultGroup.Size = new System.Drawing.Size(364, 95);
            this.gbResultGroup.TabIndex = 8;
            this.gbResultGroup.TabStop = false;
            this.gbResultGroup.Text = "Results group";
            // 
            // btnManageResultGroups
            // 
            this.btnManageResultGroups.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.btnManageResultGroups.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnManageResultGroups.Location = new System.Drawing.Point(17, 54);
            this.btnManageResultGroups.Name = "btnManageResultGroups";
            this.btnManageResultGroups.Size = new System.Drawing.Size(332, 34);
            this.btnManageResultGroups.TabIndex = 1;
            this.btnManageResultGroups.Text = "Manage Result Groups";
            this.btnManageResultGroups.UseVisualStyleBackColor = true;
            this.btnManageResultGroups.Click += new System.EventHandler(this.btnManageResultGroups_Click);
            // 
            // cmbResultGroups
            // 
            this.cmbResultGroups.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cmbResultGroups.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbResultGroups.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.cmbResultGroups.FormattingEnabled = true;
            this.cmbResultGroups.Location = new System.Drawing.Point(17, 24);
            this.cmbResultGroups.Name = "cmbResultGroups";
            this.cmbResultGroups.Size = new System.Drawing.Size(332, 24);
            this.cmbResultGroups.TabIndex = 0;
            // 
            // txtRecipeComments
            // 
            this.txtRecipeComments.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtRecipeComments.BackColor = System.Drawing.Color.White;
            this.txtRecipeComments.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.txtRecipeComments.Location = new System.Drawing.Point(6, 230);
            this.txtRecipeComments.Multiline = true;
            this.txtRecipeComments.Name = "txtRecipeComments";
            this.txtRecipeComments.ReadOnly = true;
            this.txtRecipeComments.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtRecipeComments.Size = new System.Drawing.Size(365, 67);
            this.txtRecipeComments.TabIndex = 7;
            // 
            // cmbRecipe
            // 
            this.cmbRecipe.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cmbRecipe.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRecipe.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.cmbRecipe.FormattingEnabled = true;
            this.cmbRecipe.Location = new System.Drawing.Point(6, 176);
            this.cmbRecipe.Name = "cmbRecipe";
            this.cmbRecipe.Size = new System.Drawing.Size(365, 26);
            this.cmbRecipe.TabIndex = 5;
            // 
            // lblRecipe
            // 
            this.lblRecipe.AutoSize = true;
            this.lblRecipe.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblRecipe.Location = new System.Drawing.Point(25, 151);
            this.lblRecipe.Name = "lblRecipe";
            this.lblRecipe.Size = new System.Drawing.Size(76, 22);
            this.lblRecipe.TabIndex = 4;
            this.lblRecipe.Text = "Recipe:";
            this.lblRecipe.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtPlateComments_01
            // 
            this.txtPlateComments_01.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtPlateComments_01.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.txtPlateComments_01.Location = new System.Drawing.Point(6, 81);
            this.txtPlateComments_01.Multiline = true;
            this.txtPlateComments_01.Name = "txtPlateComments_01";
            this.txtPlateComments_01.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtPlateComments_01.Size = new System.Drawing.Size(365, 67);
            this.txtPlateComments_01.TabIndex = 3;
            // 
            // lblPlateComments_01
            // 
            this.lblPlateComments_01.AutoSize = true;
            this.lblPlateComments_01.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblPlateComments_01.Location = new System.Drawing.Point(25, 56);
            this.lblPlateComments_01.Name = "lblPlateComments_01";
            this.lblPlateComments_01.Size = new System.Drawing.Size(156, 22);
            this.lblPlateComments_01.TabIndex = 2;
            this.lblPlateComments_01.Text = "Plate Comments:";
            this.lblPlateComments_01.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtPlateId_01
            // 
            this.txtPlateId_01.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtPlateId_01.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.txtPlateId_01.Location = new System.Drawing.Point(6, 28);
            this.txtPlateId_01.Name = "txtPlateId_01";
            this.txtPlateId_01.Size = new System.Drawing.Size(365, 26);
            this.txtPlateId_01.TabIndex = 1;
            this.txtPlateId_01.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblPlateId_01
            // 
            this.lblPlateId_01.AutoSize = true;
            this.lblPlateId_01.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblPlateId_01.Location = new System.Drawing.Point(25, 3);
            this.lblPlateId_01.Name = "lblPlateId_01";
            this.lblPlateId_01.Size = new System.Drawing.Size(80, 22);
            this.lblPlateId_01.TabIndex = 0;
            this.lblPlateId_01.Text = "Plate Id:";
            this.lblPlateId_01.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tabResults
            // 
            this.tabResults.Controls.Add(this.btnDiscardChanges);
            this.tabResults.Controls.Add(this.btnSaveChanges);
            this.tabResults.Controls.Add(this.gbInputValues);
            this.tabResults.Controls.Add(this.gbDiameters);
            this.tabResults.Controls.Add(this.txtPlateComments_02);
            this.tabResults.Controls.Add(this.lblPlateComments_02);
            this.tabResults.Controls.Add(this.txtPlateId_02);
            this.tabResults.Controls.Add(this.lblPlateId_02);
            this.tabResults.Location = new System.Drawing.Point(4, 22);
            this.tabResults.Name = "tabResults";
            this.tabResults.Padding = new System.Windows.Forms.Padding(3);
            this.tabResults.Size = new System.Drawing.Size(374, 462);
            this.tabResults.TabIndex = 1;
            this.tabResults.Text = "Results";
            this.tabResults.UseVisualStyleBackColor = true;
            // 
            // btnDiscardChanges
            // 
            this.btnDiscardChanges.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnDiscardChanges.Location = new System.Drawing.Point(270, 417);
            this.btnDiscardChanges.Name = "btnDiscardChanges";
            this.btnDiscardChanges.Size = new System.Drawing.Size(100, 41);
            this.btnDiscardChanges.TabIndex = 7;
            this.btnDiscardChanges.Text = "Discard Changes";
            this.btnDiscardChanges.UseVisualStyleBackColor = true;
            // 
            // btnSaveChanges
            // 
            this.btnSaveChanges.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnSaveChanges.Location = new System.Drawing.Point(164, 417);
            this.btnSaveChanges.Name = "btnSaveChanges";
            this.btnSaveChanges.Size = new System.Drawing.Size(100, 41);
            this.btnSaveChanges.TabIndex = 6;
            this.btnSaveChanges.Text = "Save Changes";
            this.btnSaveChanges.UseVisualStyleBackColor = true;
            this.btnSaveChanges.Click += new System.EventHandler(this.btnSaveChanges_Click);
            // 
            // gbInputValues
            // 
            this.gbInputValues.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.gbInputValues.Controls.Add(this.lblThreshold);
            this.gbInputValues.Controls.Add(this.tbThreshold);
            this.gbInputValues.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.gbInputValues.Location = new System.Drawing.Point(6, 256);
            this.gbInputValues.Name = "gbInputValues";
            this.gbInputValues.Size = new System.Drawing.Size(364, 101);
            this.gbInputValues.TabIndex = 5;
            this.gbInputValues.TabStop = false;
            this.gbInputValues.Text = "Input Values";
            // 
            // lblThreshold
            // 
            this.lblThreshold.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblThreshold.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblThreshold.Location = new System.Drawing.Point(6, 22);
            this.lblThreshold.Name = "lblThreshold";
            this.lblThreshold.Size = new System.Drawing.Size(352, 22);
            this.lblThreshold.TabIndex = 0;
            this.lblThreshold.Text = "Threshold (%)";
            this.lblThreshold.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tbThreshold
            // 
            this.tbThreshold.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tbThreshold.BackColor = System.Drawing.Color.White;
            this.tbThreshold.Location = new System.Drawing.Point(6, 47);
            this.tbThreshold.Maximum = 100;
            this.tbThreshold.Name = "tbThreshold";
            this.tbThreshold.Size = new System.Drawing.Size(352, 45);
            this.tbThreshold.TabIndex = 1;
            this.tbThreshold.TickFrequency = 5;
            // 
            // gbDiameters
            // 
            this.gbDiameters.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.gbDiameters.Controls.Add(this.txtD08);
            this.gbDiameters.Controls.Add(this.lblD08);
            this.gbDiameters.Controls.Add(this.txtD07);
            this.gbDiameters.Controls.Add(this.lblD07);
            this.gbDiameters.Controls.Add(this.txtD06);
            this.gbDiameters.Controls.Add(this.lblD06);
            this.gbDiameters.Controls.Add(this.txtD05);
            this.gbDiameters.Controls.Add(this.lblD05);
            this.gbDiameters.Controls.Add(this.txtD04);
            this.gbDiameters.Controls.Add(this.lblD04);
            this.gbDiameters.Controls.Add(this.txtD03);
            this.gbDiameters.Controls.Add(this.lblD03);
            this.gbDiameters.Controls.Add(this.txtD02);
            this.gbDiameters.Controls.Add(this.lblD02);
            this.gbDiameters.Controls.Add(this.txtD01);
            this.gbDiameters.Controls.Add(this.lblD01);
            this.gbDiameters.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.gbDiameters.Location = new System.Drawing.Point(6, 154);
            this.gbDiameters.Name = "gbDiameters";
            this.gbDiameters.Size = new System.Drawing.Size(364, 95);
            this.gbDiameters.TabIndex = 4;
            this.gbDiameters.TabStop = false;
            this.gbDiameters.Text = "Diameters (mm)";
            // 
            // txtD08
            // 
            this.txtD08.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.txtD08.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.txtD08.Location = new System.Drawing.Point(313, 56);
            this.txtD08.Name = "txtD08";
            this.txtD08.ReadOnly = true;
            this.txtD08.Size = new System.Drawing.Size(46, 26);
            this.txtD08.TabIndex = 15;
            this.txtD08.Text = "88.88";
            // 
            // lblD08
            // 
            this.lblD08.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblD08.AutoSize = true;
            this.lblD08.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblD08.Location = new System.Drawing.Point(273, 57);
            this.lblD08.Name = "lblD08";
            this.lblD08.Size = new System.Drawing.Size(37, 22);
            this.lblD08.TabIndex = 14;
            this.lblD08.Text = "08:";
            this.lblD08.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtD07
            // 
            this.txtD07.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.txtD07.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.txtD07.Location = new System.Drawing.Point(222, 56);
            this.txtD07.Name = "txtD07";
            this.txtD07.ReadOnly = true;
            this.txtD07.Size = new System.Drawing.Size(46, 26);
            this.txtD07.TabIndex = 13;
            this.txtD07.Text = "88.88";
            // 
            // lblD07
            // 
            this.lblD07.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblD07.AutoSize = true;
            this.lblD07.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblD07.Location = new System.Drawing.Point(182, 57);
            this.lblD07.Name = "lblD07";
            this.lblD07.Size = new System.Drawing.Size(37, 22);
            this.lblD07.TabIndex = 12;
            this.lblD07.Text = "07:";
            this.lblD07.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtD06
            // 
            this.txtD06.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.txtD06.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.txtD06.Location = new System.Drawing.Point(131, 56);
            this.txtD06.Name = "txtD06";
            this.txtD06.ReadOnly = true;
            this.txtD06.Size = new System.Drawing.Size(46, 26);
            this.txtD06.TabIndex = 11;
            this.txtD06.Text = "88.88";
            // 
            // lblD06
            // 
            this.lblD06.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblD06.AutoSize = true;
            this.lblD06.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblD06.Location = new System.Drawing.Point(92, 57);
            this.lblD06.Name = "lblD06";
            this.lblD06.Size = new System.Drawing.Size(37, 22);
            this.lblD06.TabIndex = 10;
            this.lblD06.Text = "06:";
            this.lblD06.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtD05
            // 
            this.txtD05.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.txtD05.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.txtD05.Location = new System.Drawing.Point(40, 56);
            this.txtD05.Name = "txtD05";
            this.txtD05.ReadOnly = true;
            this.txtD05.Size = new System.Drawing.Size(46, 26);
            this.txtD05.TabIndex = 9;
            this.txtD05.Text = "88.88";
            // 
            // lblD05
            // 
            this.lblD05.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblD05.AutoSize = true;
            this.lblD05.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblD05.Location = new System.Drawing.Point(1, 56);
            this.lblD05.Name = "lblD05";
            this.lblD05.Size = new System.Drawing.Size(37, 22);
            this.lblD05.TabIndex = 8;
            this.lblD05.Text = "05:";
            this.lblD05.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtD04
            // 
            this.txtD04.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.txtD04.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.txtD04.Location = new System.Drawing.Point(313, 25);
            this.txtD04.Name = "txtD04";
            this.txtD04.ReadOnly = true;
            this.txtD04.Size = new System.Drawing.Size(46, 26);
            this.txtD04.TabIndex = 7;
            this.txtD04.Text = "88.88";
            // 
            // lblD04
            // 
            this.lblD04.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblD04.AutoSize = true;
            this.lblD04.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblD04.Location = new System.Drawing.Point(273, 26);
            this.lblD04.Name = "lblD04";
            this.lblD04.Size = new System.Drawing.Size(37, 22);
            this.lblD04.TabIndex = 6;
            this.lblD04.Text = "04:";
            this.lblD04.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtD03
            // 
            this.txtD03.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.txtD03.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.txtD03.Location = new System.Drawing.Point(222, 25);
            this.txtD03.Name = "txtD03";
            this.txtD03.ReadOnly = true;
            this.txtD03.Size = new System.Drawing.Size(46, 26);
            this.txtD03.TabIndex = 5;
            this.txtD03.Text = "88.88";
            // 
            // lblD03
            // 
            this.lblD03.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblD03.AutoSize = true;
            this.lblD03.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblD03.Location = new System.Drawing.Point(182, 26);
            this.lblD03.Name = "lblD03";
            this.lblD03.Size = new System.Drawing.Size(37, 22);
            this.lblD03.TabIndex = 4;
            this.lblD03.Text = "03:";
            this.lblD03.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtD02
            // 
            this.txtD02.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.txtD02.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.txtD02.Location = new System.Drawing.Point(131, 25);
            this.txtD02.Name = "txtD02";
            this.txtD02.ReadOnly = true;
            this.txtD02.Size = new System.Drawing.Size(46, 26);
            this.txtD02.TabIndex = 3;
            this.txtD02.Text = "88.88";
            // 
            // lblD02
            // 
            this.lblD02.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblD02.AutoSize = true;
            this.lblD02.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblD02.Location = new System.Drawing.Point(92, 26);
            this.lblD02.Name = "lblD02";
            this.lblD02.Size = new System.Drawing.Size(37, 22);
            this.lblD02.TabIndex = 2;
            this.lblD02.Text = "02:";
            this.lblD02.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtD01
            // 
            this.txtD01.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.txtD01.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.txtD01.Location = new System.Drawing.Point(40, 25);
            this.txtD01.Name = "txtD01";
            this.txtD01.ReadOnly = true;
            this.txtD01.Size = new System.Drawing.Size(46, 26);
            this.txtD01.TabIndex = 1;
            this.txtD01.Text = "88.88";
            // 
            // lblD01
            // 
            this.lblD01.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblD01.AutoSize = true;
            this.lblD01.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblD01.Location = new System.Drawing.Point(1, 26);
            this.lblD01.Name = "lblD01";
            this.lblD01.Size = new System.Drawing.Size(37, 22);
            this.lblD01.TabIndex = 0;
            this.lblD01.Text = "01:";
            this.lblD01.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtPlateComments_02
            // 
            this.txtPlateComments_02.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtPlateComments_02.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.txtPlateComments_02.Location = new System.Drawing.Point(6, 81);
            this.txtPlateComments_02.Multiline = true;
            this.txtPlateComments_02.Name = "txtPlateComments_02";
            this.txtPlateComments_02.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtPlateComments_02.Size = new System.Drawing.Size(365, 67);
            this.txtPlateComments_02.TabIndex = 3;
            // 
            // lblPlateComments_02
            // 
            this.lblPlateComments_02.AutoSize = true;
            this.lblPlateComments_02.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblPlateComments_02.Location = new System.Drawing.Point(24, 56);
            this.lblPlateComments_02.Name = "lblPlateComments_02";
            this.lblPlateComments_02.Size = new System.Drawing.Size(151, 22);
            this.lblPlateComments_02.TabIndex = 2;
            this.lblPlateComments_02.Text = "Plate Comments";
            this.lblPlateComments_02.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtPlateId_02
            // 
            this.txtPlateId_02.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtPlateId_02.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.txtPlateId_02.Location = new System.Drawing.Point(6, 28);
            this.txtPlateId_02.Name = "txtPlateId_02";
            this.txtPlateId_02.Size = new System.Drawing.Size(365, 26);
            this.txtPlateId_02.TabIndex = 1;
            this.txtPlateId_02.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblPlateId_02
            // 
            this.lblPlateId_02.AutoSize = true;
            this.lblPlateId_02.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblPlateId_02.Location = new System.Drawing.Point(24, 3);
            this.lblPlateId_02.Name = "lblPlateId_02";
            this.lblPlateId_02.Size = new System.Drawing.Size(75, 22);
            this.lblPlateId_02.TabIndex = 0;
            this.lblPlateId_02.Text = "Plate Id";
            this.lblPlateId_02.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tabRemote
            // 
            this.tabRemote.Controls.Add(this.gbWorksheetManagement);
            this.tabRemote.Controls.Add(this.gbRemoteInputMode);
            this.tabRemote.Controls.Add(this.chkRemoteInputEnabled);
            this.tabRemote.Location = new System.Drawing.Point(4, 22);
            this.tabRemote.Name = "tabRemote";
            this.tabRemote.Padding = new System.Windows.Forms.Padding(3);
            this.tabRemote.Size = new System.Drawing.Size(374, 462);
            this.tabRemote.TabIndex = 2;
            this.tabRemote.Text = "Remote";
            this.tabRemote.UseVisualStyleBackColor = true;
            // 
            // gbWorksheetManagement
            // 
            this.gbWorksheetManagement.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.gbWorksheetManagement.Controls.Add(this.lblWorksheetName);
            this.gbWorksheetManagement.Controls.Add(this.dgWorksheet);
            this.gbWorksheetManagement.Controls.Add(this.btnDelete);
            this.gbWorksheetManagement.Controls.Add(this.btnExportWorksheet);
            this.gbWorksheetManagement.Controls.Add(this.btnImportWorksheet);
            this.gbWorksheetManagement.Controls.Add(this.btnEditWorksheet);
            this.gbWorksheetManagement.Controls.Add(this.btnCreateWorksheet);
            this.gbWorksheetManagement.Controls.Add(this.btnReadWorksheet);
            this.gbWorksheetManagement.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.gbWorksheetManagement.Location = new System.Drawing.Point(6, 119);
            this.gbWorksheetManagement.Name = "gbWorksheetManagement";
            this.gbWorksheetManagement.Size = new System.Drawing.Size(364, 339);
            this.gbWorksheetManagement.TabIndex = 2;
            this.gbWorksheetManagement.TabStop = false;
            this.gbWorksheetManagement.Text = "Worksheet management";
            // 
            // lblWorksheetName
            // 
            this.lblWorksheetName.Location = new System.Drawing.Point(6, 217);
            this.lblWorksheetName.Name = "lblWorksheetName";
            this.lblWorksheetName.Size = new System.Drawing.Size(179, 25);
            this.lblWorksheetName.TabIndex = 6;
            this.lblWorksheetName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dgWorksheet
            // 
            this.dgWorksheet.AllowUserToAddRows = false;
            this.dgWorksheet.AllowUserToDeleteRows = false;
            this.dgWorksheet.AllowUserToOrderColumns = true;
            alternatingRowsStyle.BackColor = System.Drawing.Color.Gainsboro;
            this.dgWorksheet.AlternatingRowsDefaultCellStyle = alternatingRowsStyle;
            this.dgWorksheet.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.dgWorksheet.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgWorksheet.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgWorksheet.BackgroundColor = System.Drawing.Color.LightGray;
            this.dgWorksheet.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgWorksheet.Location = new System.Drawing.Point(6, 245);
            this.dgWorksheet.Name = "dgWorksheet";
            this.dgWorksheet.ReadOnly = true;
            rowHeadersStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            rowHeadersStyle.BackColor = System.Drawing.Color.LightGray;
            rowHeadersStyle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            rowHeadersStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            rowHeadersStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            rowHeadersStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            rowHeadersStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgWorksheet.RowHeadersDefaultCellStyle = rowHeadersStyle;
            this.dgWorksheet.RowHeadersVisible = false;
            rowsStyle.BackColor = System.Drawing.Color.LightGray;
            this.dgWorksheet.RowsDefaultCellStyle = rowsStyle;
            this.dgWorksheet.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgWorksheet.Size = new System.Drawing.Size(350, 87);
            this.dgWorksheet.TabIndex = 7;
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.btnDelete.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnDelete.Location = new System.Drawing.Point(6, 90);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(352, 26);
            this.btnDelete.TabIndex = 2;
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnExportWorksheet
            // 
            this.btnExportWorksheet.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.btnExportWorksheet.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnExportWorksheet.Location = new System.Drawing.Point(6, 188);
            this.btnExportWorksheet.Name = "btnExportWorksheet";
            this.btnExportWorksheet.Size = new System.Drawing.Size(352, 26);
            this.btnExportWorksheet.TabIndex = 5;
            this.btnExportWorksheet.Text = "Export data";
            this.btnExportWorksheet.UseVisualStyleBackColor = true;
            this.btnExportWorksheet.Click += new System.EventHandler(this.btnExportWorksheet_Click);
            // 
            // btnImportWorksheet
            // 
            this.btnImportWorksheet.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.btnImportWorksheet.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnImportWorksheet.Location = new System.Drawing.Point(6, 155);
            this.btnImportWorksheet.Name = "btnImportWorksheet";
            this.btnImportWorksheet.Size = new System.Drawing.Size(352, 26);
            this.btnImportWorksheet.TabIndex = 4;
            this.btnImportWorksheet.Text = "Import";
            this.btnImportWorksheet.UseVisualStyleBackColor = true;
            this.btnImportWorksheet.Click += new System.EventHandler(this.btnImportWorksheet_Click);
            // 
            // btnEditWorksheet
            // 
            this.btnEditWorksheet.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.btnEditWorksheet.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnEditWorksheet.Location = new System.Drawing.Point(6, 123);
            this.btnEditWorksheet.Name = "btnEditWorksheet";
            this.btnEditWorksheet.Size = new System.Drawing.Size(352, 26);
            this.btnEditWorksheet.TabIndex = 3;
            this.btnEditWorksheet.Text = "Edit";
            this.btnEditWorksheet.UseVisualStyleBackColor = true;
            this.btnEditWorksheet.Click += new System.EventHandler(this.btnEditWorksheet_Click);
            // 
            // btnCreateWorksheet
            // 
            this.btnCreateWorksheet.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.btnCreateWorksheet.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnCreateWorksheet.Location = new System.Drawing.Point(6, 58);
            this.btnCreateWorksheet.Name = "btnCreateWorksheet";
            this.btnCreateWorksheet.Size = new System.Drawing.Size(352, 26);
            this.btnCreateWorksheet.TabIndex = 1;
            this.btnCreateWorksheet.Text = "Create";
            this.btnCreateWorksheet.UseVisualStyleBackColor = true;
            this.btnCreateWorksheet.Click += new System.EventHandler(this.btnCreateWorksheet_Click);
            // 
            // btnReadWorksheet
            // 
            this.btnReadWorksheet.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.btnReadWorksheet.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnReadWorksheet.Location = new System.Drawing.Point(6, 25);
            this.btnReadWorksheet.Name = "btnReadWorksheet";
            this.btnReadWorksheet.Size = new System.Drawing.Size(352, 26);
            this.btnReadWorksheet.TabIndex = 0;
            this.btnReadWorksheet.Text = "Read worksheet";
            this.btnReadWorksheet.UseVisualStyleBackColor = true;
            this.btnReadWorksheet.Click += new System.EventHandler(this.btnReadWorksheet_Click);
            // 
            // gbRemoteInputMode
            // 
            this.gbRemoteInputMode.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.gbRemoteInputMode.Controls.Add(this.rbWorksheet);
            this.gbRemoteInputMode.Controls.Add(this.rbInputFolder);
            this.gbRemoteInputMode.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.gbRemoteInputMode.Location = new System.Drawing.Point(6, 37);
            this.gbRemoteInputMode.Name = "gbRemoteInputMode";
            this.gbRemoteInputMode.Size = new System.Drawing.Size(364, 75);
            this.gbRemoteInputMode.TabIndex = 1;
            this.gbRemoteInputMode.TabStop = false;
            this.gbRemoteInputMode.Text = "Remote Input Mode";
            // 
            // rbWorksheet
            // 
            this.rbWorksheet.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.rbWorksheet.AutoSize = true;
            this.rbWorksheet.Checked = true;
            this.rbWorksheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.rbWorksheet.Location = new System.Drawing.Point(8, 50);
            this.rbWorksheet.Name = "rbWorksheet";
            this.rbWorksheet.Size = new System.Drawing.Size(83, 19);
            this.rbWorksheet.TabIndex = 1;
            this.rbWorksheet.TabStop = true;
            this.rbWorksheet.Text = "Worksheet";
            this.rbWorksheet.UseVisualStyleBackColor = true;
            // 
            // rbInputFolder
            // 
            this.rbInputFolder.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.rbInputFolder.AutoSize = true;
            this.rbInputFolder.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.rbInputFolder.Location = new System.Drawing.Point(8, 25);
            this.rbInputFolder.Name = "rbInputFolder";
            this.rbInputFolder.Size = new System.Drawing.Size(90, 19);
            this.rbInputFolder.TabIndex = 0;
            this.rbInputFolder.Text = "Input Folder";
            this.rbInputFolder.UseVisualStyleBackColor = true;
            // 
            // chkRemoteInputEnabled
            // 
            this.chkRemoteInputEnabled.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.chkRemoteInputEnabled.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.chkRemoteInputEnabled.Location = new System.Drawing.Point(6, 6);
            this.chkRemoteInputEnabled.Name = "chkRemoteInputEnabled";
            this.chkRemoteInputEnabled.Size = new System.Drawing.Size(364, 24);
            this.chkRemoteInputEnabled.TabIndex = 0;
            this.chkRemoteInputEnabled.Text = "Remote input enabled";
            this.chkRemoteInputEnabled.UseVisualStyleBackColor = true;
            // 
            // tlpButtons
            // 
            this.tlpButtons.BackColor = System.Drawing.Color.White;
            this.tlpButtons.ColumnCount = 4;
            this.tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpButtons.Controls.Add(this.btnRecipeSettings, 3, 0);
            this.tlpButtons.Controls.Add(this.btnDiscardResults, 2, 0);
            this.tlpButtons.Controls.Add(this.btnAcceptResults, 1, 0);
            this.tlpButtons.Controls.Add(this.btnPlay, 0, 0);
            this.tlpButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tlpButtons.Location = new System.Drawing.Point(0, 699);
            this.tlpButtons.Name = "tlpButtons";
            this.tlpButtons.RowCount = 1;
            this.tlpButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpButtons.Size = new System.Drawing.Size(388, 48);
            this.tlpButtons.TabIndex = 3;
            // 
            // btnRecipeSettings
            // 
            this.btnRecipeSettings.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnRecipeSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnRecipeSettings.FlatAppearance.BorderSize = 0;
            this.btnRecipeSettings.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRecipeSettings.Image = global::Halos.Properties.Resources.SettingsImg;
            this.btnRecipeSettings.Location = new System.Drawing.Point(294, 3);
            this.btnRecipeSettings.Name = "btnRecipeSettings";
            this.btnRecipeSettings.Size = new System.Drawing.Size(91, 42);
            this.btnRecipeSettings.TabIndex = 3;
            this.btnRecipeSettings.UseVisualStyleBackColor = true;
            this.btnRecipeSettings.Click += new System.EventHandler(this.btnSettings_Click);
            // 
            // btnDiscardResults
            // 
            this.btnDiscardResults.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnDiscardResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnDiscardResults.FlatAppearance.BorderSize = 0;
            this.btnDiscardResults.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDiscardResults.Image = global::Halos.Properties.Resources.DiscardImg;
            this.btnDiscardResults.Location = new System.Drawing.Point(197, 3);
            this.btnDiscardResults.Name = "btnDiscardResults";
            this.btnDiscardResults.Size = new System.Drawing.Size(91, 42);
            this.btnDiscardResults.TabIndex = 2;
            this.btnDiscardResults.UseVisualStyleBackColor = true;
            this.btnDiscardResults.Click += new System.EventHandler(this.btnDiscardResults_Click);
            // 
            // btnAcceptResults
            // 
            this.btnAcceptResults.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnAcceptResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnAcceptResults.FlatAppearance.BorderSize = 0;
            this.btnAcceptResults.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAcceptResults.Image = global::Halos.Properties.Resources.AcceptImg;
            this.btnAcceptResults.Location = new System.Drawing.Point(100, 3);
            this.btnAcceptResults.Name = "btnAcceptResults";
            this.btnAcceptResults.Size = new System.Drawing.Size(91, 42);
            this.btnAcceptResults.TabIndex = 1;
            this.btnAcceptResults.UseVisualStyleBackColor = true;
            this.btnAcceptResults.Click += new System.EventHandler(this.btnAcceptResults_Click);
            // 
            // btnPlay
            // 
            this.btnPlay.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnPlay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnPlay.FlatAppearance.BorderSize = 0;
            this.btnPlay.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPlay.Image = global::Halos.Properties.Resources.PlayImg;
            this.btnPlay.Location = new System.Drawing.Point(3, 3);
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.Size = new System.Drawing.Size(91, 42);
            this.btnPlay.TabIndex = 0;
            this.btnPlay.UseVisualStyleBackColor = true;
            this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
            // 
            // ctrlHalosProcess
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tlpButtons);
            this.Controls.Add(this.tabCtrlHalosProcess);
            this.Controls.Add(this.lblHalosProcess);
            this.Controls.Add(this.btnClose);
            this.Name = "ctrlHalosProcess";
            this.Size = new System.Drawing.Size(388, 747);
            this.tabCtrlHalosProcess.ResumeLayout(false);
            this.tabOperationData.ResumeLayout(false);
            this.tabOperationData.PerformLayout();
            this.gbResultGroup.ResumeLayout(false);
            this.tabResults.ResumeLayout(false);
            this.tabResults.PerformLayout();
            this.gbInputValues.ResumeLayout(false);
            this.gbInputValues.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbThreshold)).EndInit();
            this.gbDiameters.ResumeLayout(false);
            this.gbDiameters.PerformLayout();
            this.tabRemote.ResumeLayout(false);
            this.gbWorksheetManagement.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgWorksheet)).EndInit();
            this.gbRemoteInputMode.ResumeLayout(false);
            this.gbRemoteInputMode.PerformLayout();
            this.tlpButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label lblHalosProcess;
        private System.Windows.Forms.TabControl tabCtrlHalosProcess;
        private System.Windows.Forms.TabPage tabOperationData;
        private System.Windows.Forms.Label lblPlateId_01;
        private System.Windows.Forms.TextBox txtPlateId_01;
        private System.Windows.Forms.Label lblPlateComments_01;
        private System.Windows.Forms.TextBox txtPlateComments_01;
        private System.Windows.Forms.Label lblRecipe;
        private System.Windows.Forms.ComboBox cmbRecipe;
        private System.Windows.Forms.Label lblRecipeComments;
        private System.Windows.Forms.TextBox txtRecipeComments;
        private System.Windows.Forms.GroupBox gbResultGroup;
        private System.Windows.Forms.ComboBox cmbResultGroups;
        private System.Windows.Forms.Button btnManageResultGroups;
        private System.Windows.Forms.TabPage tabResults;
        private System.Windows.Forms.Label lblPlateId_02;
        private System.Windows.Forms.TextBox txtPlateId_02;
        private System.Windows.Forms.Label lblPlateComments_02;
        private System.Windows.Forms.TextBox txtPlateComments_02;
        private System.Windows.Forms.GroupBox gbDiameters;
        private System.Windows.Forms.Label lblD01;
        private System.Windows.Forms.TextBox txtD01;
        private System.Windows.Forms.Label lblD02;
        private System.Windows.Forms.TextBox txtD02;
        private System.Windows.Forms.Label lblD03;
        private System.Windows.Forms.TextBox txtD03;
        private System.Windows.Forms.Label lblD04;
        private System.Windows.Forms.TextBox txtD04;
        private System.Windows.Forms.Label lblD05;
        private System.Windows.Forms.TextBox txtD05;
        private System.Windows.Forms.Label lblD06;
        private System.Windows.Forms.TextBox txtD06;
        private System.Windows.Forms.Label lblD07;
        private System.Windows.Forms.TextBox txtD07;
        private System.Windows.Forms.Label lblD08;
        private System.Windows.Forms.TextBox txtD08;
        private System.Windows.Forms.GroupBox gbInputValues;
        private System.Windows.Forms.Label lblThreshold;
        private System.Windows.Forms.TrackBar tbThreshold;
        private System.Windows.Forms.Button btnSaveChanges;
        private System.Windows.Forms.Button btnDiscardChanges;
        private System.Windows.Forms.TabPage tabRemote;
        private System.Windows.Forms.CheckBox chkRemoteInputEnabled;
        private System.Windows.Forms.GroupBox gbRemoteInputMode;
        private System.Windows.Forms.RadioButton rbInputFolder;
        private System.Windows.Forms.RadioButton rbWorksheet;
        private System.Windows.Forms.GroupBox gbWorksheetManagement;
        private System.Windows.Forms.Button btnReadWorksheet;
        private System.Windows.Forms.Button btnCreateWorksheet;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnEditWorksheet;
        private System.Windows.Forms.Button btnImportWorksheet;
        private System.Windows.Forms.Button btnExportWorksheet;
        private System.Windows.Forms.Label lblWorksheetName;
        private System.Windows.Forms.DataGridView dgWorksheet;
        private System.Windows.Forms.TableLayoutPanel tlpButtons;
        private System.Windows.Forms.Button btnPlay;
        private System.Windows.Forms.Button btnAcceptResults;
        private System.Windows.Forms.Button btnDiscardResults;
        private System.Windows.Forms.Button btnRecipeSettings;
    }
}
