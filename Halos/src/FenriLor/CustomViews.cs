using Halos.UserControls.ModelViews;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FenriLor
{
    /// <summary>
    /// One column of a custom view. Position sets display order. Format is a letter followed by
    /// optional precision digits, e.g. "F2" or "E".
    /// </summary>
    public class Column
    {
        public long Id { get; set; }
        public long OriginalId { get; set; }
        public long View { get; set; }
        public string OriginalHeaderText { get; set; }
        public string HeaderText { get; set; }
        public string ResourcesHeaderText { get; set; }
        public string FieldOnSource { get; set; }
        public string Type { get; set; }
        public string Format { get; set; }
        public bool Visible { get; set; }
        public Int64 Position { get; set; }
    }

    /// <summary>
    /// A named view with its column list and data source name.
    /// </summary>
    public class CustomView
    {
        private string _viewName;
        private List<Column> _list;
        private string _dataSource;

        public string ViewName
        {
            get
            {
                return _viewName;
            }
            set
            {
                _viewName = value;
            }
        }

        public List<Column> List
        {
            get
            {
                return _list;
            }
            set
            {
                _list = value;
            }
        }

        public string DataSource
        {
            get
            {
                return _dataSource;
            }
            set
            {
                _dataSource = value;
            }
        }

        public CustomView(string ViewName, List<Column> List, string DataSource)
        {
            this.ViewName = ViewName;
            this.List = List;
            // Single quotes are doubled so the value can sit inside a single-quoted SQL literal,
            // e.g. O'Brien becomes O''Brien. A null DataSource throws here.
            this.DataSource = DataSource.Replace(@"'", @"''");
        }

    } //Custome view class

    /// <summary>
    /// listBox1 holds the available columns and listBox2 the columns of the view being built. A
    /// double-click moves a column from one list to the other.
    /// </summary>
    public class frmCustomView : Form
    {
        private frmCustomViews_MV _modelView;
        private Halos.HalosContext _context;

        public frmCustomView(Halos.HalosContext context)
        {
            _context = context;
            InitializeComponent();
            listBox1.DoubleClick += new EventHandler(listBox1_DoubleClick);
            listBox2.DoubleClick += new EventHandler(listBox2_DoubleClick);
            listBox2.SelectedIndexChanged += new EventHandler(listBox2_SelectedItemChange);
            
            SetTexts();
        }

        private void SetTexts()
        {
            btnUp.Text = Halos.Properties.Resources.Up;
            btnDown.Text = Halos.Properties.Resources.Down;
            lblHeader.Text = Halos.Properties.Resources.Header + ":";
            gbFormat.Text = Halos.Properties.Resources.Format;
            rbDecimal.Text = Halos.Properties.Resources.Decimal;
            rbScientificNotation.Text = Halos.Properties.Resources.ScientificNotation;
            lblPrecision.Text = Halos.Properties.Resources.Precision;
            btnCreateView.Text = Halos.Properties.Resources.CreateView;
            btnDeleteView.Text = Halos.Properties.Resources.DeleteView;
            btnEditView.Text = Halos.Properties.Resources.EditExistingView;
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // The model view is created only once, so a repeated Load keeps its state.
            if (_modelView == null) _modelView = new frmCustomViews_MV(_context);
            _modelView.PropertyChanged += new PropertyChangedEventHandler(_modelView_PropertyChanged);
            listBox1.DisplayMember = "OriginalHeaderText";
            listBox1.ValueMember = "Id";
            listBox1.DataSource = _modelView.List1;

            // OnPropertyChanged pushes every keystroke straight into the model.
            txtViewName.DataBindings.Add("Text", _modelView, "ViewName", true, DataSourceUpdateMode.OnPropertyChanged);
            txtNewHeader.DataBindings.Add("Text", _modelView, "SelectedItemHeader", true, DataSourceUpdateMode.OnPropertyChanged);
            gbFormat.DataBindings.Add("Visible", _modelView, "FormatVisible", true, DataSourceUpdateMode.OnPropertyChanged);

            rbDecimal.Click += new EventHandler(rbDecimal_Click);
            rbScientificNotation.Click += new EventHandler(rbScientificNotation_Click);
            txtPrecision.TextChanged += new EventHandler(txtPrecision_TextChanged);

            this.Text = Halos.Properties.Resources.CustomViews;
            lblViewName.Text = Halos.Properties.Resources.ViewName + ":";
        }

        /// <summary>
        /// Builds Format from the model's format letter plus the precision. For example, letter "F"
        /// with text "3" gives "F3", and empty text or "0" gives just "F". Text that does not
        /// parse, or having no selected item, throws; the exception is swallowed and Format stays
        /// as it was.
        /// </summary>
        private void txtPrecision_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if(String.IsNullOrWhiteSpace(txtPrecision.Text) || int.Parse(txtPrecision.Text)==0)
                    _modelView.SelectedItem.Format = _modelView.SelectedItemFormat;
                else
                    _modelView.SelectedItem.Format = _modelView.SelectedItemFormat + int.Parse(txtPrecision.Text).ToString();
            }
            catch { }
        }

        /// <summary>
        /// Swaps only the leading letter and keeps the precision, e.g. "F3" becomes "E3". An empty
        /// Format gives the letter alone.
        /// </summary>
        private void rbScientificNotation_Click(object sender, EventArgs e)
        {
            _modelView.SelectedItem.Format = "E" + _modelView.SelectedItem.Format.Substring(Math.Min(1, _modelView.SelectedItem.Format.Length));
        }

        /// <summary>
        /// Same rule as above in the other direction: "E3" becomes "F3".
        /// </summary>
        private void rbDecimal_Click(object sender, EventArgs e)
        {
            _modelView.SelectedItem.Format = "F" + _modelView.SelectedItem.Format.Substring(Math.Min(1, _modelView.SelectedItem.Format.Length));
        }

        private void _modelView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch(e.PropertyName)
            {
                case "List1":
                    RefreshList1();
                    break;
                case "List2":
                    RefreshList2();
                    break;
                case "SelectedItemFormat":
                    // The radio buttons are only synced while the format group is shown. Any
                    // letter other than "F" checks scientific notation.
                    if (_modelView.FormatVisible == false)
                        return;
                    if (_modelView.SelectedItemFormat == "F")
                    {
                        rbDecimal.Checked = true;
                        rbScientificNotation.Checked = false;
                    }
                    else
                    {
                        rbDecimal.Checked = false;
                        rbScientificNotation.Checked = true;
                    }
                    break;
                case "SelectedItemPrecision":
                    txtPrecision.Text = _modelView.SelectedItemPrecision.ToString();
                    break;
            }
        }

        private void listBox1_DoubleClick(object sender, EventArgs e)
        {
            _modelView.AddItem((Column)listBox1.SelectedItem);
        }

        private void listBox2_DoubleClick(object sender, EventArgs e)
        {
            _modelView.RemoveItem((Column)listBox2.SelectedItem);
        }

        /// <summary>
        /// Clearing DataSource first forces a rebind even when the model hands back the same list
        /// instance.
        /// </summary>
        private void RefreshList1()
        {
            listBox1.DataSource = null;
            listBox1.DataSource = _modelView.List1;
            listBox1.DisplayMember = "OriginalHeaderText";
            listBox1.ValueMember = "Id";
        }

        /// <summary>
        /// listBox2 shows the header the user edited, while listBox1 shows the original header.
        /// </summary>
        private void RefreshList2()
        {
            listBox2.DataSource = null;
            listBox2.DataSource = _modelView.List2;
            listBox2.DisplayMember = "HeaderText";
            listBox2.ValueMember = "Id";
        }

        private void listBox2_SelectedItemChange(object sender, EventArgs e)
        {
            _modelView.SelectedItem = (Column)listBox2.SelectedItem;
        }

        /// <summary>
        /// The selection is saved before Up because the refresh rebinds listBox2 and loses it. The
        /// same object is then selected again.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            Column item = (Column)listBox2.SelectedItem;
            _modelView.Up();
            listBox2.SelectedItem = item;
        }

        /// <summary>
        /// The selection is saved and restored around Down for the same reason as in Up.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            Column item = (Column)listBox2.SelectedItem;
            _modelView.Down();
            listBox2.SelectedItem = item;
        }

        /// <summary>
        /// 0 means the view was created and the form closes. -1 to -4 show a warning. Any other
        /// value does nothing.
        /// </summary>
        private void btnCreateView_Click(object sender, EventArgs e)
        {
            int x = _modelView.btnCreateView();
            switch (x)
            {
                case -1:
                    MessageBox.Show(Halos.Properties.Resources.CustomViewsUndefinedError, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    break;
                case -2:
                    MessageBox.Show(Halos.Properties.Resources.CustomViewsNameAlreadyExists, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    break;
                case -3:
                    MessageBox.Show(Halos.Properties.Resources.CustomViewsNameLengthZero, Application.ProductName, MessageBoxButtons.OK , MessageBoxIcon.Warning);
                    break;
                case -4:
                    MessageBox.Show(Halos.Properties.Resources.CustomViewsZeroFields, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    break;
                case 0:
                    Close();
                    break;
            }
        }

        /// <summary>
        /// Only -1 shows a message. -2 and 0 leave the form as it is.
        /// </summary>
        private void btnEditView_Click(object sender, EventArgs e)
        {
            int x = _modelView.btnEditView();
            switch (x)
            {
                case -1:
                    MessageBox.Show(Halos.Properties.Resources.CustomViewsUndefinedError, Application.ProductName, MessageBoxButtons.OK);
                    break;
                case -2:
                    break;
                case 0:
                    break;
            }
        }

        /// <summary>
        /// A non-null result is a message to show. Null shows nothing.
        /// </summary>
        private void btnDeleteView_Click(object sender, EventArgs e)
        {
            string x = _modelView.btnDeleteView();
            if (x != null)
            {
                MessageBox.Show(x, Application.ProductName, MessageBoxButtons.OK);
            }
        }

        private System.ComponentModel.IContainer components = null;
        private ListBox listBox1;
        private ListBox listBox2;
        private Button btnUp;
        private Button btnDown;
        private TextBox txtViewName;
        private Label lblViewName;
        private Label lblHeader;
        private TextBox txtNewHeader;
        private Button btnCreateView;
        private Button btnDeleteView;
        private Button btnEditView;
        private GroupBox gbFormat;
        private TextBox txtPrecision;
        private Label lblPrecision;
        private RadioButton rbScientificNotation;
        private RadioButton rbDecimal;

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
            this.listBox1 = new ListBox();
            this.listBox2 = new ListBox();
            this.btnUp = new Button();
            this.btnDown = new Button();
            this.txtViewName = new TextBox();
            this.lblViewName = new Label();
            this.lblHeader = new Label();
            this.txtNewHeader = new TextBox();
            this.btnCreateView = new Button();
            this.btnDeleteView = new Button();
            this.btnEditView = new Button();
            this.gbFormat = new GroupBox();
            this.txtPrecision = new TextBox();
            this.lblPrecision = new Label();
            this.rbScientificNotation = new RadioButton();
            this.rbDecimal = new RadioButton();
            this.gbFormat.SuspendLayout();
            this.SuspendLayout();
            // 
            // listBox1
            // 
            this.listBox1.AllowDrop = true;
            this.listBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Location = new Point(15, 41);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new Size(240, 277);
            this.listBox1.TabIndex = 0;
            // 
            // listBox2
            // 
            this.listBox2.AllowDrop = true;
            this.listBox2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.listBox2.FormattingEnabled = true;
            this.listBox2.Location = new Point(315, 41);
            this.listBox2.Name = "listBox2";
            this.listBox2.Size = new Size(240, 277);
            this.listBox2.TabIndex = 1;
            // 
            // btnUp
            // 
            this.btnUp.Location = new Point(264, 122);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new Size(43, 43);
            this.btnUp.TabIndex = 6;
            this.btnUp.Text = "Up";
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Click += new EventHandler(this.button1_Click);
            // 
            // btnDown
            // 
            this.btnDown.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnDown.Location = new Point(264, 174);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new Size(43, 43);
            this.btnDown.TabIndex = 7;
            this.btnDown.Text = "Down";
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Click += new EventHandler(this.button2_Click);
            // 
            // txtViewName
            // 
            this.txtViewName.Location = new Point(105, 12);
            this.txtViewName.Name = "txtViewName";
            this.txtViewName.Size = new Size(150, 20);
            this.txtViewName.TabIndex = 9;
            // 
            // lblViewName
            // 
            this.lblViewName.AutoSize = true;
            this.lblViewName.Location = new Point(12, 15);
            this.lblViewName.Name = "lblViewName";
            this.lblViewName.Size = new Size(64, 13);
            this.lblViewName.TabIndex = 10;
            this.lblViewName.Text = "View Name:";
            // 
            // lblHeader
            // 
            this.lblHeader.AutoSize = true;
            this.lblHeader.Location = new Point(565, 44);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new Size(45, 13);
            this.lblHeader.TabIndex = 12;
            this.lblHeader.Text = "Header:";
            // 
            // txtNewHeader
            // 
            this.txtNewHeader.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtNewHeader.Location = new Point(641, 41);
            this.txtNewHeader.Name = "txtNewHeader";
            this.txtNewHeader.Size = new Size(150, 20);
            this.txtNewHeader.TabIndex = 11;
            // 
            // btnCreateView
            // 
            this.btnCreateView.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.btnCreateView.Location = new Point(565, 174);
            this.btnCreateView.Name = "btnCreateView";
            this.btnCreateView.Size = new Size(226, 43);
            this.btnCreateView.TabIndex = 13;
            this.btnCreateView.Text = "Create View";
            this.btnCreateView.UseVisualStyleBackColor = true;
            this.btnCreateView.Click += new EventHandler(this.btnCreateView_Click);
            // 
            // btnDeleteView
            // 
            this.btnDeleteView.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.btnDeleteView.Location = new Point(565, 225);
            this.btnDeleteView.Name = "btnDeleteView";
            this.btnDeleteView.Size = new Size(226, 43);
            this.btnDeleteView.TabIndex = 14;
            this.btnDeleteView.Text = "Delete View";
            this.btnDeleteView.UseVisualStyleBackColor = true;
            this.btnDeleteView.Click += new EventHandler(this.btnDeleteView_Click);
            // 
            // btnEditView
            // 
            this.btnEditView.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.btnEditView.Location = new Point(565, 276);
            this.btnEditView.Name = "btnEditView";
            this.btnEditView.Size = new Size(226, 43);
            this.btnEditView.TabIndex = 15;
            this.btnEditView.Text = "Edit Existing View";
            this.btnEditView.UseVisualStyleBackColor = true;
            this.btnEditView.Click += new EventHandler(this.btnEditView_Click);
            // 
            // gbFormat
            // 
            this.gbFormat.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.gbFormat.Controls.Add(this.txtPrecision);
            this.gbFormat.Controls.Add(this.lblPrecision);
            this.gbFormat.Controls.Add(this.rbScientificNotation);
            this.gbFormat.Controls.Add(this.rbDecimal);
            this.gbFormat.Location = new Point(565, 67);
            this.gbFormat.Name = "gbFormat";
            this.gbFormat.Size = new Size(226, 97);
            this.gbFormat.TabIndex = 16;
            this.gbFormat.TabStop = false;
            this.gbFormat.Text = "Format";
            // 
            // txtPrecision
            // 
            this.txtPrecision.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtPrecision.Location = new Point(76, 65);
            this.txtPrecision.Name = "txtPrecision";
            this.txtPrecision.Size = new Size(75, 20);
            this.txtPrecision.TabIndex = 20;
            // 
            // lblPrecision
            // 
            this.lblPrecision.AutoSize = true;
            this.lblPrecision.Location = new Point(6, 68);
            this.lblPrecision.Name = "lblPrecision";
            this.lblPrecision.Size = new Size(53, 13);
            this.lblPrecision.TabIndex = 19;
            this.lblPrecision.Text = "Precision:";
            // 
            // rbScientificNotation
            // 
            this.rbScientificNotation.AutoSize = true;
            this.rbScientificNotation.Location = new Point(6, 42);
            this.rbScientificNotation.Name = "rbScientificNotation";
            this.rbScientificNotation.Size = new Size(109, 17);
            this.rbScientificNotation.TabIndex = 18;
            this.rbScientificNotation.TabStop = true;
            this.rbScientificNotation.Text = "Scientific notation";
            this.rbScientificNotation.UseVisualStyleBackColor = true;
            // 
            // rbDecimal
            // 
            this.rbDecimal.AutoSize = true;
            this.rbDecimal.Location = new Point(6, 19);
            this.rbDecimal.Name = "rbDecimal";
            this.rbDecimal.Size = new Size(63, 17);
            this.rbDecimal.TabIndex = 17;
            this.rbDecimal.TabStop = true;
            this.rbDecimal.Text = "Decimal";
            this.rbDecimal.UseVisualStyleBackColor = true;
            // 
            // frmCustomView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(804, 331);
            this.Controls.Add(this.gbFormat);
            this.Controls.Add(this.btnEditView);
            this.Controls.Add(this.btnDeleteView);
            this.Controls.Add(this.btnCreateView);
            this.Controls.Add(this.lblHeader);
            this.Controls.Add(this.txtNewHeader);
            this.Controls.Add(this.lblViewName);
            this.Controls.Add(this.txtViewName);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.listBox2);
            this.Controls.Add(this.listBox1);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.MinimumSize = new Size(820, 370);
            this.Name = "frmCustomView";
            this.ShowIcon = false;
            this.Text = "Custom views";
            this.Load += new EventHandler(this.Form1_Load);
            this.gbFormat.ResumeLayout(false);
            this.gbFormat.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    /// <summary>
    /// Orders columns by ascending Position.
    /// </summary>
    internal class MyListComparator : IComparer<Column>
    {
        public int Compare(Column x, Column y)
        {
            return (int)(x.Position - y.Position);
        }
    } 
}
