using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Text.RegularExpressions;


namespace Halos
{
    public class NumberColumnFilterDialog : Form
    {
        /// <summary>
        /// Index 0 is the empty "no condition" entry and index 6 is "="; the constructor's Position
        /// values depend on this order.
        /// </summary>
        private static readonly string[] operators = { "", ">", "<", "<=", ">=", "<>", "=" };
        private static readonly char[] SpecialChars = { '~', '(', ')', '#', '\\', '/', '=', '>', '<', '+', '-', '*', '%', '&', '|', '^', '\'', '"', '[', ']' };

        #region Constructors

        public NumberColumnFilterDialog(DataTable table, string propertyName, Type propertyType, 
            string initialColumnFilter, string format, IFormatProvider formatProvider)
        {
            // initialize controls
            this.InitializeComponent();
            // remember arguments
            this.table = table;
            this.propertyName = propertyName;
            this.propertyType = propertyType;
            this.initialColumnFilter = initialColumnFilter;
            this.format = format;
            this.formatProvider = formatProvider;
            // build a sorted list of distinct column entries
            List<string> columnValues = new List<string>();
            foreach (DataRow row in table.Rows)
            {
                object value = row[propertyName];
                if (value != System.DBNull.Value)
                {
                    if (value.GetType() == typeof(double))
                    {
                        // Doubles are listed with two decimals, and duplicates are checked after
                        // formatting, so 1.001 and 1.004 both become "1.00".
                        string text = ((double)value).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                        if (!string.IsNullOrWhiteSpace(text) && !columnValues.Contains(text))
                            columnValues.Add(text);
                    }
                    else
                    {
                        string text = value.ToString();
                        if (!string.IsNullOrWhiteSpace(text) && !columnValues.Contains(text))
                            columnValues.Add(text);
                    }
                }
            }
            // Sorted as text, not by number, so "10.00" comes before "9.00".
            columnValues.Sort();
            //
            // initialize combo boxes
            //
            // operator 1
            this.bindingSourceOperator1.DataSource = global::Halos.NumberColumnFilterDialog.operators;
            // 6 is the index of "=" in operators.
            this.bindingSourceOperator1.Position = 6; // equal
            // value 1
            this.bindingSourceValue1.DataSource = columnValues;
            this.comboBoxValue1.DisplayMember = propertyName;
            this.comboBoxValue1.FormatString = format;
            this.comboBoxValue1.FormatInfo = formatProvider;
            // operator 2
            this.bindingSourceOperator2.DataSource = global::Halos.NumberColumnFilterDialog.operators;
            // 0 is the empty entry, so the second condition is off by default.
            this.bindingSourceOperator2.Position = 0; // empty
            // value 2
            this.bindingSourceValue2.DataSource = columnValues;
            this.comboBoxValue2.DisplayMember = propertyName;
            this.comboBoxValue2.FormatString = format;
            this.comboBoxValue2.FormatInfo = formatProvider;

            // labels

            this.Text = Properties.Resources.ColumnFilter;
            this.labelPrompt.Text = Properties.Resources.ViewRowsWhereColumnValue;
            this.radioButtonAnd.Text = Properties.Resources.And;
            this.radioButtonOr.Text = Properties.Resources.Or;
            this.buttonOK.Text = Properties.Resources.OK;
            this.buttonCancel.Text = Properties.Resources.Cancel;
        }

        #endregion


        #region Private Static Methods

        static string EncloseName(string name)
        {
            // Bracketed column names need backslash and ']' escaped, e.g. a]b becomes [a\]b].
            name = '[' + name.Replace("\\", @"\\").Replace("]", @"\]") + ']';
            return name;
        }

        static string EncloseValue(string value, Type type)
        {
            if (type == typeof(string))
            {
                // Single quotes are doubled inside string literals, e.g. O'Brien becomes
                // 'O''Brien'.
                return '\'' + value.Replace("'", "''") + '\'';
            }
            else if (type == typeof(DateTime))
            {
                return '#' + value + '#';
            }

            // Other types, such as numbers, go in unquoted, so the value text must already be a
            // valid literal.
            return value;
        }

        #endregion

        #region Public Properties

        public DataTable Table
        {
            get { return this.table; }
        }

        public string PropertyName
        {
            get { return this.propertyName; }
        }

        public Type PropertyType
        {
            get { return this.propertyType; }
        }

