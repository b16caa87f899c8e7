using System;
using System.Windows.Forms;

namespace Halos.UserControls
{
    /// <summary>
    /// ctrlBarcodeReader
    /// </summary>
    public class ctrlBarcodeReader : ctrlBase
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private global::Halos.UserControls.ModelViews.EnvironmentOptions_MV _modelView;
        
        /// <summary>
        /// Gets or sets the model view.
        /// </summary>
        /// <value>
        /// The model view.
        /// </value>
        public global::Halos.UserControls.ModelViews.EnvironmentOptions_MV ModelView
        {
            get
            {
                return _modelView;
            }

            set
            {
                _modelView = value;
                _modelView.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this._modelView_PropertyChanged);
            }
        }

        /// <summary>
        /// Gets or sets the proposed environment.
        /// </summary>
        /// <value>
        /// The proposed environment.
        /// </value>
        public global::Halos.Data.Environment ProposedEnvironment
        {
            get { return ModelView.ProposedEnvironment; }
            set { ModelView.ProposedEnvironment = value; }
        }
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ctrlBarcodeReader" /> class.
        /// </summary>
        public ctrlBarcodeReader()
        {
            InitializeComponent();
            SetToolTips();

            lblEnvironmentOptions.Text = global::Halos.Properties.Resources.EnvironmentOptions;
            lblBarcodeReader.Text = global::Halos.Properties.Resources.BarcodeReader;
            lblPortName.Text = global::Halos.Properties.Resources.PortName + ":";
            lblBaudRate.Text = global::Halos.Properties.Resources.BaudRate + ":";
            lblParity.Text = global::Halos.Properties.Resources.Parity + ":";
            lblDataBits.Text = global::Halos.Properties.Resources.DataBits + ":";
            lblStopBits.Text = global::Halos.Properties.Resources.StopBits + ":";
            lblFlowControl.Text = global::Halos.Properties.Resources.FlowControl + ":";

            cmbPortName.DataSource = System.IO.Ports.SerialPort.GetPortNames();
            
            cmbBaudRate.DataSource = new int[] { 300, 600, 1200, 2400, 9600, 14400, 19200, 38400, 57600, 115200, 128000 };

            cmbParity.DataSource = Enum.GetValues(typeof(System.IO.Ports.Parity));

            cmbDataBits.DataSource = new int[] { 5, 6, 7, 8 };

            cmbStopBits.DataSource = Enum.GetValues(typeof(System.IO.Ports.StopBits));

            cmbFlowControl.DataSource = Enum.GetValues(typeof(System.IO.Ports.Handshake));

        }
        #endregion

        private void SetToolTips()
        {
            var btnCloseToolTip = new ToolTip();
            btnCloseToolTip.SetToolTip(this.btnClose, global::Halos.Properties.Resources.CloseCurrentPanel);
            var btnBackPrevToolTip = new ToolTip();
            btnBackPrevToolTip.SetToolTip(this.btnBackPrevious, global::Halos.Properties.Resources.ReturnToParentPanel);
            var cmbPortNameToolTip = new ToolTip();
            cmbPortNameToolTip.SetToolTip(this.cmbPortName, global::Halos.Properties.Resources.SelectCommPortName);
            var cmbBaudRateToolTip = new ToolTip();
            cmbBaudRateToolTip.SetToolTip(this.cmbBaudRate, global::Halos.Properties.Resources.SelectCommBaudRate);
            var cmbParityToolTip = new ToolTip();
            cmbParityToolTip.SetToolTip(this.cmbParity, global::Halos.Properties.Resources.SelectCommParity);
            var cmbDataBitsToolTip = new ToolTip();
            cmbDataBitsToolTip.SetToolTip(this.cmbDataBits, global::Halos.Properties.Resources.SelectCommDataBits);
            var cmbStopBitsToolTip = new ToolTip();
            cmbStopBitsToolTip.SetToolTip(this.cmbStopBits, global::Halos.Properties.Resources.SelectCommStopBits);
            var cmbFlowControlToolTip = new ToolTip();
            cmbFlowControlToolTip.SetToolTip(this.cmbFlowControl, global::Halos.Properties.Resources.SelectCommFlowControl);
        }

        /// <summary>
        /// The set bindings
        /// </summary>
        public override void SetBindings()
        {
            //Set up the ModelView with all its necessities
            if(ModelView == null) {
                ModelView = new global::Halos.UserControls.ModelViews.EnvironmentOptions_MV();
                ModelView.Context = this.Context;
            }

            Context.State = global::Halos.HalosContext.ProcessState.Other;
            
            // SelectedItem raises no change event of its own: each value is taken when its combo is validated.
            // No port chosen is taken as no port name, so the empty selection passes the validation.
            cmbPortName.DataBindings.Add("SelectedItem", ModelView, "BarcodeReaderPortName", true, DataSourceUpdateMode.OnValidation).DataSourceNullValue = string.Empty;
            cmbBaudRate.DataBindings.Add("SelectedItem", ModelView, "BarcodeReaderBaudRate", true, DataSourceUpdateMode.OnValidation);
            cmbParity.DataBindings.Add("SelectedItem", ModelView, "BarcodeReaderParity", true, DataSourceUpdateMode.OnValidation);
            cmbDataBits.DataBindings.Add("SelectedItem", ModelView, "BarcodeReaderDataBits", true, DataSourceUpdateMode.OnValidation);
            cmbStopBits.DataBindings.Add("SelectedItem", ModelView, "BarcodeReaderStopBits", true, DataSourceUpdateMode.OnValidation);
            cmbFlowControl.DataBindings.Add("SelectedItem", ModelView, "BarcodeReaderFlowControl", true, DataSourceUpdateMode.OnValidation);

        }

        /// <summary>
        /// Clears the bindings.
        /// </summary>
        public override void ClearBindings()
        {
        }

        /// <summary>
        /// _modelViews the property changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs" /> instance containing the event data.</param>
        private void _modelView_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            //Keep session alive
            Context.reInitSessionTimer();

            if (_modelView.ProposedEnvironment.Equals(context.Environment))
            {
                lblEnvironmentOptions.Text = global::Halos.Properties.Resources.EnvironmentOptions;
            }
            else
            {
                lblEnvironmentOptions.Text = "* " + global::Halos.Properties.Resources.EnvironmentOptions;
            }
            lblEnvironmentOptions.Invalidate();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                ClosingUpToRoot();
            }
            catch (Exception except)
            {
                System.Windows.Forms.MessageBox.Show(this, except.Message, System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void btnBackPrevious_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                Closing();
            }
            catch (Exception except)
            {
                System.Windows.Forms.MessageBox.Show(this, except.Message, System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        #region Designer Components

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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnClose = new System.Windows.Forms.Button();
            this.btnBackPrevious = new System.Windows.Forms.Button();
            this.lblEnvironmentOptions = new System.Windows.Forms.Label();
            this.lblBarcodeReader = new System.Windows.Forms.Label();
            this.lblPortName = new System.Windows.Forms.Label();
            this.cmbPortName = new System.Windows.Forms.ComboBox();
            this.lblBaudRate = new System.Windows.Forms.Label();
            this.cmbBaudRate = new System.Windows.Forms.ComboBox();
            this.lblParity = new System.Windows.Forms.Label();
            this.cmbParity = new System.Windows.Forms.ComboBox();
            this.lblDataBits = new System.Windows.Forms.Label();
            this.cmbDataBits = new System.Windows.Forms.ComboBox();
            this.lblStopBits = new System.Windows.Forms.Label();
            this.cmbStopBits = new System.Windows.Forms.ComboBox();
            this.cmbFlowControl = new System.Windows.Forms.ComboBox();
            this.lblFlowControl = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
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
            // btnBackPrevious
            // 
            this.btnBackPrevious.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBackPrevious.FlatAppearance.BorderSize = 0;
            this.btnBackPrevious.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBackPrevious.Image = global::Halos.Properties.Resources.ReturnImg;
            this.btnBackPrevious.Location = new System.Drawing.Point(352, 46);
            this.btnBackPrevious.Name = "btnBackPrevious";
            this.btnBackPrevious.Size = new System.Drawing.Size(33, 36);
            this.btnBackPrevious.TabIndex = 1;
            this.btnBackPrevious.UseVisualStyleBackColor = true;
            this.btnBackPrevious.Click += new System.EventHandler(this.btnBackPrevious_Click);
            // 
            // lblEnvironmentOptions
            // 
            this.lblEnvironmentOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblEnvironmentOptions.Font = new System.Drawing.Font("Arial", 20.25F, System.Drawing.FontStyle.Bold);
            this.lblEnvironmentOptions.Location = new System.Drawing.Point(3, 3);
            this.lblEnvironmentOptions.Name = "lblEnvironmentOptions";
            this.lblEnvironmentOptions.Size = new System.Drawing.Size(343, 36);
            this.lblEnvironmentOptions.TabIndex = 2;
            this.lblEnvironmentOptions.Text = "Environment Options";
            this.lblEnvironmentOptions.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblBarcodeReader
            // 
            this.lblBarcodeReader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBarcodeReader.Font = new System.Drawing.Font("Arial", 20.25F, System.Drawing.FontStyle.Bold);
            this.lblBarcodeReader.Location = new System.Drawing.Point(3, 46);
            this.lblBarcodeReader.Name = "lblBarcodeReader";
            this.lblBarcodeReader.Size = new System.Drawing.Size(343, 36);
            this.lblBarcodeReader.TabIndex = 3;
            this.lblBarcodeReader.Text = "Barcode Reader";
            this.lblBarcodeReader.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblPortName
            // 
            this.lblPortName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblPortName.Location = new System.Drawing.Point(42, 91);
            this.lblPortName.Name = "lblPortName";
            this.lblPortName.Size = new System.Drawing.Size(155, 20);
            this.lblPortName.TabIndex = 4;
            this.lblPortName.Text = "Port Name:";
            this.lblPortName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbPortName
            // 
            this.cmbPortName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbPortName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPortName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.cmbPortName.FormattingEnabled = true;
            this.cmbPortName.Location = new System.Drawing.Point(203, 88);
            this.cmbPortName.Name = "cmbPortName";
            this.cmbPortName.Size = new System.Drawing.Size(182, 28);
            this.cmbPortName.TabIndex = 5;
            // 
            // lblBaudRate
            // 
            this.lblBaudRate.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblBaudRate.Location = new System.Drawing.Point(42, 124);
            this.lblBaudRate.Name = "lblBaudRate";
            this.lblBaudRate.Size = new System.Drawing.Size(155, 20);
            this.lblBaudRate.TabIndex = 6;
            this.lblBaudRate.Text = "Baud Rate:";
            this.lblBaudRate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbBaudRate
            // 
            this.cmbBaudRate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbBaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBaudRate.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.cmbBaudRate.FormattingEnabled = true;
            this.cmbBaudRate.Location = new System.Drawing.Point(203, 121);
            this.cmbBaudRate.Name = "cmbBaudRate";
            this.cmbBaudRate.Size = new System.Drawing.Size(182, 28);
            this.cmbBaudRate.TabIndex = 7;
            // 
            // lblParity
            // 
            this.lblParity.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblParity.Location = new System.Drawing.Point(42, 157);
            this.lblParity.Name = "lblParity";
            this.lblParity.Size = new System.Drawing.Size(155, 20);
            this.lblParity.TabIndex = 8;
            this.lblParity.Text = "Parity:";
            this.lblParity.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbParity
            // 
            this.cmbParity.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbParity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbParity.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.cmbParity.FormattingEnabled = true;
            this.cmbParity.Location = new System.Drawing.Point(203, 154);
            this.cmbParity.Name = "cmbParity";
            this.cmbParity.Size = new System.Drawing.Size(182, 28);
            this.cmbParity.TabIndex = 9;
            // 
            // lblDataBits
            // 
            this.lblDataBits.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblDataBits.Location = new System.Drawing.Point(42, 191);
            this.lblDataBits.Name = "lblDataBits";
            this.lblDataBits.Size = new System.Drawing.Size(155, 20);
            this.lblDataBits.TabIndex = 10;
            this.lblDataBits.Text = "Data Bits:";
            this.lblDataBits.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbDataBits
            // 
            this.cmbDataBits.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbDataBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDataBits.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.cmbDataBits.FormattingEnabled = true;
            this.cmbDataBits.Location = new System.Drawing.Point(203, 188);
            this.cmbDataBits.Name = "cmbDataBits";
            this.cmbDataBits.Size = new System.Drawing.Size(182, 28);
            this.cmbDataBits.TabIndex = 11;
            // 
            // lblStopBits
            // 
            this.lblStopBits.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblStopBits.Location = new System.Drawing.Point(42, 224);
            this.lblStopBits.Name = "lblStopBits";
            this.lblStopBits.Size = new System.Drawing.Size(155, 20);
            this.lblStopBits.TabIndex = 12;
            this.lblStopBits.Text = "Stop Bits:";
            this.lblStopBits.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbStopBits
            // 
            this.cmbStopBits.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbStopBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbStopBits.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.cmbStopBits.FormattingEnabled = true;
            this.cmbStopBits.Location = new System.Drawing.Point(203, 221);
            this.cmbStopBits.Name = "cmbStopBits";
            this.cmbStopBits.Size = new System.Drawing.Size(182, 28);
            this.cmbStopBits.TabIndex = 13;
            // 
            // cmbFlowControl
            // 
            this.cmbFlowControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbFlowControl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFlowControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.cmbFlowControl.FormattingEnabled = true;
            this.cmbFlowControl.Location = new System.Drawing.Point(203, 254);
            this.cmbFlowControl.Name = "cmbFlowControl";
            this.cmbFlowControl.Size = new System.Drawing.Size(182, 28);
            this.cmbFlowControl.TabIndex = 15;
            // 
            // lblFlowControl
            // 
            this.lblFlowControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.lblFlowControl.Location = new System.Drawing.Point(42, 257);
            this.lblFlowControl.Name = "lblFlowControl";
            this.lblFlowControl.Size = new System.Drawing.Size(155, 20);
            this.lblFlowControl.TabIndex = 14;
            this.lblFlowControl.Text = "Flow Control:";
            this.lblFlowControl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ctrlBarcodeReader
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.cmbFlowControl);
            this.Controls.Add(this.lblFlowControl);
            this.Controls.Add(this.cmbStopBits);
            this.Controls.Add(this.lblStopBits);
            this.Controls.Add(this.cmbDataBits);
            this.Controls.Add(this.lblDataBits);
            this.Controls.Add(this.cmbParity);
            this.Controls.Add(this.lblParity);
            this.Controls.Add(this.cmbBaudRate);
            this.Controls.Add(this.lblBaudRate);
            this.Controls.Add(this.cmbPortName);
            this.Controls.Add(this.lblPortName);
            this.Controls.Add(this.lblBarcodeReader);
            this.Controls.Add(this.lblEnvironmentOptions);
            this.Controls.Add(this.btnBackPrevious);
            this.Controls.Add(this.btnClose);
            this.Name = "ctrlBarcodeReader";
            this.Size = new System.Drawing.Size(388, 665);
            this.ResumeLayout(false);

        }
        #endregion
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnBackPrevious;
        private System.Windows.Forms.Label lblEnvironmentOptions;
        private System.Windows.Forms.Label lblBarcodeReader;
        private System.Windows.Forms.Label lblPortName;
        private System.Windows.Forms.ComboBox cmbPortName;
        private System.Windows.Forms.Label lblBaudRate;
        private System.Windows.Forms.ComboBox cmbBaudRate;
        private System.Windows.Forms.Label lblParity;
        private System.Windows.Forms.ComboBox cmbParity;
        private System.Windows.Forms.Label lblDataBits;
        private System.Windows.Forms.ComboBox cmbDataBits;
        private System.Windows.Forms.Label lblStopBits;
        private System.Windows.Forms.ComboBox cmbStopBits;
        private System.Windows.Forms.ComboBox cmbFlowControl;
        private System.Windows.Forms.Label lblFlowControl;
    }
}
