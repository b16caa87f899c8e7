namespace Halos.UserControls.AuxiliaryForms
{
    partial class frmPharmacopoeia
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label lblTestName;
        private System.Windows.Forms.TextBox txtTestName;
        private System.Windows.Forms.Label lblComment01;
        private System.Windows.Forms.TextBox txtComment01;
        private System.Windows.Forms.Label lblComment02;
        private System.Windows.Forms.TextBox txtComment02;
        private System.Windows.Forms.Label lblComment03;
        private System.Windows.Forms.TextBox txtComment03;
        private System.Windows.Forms.Label lblReferencePosition;
        private System.Windows.Forms.ComboBox cmbReferencePosition;
        private System.Windows.Forms.Label lblNRepetitions;
        private System.Windows.Forms.NumericUpDown nudNRepetitions;
        private System.Windows.Forms.Label lblNUnknowns;
        private System.Windows.Forms.NumericUpDown nudNUnknowns;

        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.DataGridViewTextBoxColumn StandardId;
        private System.Windows.Forms.DataGridViewTextBoxColumn Concentration;
        private System.Windows.Forms.DataGridViewCheckBoxColumn IsReference;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Enabled;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
        private System.Windows.Forms.DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn2;

        /// <summary>
        /// Clean garbarge that is not being used.
        /// </summary>
        /// <param name="disposing">True if resources are managed object, otherwise false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de Windows Forms

        /// <summary>
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido del método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTestName = new System.Windows.Forms.Label();
            this.txtTestName = new System.Windows.Forms.TextBox();
            this.lblComment01 = new System.Windows.Forms.Label();
            this.txtComment01 = new System.Windows.Forms.TextBox();
            this.lblComment02 = new System.Windows.Forms.Label();
            this.txtComment02 = new System.Windows.Forms.TextBox();
            this.lblComment03 = new System.Windows.Forms.Label();
            this.txtComment03 = new System.Windows.Forms.TextBox();
            this.lblReferencePosition = new System.Windows.Forms.Label();
            this.cmbReferencePosition = new System.Windows.Forms.ComboBox();
            this.lblNRepetitions = new System.Windows.Forms.Label();
            this.nudNRepetitions = new System.Windows.Forms.NumericUpDown();
            this.lblNUnknowns = new System.Windows.Forms.Label();
            this.nudNUnknowns = new System.Windows.Forms.NumericUpDown();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.StandardId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Concentration = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IsReference = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Enabled = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.btnNext = new System.Windows.Forms.Button();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewCheckBoxColumn1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewCheckBoxColumn2 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.nudNRepetitions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNUnknowns)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTestName
            // 
            this.lblTestName.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTestName.Location = new System.Drawing.Point(12, 16);
            this.lblTestName.Name = "lblTestName";
            this.lblTestName.Size = new System.Drawing.Size(218, 23);
            this.lblTestName.TabIndex = 0;
            this.lblTestName.Text = "Test Name:";
            this.lblTestName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTestName
            // 
            this.txtTestName.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTestName.Location = new System.Drawing.Point(236, 12);
            this.txtTestName.Name = "txtTestName";
            this.txtTestName.Size = new System.Drawing.Size(170, 31);
            this.txtTestName.TabIndex = 1;
            this.txtTestName.TextChanged += new System.EventHandler(this.txtTestName_TextChanged);
            // 
            // lblComment01
            // 
            this.lblComment01.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblComment01.Location = new System.Drawing.Point(12, 53);
            this.lblComment01.Name = "lblComment01";
            this.lblComment01.Size = new System.Drawing.Size(218, 23);
            this.lblComment01.TabIndex = 2;
            this.lblComment01.Text = "Comment 01:";
            this.lblComment01.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtComment01
            // 
            this.txtComment01.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtComment01.Location = new System.Drawing.Point(236, 49);
            this.txtComment01.Name = "txtComment01";
            this.txtComment01.Size = new System.Drawing.Size(170, 31);
            this.txtComment01.TabIndex = 3;
            this.txtComment01.TextChanged += new System.EventHandler(this.txtComment01_TextChanged);
            // 
            // lblComment02
            // 
            this.lblComment02.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblComment02.Location = new System.Drawing.Point(12, 90);
            this.lblComment02.Name = "lblComment02";
            this.lblComment02.Size = new System.Drawing.Size(218, 23);
            this.lblComment02.TabIndex = 4;
            this.lblComment02.Text = "Comment 02:";
            this.lblComment02.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtComment02
            // 
            this.txtComment02.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtComment02.Location = new System.Drawing.Point(236, 86);
            this.txtComment02.Name = "txtComment02";
            this.txtComment02.Size = new System.Drawing.Size(170, 31);
            this.txtComment02.TabIndex = 5;
            this.txtComment02.TextChanged += new System.EventHandler(this.txtComment02_TextChanged);
            // 
            // lblComment03
            // 
            this.lblComment03.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblComment03.Location = new System.Drawing.Point(12, 127);
            this.lblComment03.Name = "lblComment03";
            this.lblComment03.Size = new System.Drawing.Size(218, 23);
            this.lblComment03.TabIndex = 6;
            this.lblComment03.Text = "Comment 03:";
            this.lblComment03.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtComment03
            // 
            this.txtComment03.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtComment03.Location = new System.Drawing.Point(236, 123);
            this.txtComment03.Name = "txtComment03";
            this.txtComment03.Size = new System.Drawing.Size(170, 31);
            this.txtComment03.TabIndex = 7;
            this.txtComment03.TextChanged += new System.EventHandler(this.txtComment03_TextChanged);
            // 
            // lblReferencePosition
            // 
            this.lblReferencePosition.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblReferencePosition.Location = new System.Drawing.Point(12, 164);
            this.lblReferencePosition.Name = "lblReferencePosition";
            this.lblReferencePosition.Size = new System.Drawing.Size(218, 23);
            this.lblReferencePosition.TabIndex = 8;
            this.lblReferencePosition.Text = "Ref. Positions:";
            this.lblReferencePosition.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbReferencePosition
            // 
            this.cmbReferencePosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbReferencePosition.Enabled = false;
            this.cmbReferencePosition.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbReferencePosition.FormattingEnabled = true;
            this.cmbReferencePosition.Items.AddRange(new object[] {
            "1,3,5",
            "2,4,6"});
            this.cmbReferencePosition.Location = new System.Drawing.Point(236, 160);
            this.cmbReferencePosition.Name = "cmbReferencePosition";
            this.cmbReferencePosition.Size = new System.Drawing.Size(170, 33);
            this.cmbReferencePosition.TabIndex = 9;
            // 
            // lblNRepetitions
            // 
            this.lblNRepetitions.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNRepetitions.Location = new System.Drawing.Point(12, 202);
            this.lblNRepetitions.Name = "lblNRepetitions";
            this.lblNRepetitions.Size = new System.Drawing.Size(218, 23);
            this.lblNRepetitions.TabIndex = 10;
            this.lblNRepetitions.Text = "N. Repetitions:";
            this.lblNRepetitions.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudNRepetitions
            // 
            this.nudNRepetitions.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nudNRepetitions.Location = new System.Drawing.Point(236, 199);
            this.nudNRepetitions.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudNRepetitions.Name = "nudNRepetitions";
            this.nudNRepetitions.Size = new System.Drawing.Size(170, 31);
            this.nudNRepetitions.TabIndex = 11;
            this.nudNRepetitions.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudNRepetitions.TextChanged += new System.EventHandler(this.nudNRepetitions_TextChanged);
            // 
            // lblNUnknowns
            // 
            this.lblNUnknowns.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNUnknowns.Location = new System.Drawing.Point(12, 239);
            this.lblNUnknowns.Name = "lblNUnknowns";
            this.lblNUnknowns.Size = new System.Drawing.Size(218, 23);
            this.lblNUnknowns.TabIndex = 12;
            this.lblNUnknowns.Text = "N. Unknowns:";
            this.lblNUnknowns.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudNUnknowns
            // 
            this.nudNUnknowns.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nudNUnknowns.Location = new System.Drawing.Point(236, 236);
            this.nudNUnknowns.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudNUnknowns.Name = "nudNUnknowns";
            this.nudNUnknowns.Size = new System.Drawing.Size(170, 31);
            this.nudNUnknowns.TabIndex = 13;
            this.nudNUnknowns.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudNUnknowns.TextChanged += new System.EventHandler(this.nudNUnknowns_TextChanged);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.StandardId,
            this.Concentration,
            this.IsReference,
            this.Enabled});
            this.dataGridView1.Location = new System.Drawing.Point(12, 273);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.Size = new System.Drawing.Size(588, 151);
            this.dataGridView1.TabIndex = 14;
            // 
            // StandardId
            // 
            this.StandardId.HeaderText = global::Halos.Properties.Resources.AntibioticPotencyTestStandardId;
            this.StandardId.Name = "StandardId";
            this.StandardId.ReadOnly = true;
            // 
            // Concentration
            // 
            this.Concentration.HeaderText = global::Halos.Properties.Resources.AntibioticPotencyTestConcentration;
            this.Concentration.Name = "Concentration";
            // 
            // IsReference
            // 
            this.IsReference.FalseValue = "";
            this.IsReference.HeaderText = global::Halos.Properties.Resources.AntibioticPotencyTestIsReference;
            this.IsReference.IndeterminateValue = "";
            this.IsReference.Name = "IsReference";
            this.IsReference.ReadOnly = true;
            this.IsReference.TrueValue = "";
            // 
            // Enabled
            // 
            this.Enabled.FalseValue = "false";
            this.Enabled.HeaderText = global::Halos.Properties.Resources.AntibioticPotencyTestEnabled;
            this.Enabled.IndeterminateValue = "false";
            this.Enabled.Name = "Enabled";
            this.Enabled.TrueValue = "true";
            // 
            // btnNext
            // 
            this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNext.Font = new System.Drawing.Font("Microsoft Sans Serif", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNext.Location = new System.Drawing.Point(412, 12);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(188, 255);
            this.btnNext.TabIndex = 15;
            this.btnNext.Text = "NEXT";
            this.btnNext.UseVisualStyleBackColor = true;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = global::Halos.Properties.Resources.AntibioticPotencyTestStandardId;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = global::Halos.Properties.Resources.AntibioticPotencyTestConcentration;
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            // 
            // dataGridViewCheckBoxColumn1
            // 
            this.dataGridViewCheckBoxColumn1.FalseValue = "";
            this.dataGridViewCheckBoxColumn1.HeaderText = global::Halos.Properties.Resources.AntibioticPotencyTestIsReference;
            this.dataGridViewCheckBoxColumn1.IndeterminateValue = "";
            this.dataGridViewCheckBoxColumn1.Name = "dataGridViewCheckBoxColumn1";
            this.dataGridViewCheckBoxColumn1.ReadOnly = true;
            this.dataGridViewCheckBoxColumn1.TrueValue = "";
            // 
            // dataGridViewCheckBoxColumn2
            // 
            this.dataGridViewCheckBoxColumn2.FalseValue = "false";
            this.dataGridViewCheckBoxColumn2.HeaderText = global::Halos.Properties.Resources.AntibioticPotencyTestEnabled;
            this.dataGridViewCheckBoxColumn2.IndeterminateValue = "false";
            this.dataGridViewCheckBoxColumn2.Name = "dataGridViewCheckBoxColumn2";
            this.dataGridViewCheckBoxColumn2.TrueValue = "true";
            // 
            // frmPharmacopoeia
            // 
            this.AcceptButton = this.btnNext;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(612, 436);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.nudNUnknowns);
            this.Controls.Add(this.lblNUnknowns);
            this.Controls.Add(this.nudNRepetitions);
            this.Controls.Add(this.lblNRepetitions);
            this.Controls.Add(this.cmbReferencePosition);
            this.Controls.Add(this.lblReferencePosition);
            this.Controls.Add(this.txtComment03);
            this.Controls.Add(this.lblComment03);
            this.Controls.Add(this.txtComment02);
            this.Controls.Add(this.lblComment02);
            this.Controls.Add(this.txtComment01);
            this.Controls.Add(this.lblComment01);
            this.Controls.Add(this.txtTestName);
            this.Controls.Add(this.lblTestName);
            this.MaximumSize = new System.Drawing.Size(628, 874);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(628, 474);
            this.Name = "frmPharmacopoeia";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Antibiotic Potency Test: Definition";
            ((System.ComponentModel.ISupportInitialize)(this.nudNRepetitions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNUnknowns)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion //de Windows Forms
    }
}