        private string Operator1
        {
            get
            {
                string value = this.bindingSourceOperator1.Current as string;
                return value;
            }

            set
            {
                // A value not in operators gives an index of -1.
                this.bindingSourceOperator1.Position = this.bindingSourceOperator1.IndexOf(value);
            }
        }

        private string Value1
        {
            get
            {
                // The text is used rather than the selected item, because the value combo is not a
                // drop-down list and the user may type a value that is not in the column.
                return this.comboBoxValue1.Text;
            }

            set
            {
                this.comboBoxValue1.Text = value;
            }
        }

        private string ColumnFilter1
        {
            get
            {
                // An empty operator turns off this condition.
                if (this.Operator1 == "")
                {
                    return "";
                }
                else
                {
                    // This writes "[name] op value" with single spaces. The parsing in the setter
                    // below and in ColumnFilter relies on that spacing.
                    return global::Halos.NumberColumnFilterDialog.EncloseName(this.propertyName) 
                        + ' ' + this.Operator1 + ' ' + EncloseValue(this.Value1, this.propertyType);
                }
            }

            set
            {
                if (value == "")
                {
                    this.Operator1 = "";
                    this.Value1 = "";
                }
                else
                {
                    // Single-character operators must be followed by a space. A filter such as
                    // "[x]>5" matches no operator, so both operator and value come out empty.
                    Regex regex = new Regex(@"([^>=<]*)(>=|<=|= |<>|< |> )\s*(.*)");
                    Match match = regex.Match(value);
                    this.Operator1 = match.Groups[2].ToString().Trim();
                    this.Value1 = match.Groups[3].ToString().Trim();
                }
            }
        }

        private string Condition
        {
            get
            {
                // Stays "" when neither radio button is checked.
                string condition = "";
                
                if(this.radioButtonAnd.Checked)
                {
                    condition = "AND";
                }
                else if(this.radioButtonOr.Checked)
                {
                    condition = "OR";
                }

                return condition;
            }

            set
            {
                if (string.Compare(value, "AND", ignoreCase: true) == 0)
                {
                    this.radioButtonAnd.Checked = true;
                }
                else if (string.Compare(value, "OR", ignoreCase: true) == 0)
                {
                    this.radioButtonOr.Checked = true;
                }
                else
                {
                    // Any other text, including "", selects AND.
                    this.radioButtonAnd.Checked = true;
                }
            }
        }

        private string Operator2
        {
            get
            {
                string value = this.bindingSourceOperator2.Current as string;
                return value;
            }

            set
            {
                this.bindingSourceOperator2.Position = this.bindingSourceOperator2.IndexOf(value);
            }
        }

        private string Value2
        {
            get
            {
                return this.comboBoxValue2.Text;
            }

            set
            {
                this.comboBoxValue2.Text = value;
            }
        }

        private string ColumnFilter2
        {
            get
            {
                if (this.Operator2 == "")
                {
                    return "";
                }
                else
                {
                    return global::Halos.NumberColumnFilterDialog.EncloseName(this.propertyName) 
                        + ' ' + this.Operator2 + ' ' + EncloseValue(this.Value2, this.propertyType);
                }
            }

            set
            {
                if (value == "")
                {
                    this.Operator2 = "";
                    this.Value2 = "";
                }
                else
                {
                    Regex regex = new Regex(@"([^>=<]*)(>=|<=|= |<>|< |> )\s*(.*)");
                    Match match = regex.Match(value);
                    this.Operator2 = match.Groups[2].ToString().Trim();
                    this.Value2 = match.Groups[3].ToString().Trim();
                }
            }
        }


