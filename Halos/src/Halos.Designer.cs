namespace Halos
{
    partial class Halos
    {
        private static Halos _instance;

        /// <summary>
        /// Save-dialog filter entries; their order gives FilterIndex 1 Excel, 2 list-separated, 3 text.
        /// </summary>
        private static readonly string[] FileTypes = new string[]
        {
            "Excel (*.xlsx)|*.xlsx",
            "CSV (*.csv)|*.csv",
            "Text (*.txt)|*.txt"
        };

        /// <summary>
        /// Save-dialog filter entries for the potency test export: 1 list-separated, 2 tab-separated.
        /// </summary>
        private static readonly string[] FileTypesForAntibioticPotencyTestExport = new string[]
        {
            "CSV (*.csv)|*.csv",
            "Text (*.txt)|*.txt"
        };

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Applies the splitter positions saved as fractions of the window size, then lets the
        /// SplitterMoved handlers save later moves.
        /// </summary>
        private void ResizePanels()
        {
            float fraction;
            if (float.TryParse(_context.Configuration.GetValue("VerticalSplitDistance"), out fraction) && fraction > 0 && fraction < 1)
            {
                splitContainerAll.SplitterDistance = (int)(fraction * this.Width);
            }
            if (float.TryParse(_context.Configuration.GetValue("HorizontalSplitDistance"), out fraction) && fraction > 0 && fraction < 1)
            {
                splitContainerImageAndData.SplitterDistance = (int)(fraction * this.Height);
            }
            _resizePanels = true;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splitContainerAll = new System.Windows.Forms.SplitContainer();
            this.splitContainerImageAndData = new System.Windows.Forms.SplitContainer();
            this.btnImagePanel = new System.Windows.Forms.Button();
            this.pbImageView = new System.Windows.Forms.PictureBox();
            this.btnDataPanel = new System.Windows.Forms.Button();
            this.dgvDataView = new System.Windows.Forms.DataGridView();
            this.btnControlPanel = new System.Windows.Forms.Button();
            this.btnHalosProcess = new System.Windows.Forms.Button();
            this.btnVerification = new System.Windows.Forms.Button();
            this.btnCalibration = new System.Windows.Forms.Button();
            this.btnViewResults = new System.Windows.Forms.Button();
            this.btnPharmacopeia = new System.Windows.Forms.Button();
            this.btnUsersManagement = new System.Windows.Forms.Button();
            this.btnEnvironment = new System.Windows.Forms.Button();
            this.btnAbout = new System.Windows.Forms.Button();
            this.btnLogout = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerAll)).BeginInit();
            this.splitContainerAll.Panel1.SuspendLayout();
            this.splitContainerAll.Panel2.SuspendLayout();
            this.splitContainerAll.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerImageAndData)).BeginInit();
            this.splitContainerImageAndData.Panel1.SuspendLayout();
            this.splitContainerImageAndData.Panel2.SuspendLayout();
            this.splitContainerImageAndData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbImageView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDataView)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainerAll
            // 
            this.splitContainerAll.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerAll.Location = new System.Drawing.Point(0, 0);
            this.splitContainerAll.Name = "splitContainerAll";
            this.splitContainerAll.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.splitContainerAll.Panel1.Controls.Add(this.splitContainerImageAndData);
            this.splitContainerAll.Panel2.Controls.Add(this.btnLogout);
            this.splitContainerAll.Panel2.Controls.Add(this.btnAbout);
            this.splitContainerAll.Panel2.Controls.Add(this.btnEnvironment);
            this.splitContainerAll.Panel2.Controls.Add(this.btnUsersManagement);
            this.splitContainerAll.Panel2.Controls.Add(this.btnPharmacopeia);
            this.splitContainerAll.Panel2.Controls.Add(this.btnViewResults);
            this.splitContainerAll.Panel2.Controls.Add(this.btnCalibration);
            this.splitContainerAll.Panel2.Controls.Add(this.btnVerification);
            this.splitContainerAll.Panel2.Controls.Add(this.btnHalosProcess);
            this.splitContainerAll.Panel2.Controls.Add(this.btnControlPanel);
            this.splitContainerAll.Panel2MinSize = 300;
            this.splitContainerAll.Size = new System.Drawing.Size(1184, 761);
            this.splitContainerAll.SplitterDistance = 800;
            this.splitContainerAll.TabIndex = 0;
            // 
            // splitContainerImageAndData
            // 
            this.splitContainerImageAndData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerImageAndData.Location = new System.Drawing.Point(0, 0);
            this.splitContainerImageAndData.Name = "splitContainerImageAndData";
            this.splitContainerImageAndData.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainerImageAndData.Panel1.Controls.Add(this.pbImageView);
            this.splitContainerImageAndData.Panel1.Controls.Add(this.btnImagePanel);
            this.splitContainerImageAndData.Panel2.Controls.Add(this.dgvDataView);
            this.splitContainerImageAndData.Panel2.Controls.Add(this.btnDataPanel);
            this.splitContainerImageAndData.Size = new System.Drawing.Size(800, 761);
            this.splitContainerImageAndData.SplitterDistance = 480;
            this.splitContainerImageAndData.TabIndex = 0;
            // 
            // btnImagePanel
            // 
            this.btnImagePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnImagePanel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnImagePanel.Name = "btnImagePanel";
            this.btnImagePanel.Size = new System.Drawing.Size(800, 26);
            this.btnImagePanel.TabIndex = 0;
            this.btnImagePanel.TabStop = false;
            this.btnImagePanel.Text = "Image panel";
            this.btnImagePanel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnImagePanel.UseVisualStyleBackColor = true;
            // 
            // pbImageView
            // 
            this.pbImageView.BackColor = System.Drawing.Color.Black;
            this.pbImageView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbImageView.Name = "pbImageView";
            this.pbImageView.TabIndex = 1;
            this.pbImageView.TabStop = false;
            // 
            // btnDataPanel
            // 
            this.btnDataPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnDataPanel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDataPanel.Name = "btnDataPanel";
            this.btnDataPanel.Size = new System.Drawing.Size(800, 26);
            this.btnDataPanel.TabIndex = 0;
            this.btnDataPanel.TabStop = false;
            this.btnDataPanel.Text = "Data panel";
            this.btnDataPanel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDataPanel.UseVisualStyleBackColor = true;
            // 
            // dgvDataView
            // 
            this.dgvDataView.AllowUserToAddRows = false;
            this.dgvDataView.AllowUserToDeleteRows = false;
            this.dgvDataView.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvDataView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvDataView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvDataView.Name = "dgvDataView";
            this.dgvDataView.ReadOnly = true;
            this.dgvDataView.RowHeadersVisible = false;
            this.dgvDataView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvDataView.TabIndex = 1;
            // 
            // btnControlPanel
            // 
            this.btnControlPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnControlPanel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnControlPanel.Location = new System.Drawing.Point(0, 0);
            this.btnControlPanel.Name = "btnControlPanel";
            this.btnControlPanel.Size = new System.Drawing.Size(380, 26);
            this.btnControlPanel.TabIndex = 0;
            this.btnControlPanel.TabStop = false;
            this.btnControlPanel.Text = "Control panel";
            this.btnControlPanel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnControlPanel.UseVisualStyleBackColor = true;
            // 
            // btnHalosProcess
            // 
            this.btnHalosProcess.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnHalosProcess.Location = new System.Drawing.Point(20, 40);
            this.btnHalosProcess.Name = "btnHalosProcess";
            this.btnHalosProcess.Size = new System.Drawing.Size(340, 48);
            this.btnHalosProcess.TabIndex = 1;
            this.btnHalosProcess.Text = "Process halos";
            this.btnHalosProcess.UseVisualStyleBackColor = true;
            this.btnHalosProcess.Click += new System.EventHandler(this.btnHalosProcess_Click);
            // 
            // btnVerification
            // 
            this.btnVerification.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnVerification.Location = new System.Drawing.Point(20, 96);
            this.btnVerification.Name = "btnVerification";
            this.btnVerification.Size = new System.Drawing.Size(340, 48);
            this.btnVerification.TabIndex = 2;
            this.btnVerification.Text = "Verification";
            this.btnVerification.UseVisualStyleBackColor = true;
            this.btnVerification.Click += new System.EventHandler(this.btnVerification_Click);
            // 
            // btnCalibration
            // 
            this.btnCalibration.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCalibration.Location = new System.Drawing.Point(20, 152);
            this.btnCalibration.Name = "btnCalibration";
            this.btnCalibration.Size = new System.Drawing.Size(340, 48);
            this.btnCalibration.TabIndex = 3;
            this.btnCalibration.Text = "Calibration";
            this.btnCalibration.UseVisualStyleBackColor = true;
            this.btnCalibration.Click += new System.EventHandler(this.btnCalibration_Click);
            // 
            // btnViewResults
            // 
            this.btnViewResults.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnViewResults.Location = new System.Drawing.Point(20, 208);
            this.btnViewResults.Name = "btnViewResults";
            this.btnViewResults.Size = new System.Drawing.Size(340, 48);
            this.btnViewResults.TabIndex = 4;
            this.btnViewResults.Text = "View results";
            this.btnViewResults.UseVisualStyleBackColor = true;
            this.btnViewResults.Click += new System.EventHandler(this.btnViewResults_Click);
            // 
            // btnPharmacopeia
            // 
            this.btnPharmacopeia.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPharmacopeia.Location = new System.Drawing.Point(20, 264);
            this.btnPharmacopeia.Name = "btnPharmacopeia";
            this.btnPharmacopeia.Size = new System.Drawing.Size(340, 48);
            this.btnPharmacopeia.TabIndex = 5;
            this.btnPharmacopeia.Text = "Antibiotic potency test";
            this.btnPharmacopeia.UseVisualStyleBackColor = true;
            this.btnPharmacopeia.Click += new System.EventHandler(this.btnPharmacopeia_Click);
            // 
            // btnUsersManagement
            // 
            this.btnUsersManagement.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUsersManagement.Location = new System.Drawing.Point(20, 320);
            this.btnUsersManagement.Name = "btnUsersManagement";
            this.btnUsersManagement.Size = new System.Drawing.Size(340, 48);
            this.btnUsersManagement.TabIndex = 6;
            this.btnUsersManagement.Text = "Users management";
            this.btnUsersManagement.UseVisualStyleBackColor = true;
            this.btnUsersManagement.Click += new System.EventHandler(this.btnUsersManagement_Click);
            // 
            // btnEnvironment
            // 
            this.btnEnvironment.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEnvironment.Location = new System.Drawing.Point(20, 376);
            this.btnEnvironment.Name = "btnEnvironment";
            this.btnEnvironment.Size = new System.Drawing.Size(340, 48);
            this.btnEnvironment.TabIndex = 7;
            this.btnEnvironment.Text = "Environment";
            this.btnEnvironment.UseVisualStyleBackColor = true;
            this.btnEnvironment.Click += new System.EventHandler(this.btnEnvironment_Click);
            // 
            // btnAbout
            // 
            this.btnAbout.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAbout.Location = new System.Drawing.Point(20, 640);
            this.btnAbout.Name = "btnAbout";
            this.btnAbout.Size = new System.Drawing.Size(340, 40);
            this.btnAbout.TabIndex = 8;
            this.btnAbout.Text = "About";
            this.btnAbout.UseVisualStyleBackColor = true;
            // 
            // btnLogout
            // 
            this.btnLogout.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLogout.Location = new System.Drawing.Point(20, 688);
            this.btnLogout.Name = "btnLogout";
            this.btnLogout.Size = new System.Drawing.Size(340, 48);
            this.btnLogout.TabIndex = 9;
            this.btnLogout.Text = "Logout";
            this.btnLogout.UseVisualStyleBackColor = true;
            this.btnLogout.Click += new System.EventHandler(this.btnLogout_Click);
            // 
            // Halos
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1184, 761);
            this.Controls.Add(this.splitContainerAll);
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "Halos";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Halos";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Halos_FormClosing);
            this.splitContainerAll.Panel1.ResumeLayout(false);
            this.splitContainerAll.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerAll)).EndInit();
            this.splitContainerAll.ResumeLayout(false);
            this.splitContainerImageAndData.Panel1.ResumeLayout(false);
            this.splitContainerImageAndData.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerImageAndData)).EndInit();
            this.splitContainerImageAndData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbImageView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDataView)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
