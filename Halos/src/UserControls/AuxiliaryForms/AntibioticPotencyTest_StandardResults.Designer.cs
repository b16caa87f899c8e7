using System.Windows.Forms;

namespace Halos.UserControls.AuxiliaryForms
{
    partial class AntibioticPotencyTest_StandardResults
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnPrev;
        private System.Windows.Forms.Button btnNext;
        private DataGridView dgvResults;
        private TextBox txtReferenceName;
        private Label lblReferenceName;
        private TextBox txtCorrectionPoint;
        private Label lblCorrectionPoint;
        private TextBox txtFittingLine;
        private Label lblFittingLine;
        private TextBox txtCorrelationCoefficient;
        private Label lblCorrelationCoefficient;
        private GraphPanel panel1;
        private Label lblExcludeValuesIntructions;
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
            var dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            var dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.btnPrev = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.dgvResults = new System.Windows.Forms.DataGridView();
            this.txtReferenceName = new System.Windows.Forms.TextBox();
            this.lblReferenceName = new System.Windows.Forms.Label();
            this.txtCorrectionPoint = new System.Windows.Forms.TextBox();
            this.lblCorrectionPoint = new System.Windows.Forms.Label();
            this.txtFittingLine = new System.Windows.Forms.TextBox();
            this.lblFittingLine = new System.Windows.Forms.Label();
            this.txtCorrelationCoefficient = new System.Windows.Forms.TextBox();
            this.lblCorrelationCoefficient = new System.Windows.Forms.Label();
            this.panel1 = new global::Halos.UserControls.AuxiliaryForms.GraphPanel();
            this.lblExcludeValuesIntructions = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dgvResults)).BeginInit();
            this.SuspendLayout();
            // 
            // btnPrev
            // 
            this.btnPrev.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPrev.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnPrev.Font = new System.Drawing.Font("Microsoft Sans Serif", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPrev.Location = new System.Drawing.Point(1001, 243);
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.Size = new System.Drawing.Size(188, 188);
            this.btnPrev.TabIndex = 15;
            this.btnPrev.Text = "PREV";
            this.btnPrev.UseVisualStyleBackColor = true;
            // 
            // btnNext
            // 
            this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNext.Font = new System.Drawing.Font("Microsoft Sans Serif", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNext.Location = new System.Drawing.Point(1001, 49);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(188, 188);
            this.btnNext.TabIndex = 14;
            this.btnNext.Text = "NEXT";
            this.btnNext.UseVisualStyleBackColor = true;
            // 
            // dgvResults
            // 
            this.dgvResults.AllowUserToAddRows = false;
            this.dgvResults.AllowUserToDeleteRows = false;
            this.dgvResults.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvResults.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvResults.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvResults.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgvResults.Location = new System.Drawing.Point(12, 106);
            this.dgvResults.Name = "dgvResults";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvResults.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvResults.RowHeadersVisible = false;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dgvResults.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dgvResults.Size = new System.Drawing.Size(980, 324);
            this.dgvResults.TabIndex = 16;
            // 
            // txtReferenceName
            // 
            this.txtReferenceName.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtReferenceName.Location = new System.Drawing.Point(288, 12);
            this.txtReferenceName.Name = "txtReferenceName";
            this.txtReferenceName.ReadOnly = true;
            this.txtReferenceName.Size = new System.Drawing.Size(195, 31);
            this.txtReferenceName.TabIndex = 18;
            // 
            // lblReferenceName
            // 
            this.lblReferenceName.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblReferenceName.Location = new System.Drawing.Point(12, 16);
            this.lblReferenceName.Name = "lblReferenceName";
            this.lblReferenceName.Size = new System.Drawing.Size(270, 23);
            this.lblReferenceName.TabIndex = 17;
            this.lblReferenceName.Text = "Reference:";
            this.lblReferenceName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCorrectionPoint
            // 
            this.txtCorrectionPoint.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCorrectionPoint.Location = new System.Drawing.Point(288, 49);
            this.txtCorrectionPoint.Name = "txtCorrectionPoint";
            this.txtCorrectionPoint.ReadOnly = true;
            this.txtCorrectionPoint.Size = new System.Drawing.Size(195, 31);
            this.txtCorrectionPoint.TabIndex = 20;
            // 
            // lblCorrectionPoint
            // 
            this.lblCorrectionPoint.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCorrectionPoint.Location = new System.Drawing.Point(12, 53);
            this.lblCorrectionPoint.Name = "lblCorrectionPoint";
            this.lblCorrectionPoint.Size = new System.Drawing.Size(270, 23);
            this.lblCorrectionPoint.TabIndex = 19;
            this.lblCorrectionPoint.Text = "Correction Point (mm):";
            this.lblCorrectionPoint.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFittingLine
            // 
            this.txtFittingLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFittingLine.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtFittingLine.Location = new System.Drawing.Point(735, 13);
            this.txtFittingLine.Name = "txtFittingLine";
            this.txtFittingLine.ReadOnly = true;
            this.txtFittingLine.Size = new System.Drawing.Size(267, 31);
            this.txtFittingLine.TabIndex = 22;
            // 
            // lblFittingLine
            // 
            this.lblFittingLine.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFittingLine.Location = new System.Drawing.Point(489, 14);
            this.lblFittingLine.Name = "lblFittingLine";
            this.lblFittingLine.Size = new System.Drawing.Size(240, 28);
            this.lblFittingLine.TabIndex = 21;
            this.lblFittingLine.Text = "Fitting Line:";
            this.lblFittingLine.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCorrelationCoefficient
            // 
            this.txtCorrelationCoefficient.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCorrelationCoefficient.Location = new System.Drawing.Point(735, 50);
            this.txtCorrelationCoefficient.Name = "txtCorrelationCoefficient";
            this.txtCorrelationCoefficient.ReadOnly = true;
            this.txtCorrelationCoefficient.Size = new System.Drawing.Size(195, 31);
            this.txtCorrelationCoefficient.TabIndex = 24;
            // 
            // lblCorrelationCoefficient
            // 
            this.lblCorrelationCoefficient.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCorrelationCoefficient.Location = new System.Drawing.Point(489, 51);
            this.lblCorrelationCoefficient.Name = "lblCorrelationCoefficient";
            this.lblCorrelationCoefficient.Size = new System.Drawing.Size(240, 28);
            this.lblCorrelationCoefficient.TabIndex = 23;
            this.lblCorrelationCoefficient.Text = "Correlation Coefficient:";
            this.lblCorrelationCoefficient.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Location = new System.Drawing.Point(12, 436);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(980, 215);
            this.panel1.TabIndex = 25;
            // 
            // lblExcludeValuesIntructions
            // 
            this.lblExcludeValuesIntructions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblExcludeValuesIntructions.BackColor = System.Drawing.SystemColors.Info;
            this.lblExcludeValuesIntructions.Location = new System.Drawing.Point(12, 83);
            this.lblExcludeValuesIntructions.Name = "lblExcludeValuesIntructions";
            this.lblExcludeValuesIntructions.Size = new System.Drawing.Size(980, 20);
            this.lblExcludeValuesIntructions.TabIndex = 26;
            this.lblExcludeValuesIntructions.Text = "To exclude a value from the calculation, doble click on it";
            this.lblExcludeValuesIntructions.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // AntibioticPotencyTest_StandardResults
            // 
            this.AcceptButton = this.btnNext;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnPrev;
            this.ClientSize = new System.Drawing.Size(1199, 661);
            this.Controls.Add(this.lblExcludeValuesIntructions);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.txtCorrelationCoefficient);
            this.Controls.Add(this.lblCorrelationCoefficient);
            this.Controls.Add(this.txtFittingLine);
            this.Controls.Add(this.lblFittingLine);
            this.Controls.Add(this.txtCorrectionPoint);
            this.Controls.Add(this.lblCorrectionPoint);
            this.Controls.Add(this.txtReferenceName);
            this.Controls.Add(this.lblReferenceName);
            this.Controls.Add(this.dgvResults);
            this.Controls.Add(this.btnPrev);
            this.Controls.Add(this.btnNext);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(1066, 597);
            this.Name = "AntibioticPotencyTest_StandardResults";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "AntibioticPotencyTest: Standard Results";
            ((System.ComponentModel.ISupportInitialize)(this.dgvResults)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