        /// <summary>
        /// The combined form is "part1 AND part2" or "part1 OR part2", with single spaces around
        /// the keyword.
        /// </summary>
        public string ColumnFilter
        {
            get
            {
                // if the second part of the column filter is empty,
                // for example:
                //      [propertyName] = ''
                // then just return the first part of the column filter
                if (this.ColumnFilter2 == "")
                {
                    return this.ColumnFilter1;
                }

                // otherwise combine
                return this.ColumnFilter1 + ' ' + this.Condition + ' ' + this.ColumnFilter2;
            }

            set
            {
                // search or split columnFilter using "AND" statement

                string splitter = "AND";
                // The search is case-sensitive, so "and" is not split. AND is searched before OR,
                // so a filter containing both is split at its first AND.
                int index = value.IndexOf(splitter + ' ' + EncloseName(this.propertyName));

                if (index != -1)
                {
                    int start = 0;
                    // The -1 drops the space before the keyword. For example, in "[x] > 1 AND [x]
                    // < 5" the index is 8, and part 1 is the first 7 characters, "[x] > 1".
                    int substringLength = index - 1 - start;
                    this.ColumnFilter1 = value.Substring(start, substringLength);
                    
                    this.Condition = splitter;

                    // The +1 skips the space after the keyword. In the example above, part 2
                    // starts at 12 and is "[x] < 5".
                    start = index + splitter.Length + 1;
                    substringLength = value.Length - start;
                    this.ColumnFilter2 = value.Substring(start, substringLength);

                    return;
                }

                // search or split columnFilter using "OR" statement

                splitter = "OR";
                index = value.IndexOf(splitter + ' ' + EncloseName(this.propertyName));

                if (index != -1)
                {
                    int start = 0;
                    int substringLength = index - 1 - start;
                    this.ColumnFilter1 = value.Substring(start, substringLength);
                    
                    this.Condition = splitter;

                    start = index + splitter.Length + 1;
                    substringLength = value.Length - start;
                    this.ColumnFilter2 = value.Substring(start, substringLength);

                    return;
                }

                // just set in first filter and leave the second filter blank

                {
                    int start = 0;
                    int substringLength = value.Length - start;
                    // With no keyword, the whole string becomes the first condition.
                    this.ColumnFilter1 = value.Substring(start, substringLength);

                    // An empty initial filter opens with "=" selected rather than the blank
                    // operator.
                    if (this.ColumnFilter1 == "")
                    {
                        this.Operator1 = "=";
                    }

                    // The Condition setter turns "" into AND.
                    this.Condition = "";
                    this.ColumnFilter2 = "";
                }
            }
        }

        #endregion

        #region Private Static Methods

        /// <summary>
        /// Any exception from parsing counts as invalid. An empty filter is valid and means no
        /// filtering.
        /// </summary>
        private static bool IsColumnFilterValid(string columnFilter)
        {
            try
            {
                DataView view = new DataView();
                view.RowFilter = columnFilter;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

        #region Public Instance Methods

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // This runs after the constructor's defaults, so the initial filter overrides them.
            // initialColumnFilter must not be null, because the setter calls IndexOf on it; pass
            // "" for no filter.
            this.ColumnFilter = this.initialColumnFilter;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only OK is checked, so Cancel or closing the window always succeeds. An invalid
            // filter keeps the dialog open without a message.
            if ((this.DialogResult == DialogResult.OK) && !IsColumnFilterValid(this.ColumnFilter))
            {
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }

        #endregion


        #region Private Instance Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        ///  Designer generated code - do not modify
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelPrompt = new System.Windows.Forms.Label();
            this.comboBoxOperator1 = new System.Windows.Forms.ComboBox();
            this.bindingSourceOperator1 = new System.Windows.Forms.BindingSource(this.components);
            this.comboBoxValue1 = new System.Windows.Forms.ComboBox();
            this.bindingSourceValue1 = new System.Windows.Forms.BindingSource(this.components);
            this.radioButtonAnd = new System.Windows.Forms.RadioButton();
            this.radioButtonOr = new System.Windows.Forms.RadioButton();
            this.comboBoxOperator2 = new System.Windows.Forms.ComboBox();
            this.bindingSourceOperator2 = new System.Windows.Forms.BindingSource(this.components);
            this.comboBoxValue2 = new System.Windows.Forms.ComboBox();
            this.bindingSourceValue2 = new System.Windows.Forms.BindingSource(this.components);
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceOperator1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceValue1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceOperator2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceValue2)).BeginInit();
            this.SuspendLayout();
            // 
            // labelPrompt
            // 
            this.labelPrompt.AutoSize = true;
            this.labelPrompt.Location = new System.Drawing.Point(12, 9);
            this.labelPrompt.Name = "labelPrompt";
            this.labelPrompt.Size = new System.Drawing.Size(156, 13);
            this.labelPrompt.TabIndex = 0;
            this.labelPrompt.Text = "View rows where column value:";
            // 
            // comboBoxOperator1
            // 
            this.comboBoxOperator1.DataSource = this.bindingSourceOperator1;
            this.comboBoxOperator1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxOperator1.FormattingEnabled = true;
            this.comboBoxOperator1.Location = new System.Drawing.Point(12, 31);
            this.comboBoxOperator1.Name = "comboBoxOperator1";
            this.comboBoxOperator1.Size = new System.Drawing.Size(150, 21);
            this.comboBoxOperator1.TabIndex = 1;
            // 
            // comboBoxValue1
            // 
            this.comboBoxValue1.DataSource = this.bindingSourceValue1;
            this.comboBoxValue1.FormattingEnabled = true;
            this.comboBoxValue1.Location = new System.Drawing.Point(174, 31);
            this.comboBoxValue1.Name = "comboBoxValue1";
            this.comboBoxValue1.Size = new System.Drawing.Size(156, 21);
            this.comboBoxValue1.TabIndex = 2;
            // 
            // radioButtonAnd
            // 
            this.radioButtonAnd.AutoSize = true;
            this.radioButtonAnd.Checked = true;
            this.radioButtonAnd.Location = new System.Drawing.Point(42, 58);
            this.radioButtonAnd.Name = "radioButtonAnd";
            this.radioButtonAnd.Size = new System.Drawing.Size(44, 17);
            this.radioButtonAnd.TabIndex = 3;
            this.radioButtonAnd.TabStop = true;
            this.radioButtonAnd.Text = "And";
            this.radioButtonAnd.UseVisualStyleBackColor = true;
            // 
            // radioButtonOr
            // 
            this.radioButtonOr.AutoSize = true;
            this.radioButtonOr.Location = new System.Drawing.Point(108, 58);
            this.radioButtonOr.Name = "radioButtonOr";
            this.radioButtonOr.Size = new System.Drawing.Size(36, 17);
            this.radioButtonOr.TabIndex = 4;
            this.radioButtonOr.Text = "Or";
            this.radioButtonOr.UseVisualStyleBackColor = true;
            // 
            // comboBoxOperator2
            // 
            this.comboBoxOperator2.DataSource = this.bindingSourceOperator2;
            this.comboBoxOperator2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxOperator2.FormattingEnabled = true;
            this.comboBoxOperator2.Location = new System.Drawing.Point(12, 81);
            this.comboBoxOperator2.Name = "comboBoxOperator2";
            this.comboBoxOperator2.Size = new System.Drawing.Size(150, 21);
            this.comboBoxOperator2.TabIndex = 5;
            // 
            // comboBoxValue2
            // 
            this.comboBoxValue2.DataSource = this.bindingSourceValue2;
            this.comboBoxValue2.FormattingEnabled = true;
            this.comboBoxValue2.Location = new System.Drawing.Point(174, 81);
            this.comboBoxValue2.Name = "comboBoxValue2";
            this.comboBoxValue2.Size = new System.Drawing.Size(156, 21);
            this.comboBoxValue2.TabIndex = 6;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(174, 111);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 7;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(255, 111);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 8;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // NumberColumnFilterDialog
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(343, 143);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.comboBoxValue2);
            this.Controls.Add(this.comboBoxOperator2);
            this.Controls.Add(this.radioButtonOr);
            this.Controls.Add(this.radioButtonAnd);
            this.Controls.Add(this.comboBoxValue1);
            this.Controls.Add(this.comboBoxOperator1);
            this.Controls.Add(this.labelPrompt);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NumberColumnFilterDialog";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Column Filter";
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceOperator1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceValue1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceOperator2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceValue2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelPrompt;
        private System.Windows.Forms.ComboBox comboBoxOperator1;
        private System.Windows.Forms.ComboBox comboBoxValue1;
        private System.Windows.Forms.RadioButton radioButtonAnd;
        private System.Windows.Forms.RadioButton radioButtonOr;
        private System.Windows.Forms.ComboBox comboBoxOperator2;
        private System.Windows.Forms.ComboBox comboBoxValue2;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Data.DataTable table;
        private string propertyName;
        private Type propertyType;
        private string initialColumnFilter;
        private string format;
        private IFormatProvider formatProvider;
        private System.Windows.Forms.BindingSource bindingSourceOperator1;
        private System.Windows.Forms.BindingSource bindingSourceValue1;
        private System.Windows.Forms.BindingSource bindingSourceOperator2;
        private System.Windows.Forms.BindingSource bindingSourceValue2;
    }
}
