using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
#pragma warning disable IDE0044, IDE1006, IDE1005 // ** Not important

namespace Halos
{
    public class StringColumnFilterDialog : Form
    {
        /// <summary>
        /// The empty first entry means "no condition". Both column filter getters return an empty
        /// string for it.
        /// </summary>
        private static readonly string[] operators =
            new string[] { "", Properties.Resources.Begins, Properties.Resources.Ends, Properties.Resources.IsEquals, Properties.Resources.IsNot, Properties.Resources.Like
        };

        private DataTable table;
        private string propertyName;
        private Type propertyType;
        private string initialColumnFilter;
        private readonly string format;
        private IFormatProvider formatProvider;
        private System.ComponentModel.IContainer components;
        private Label labelPrompt;
        private ComboBox comboBoxOperator1;
        private ComboBox comboBoxValue1;
        private RadioButton radioButtonAnd;
        private RadioButton radioButtonOr;
        private ComboBox comboBoxOperator2;
        private ComboBox comboBoxValue2;
        private Button buttonOK;
        private Button buttonCancel;
        private BindingSource bindingSourceOperator1;
        private BindingSource bindingSourceValue1;
        private BindingSource bindingSourceOperator2;
        private BindingSource bindingSourceValue2;

        public StringColumnFilterDialog(DataTable table, string propertyName, Type propertyType, string initialColumnFilter, string format, IFormatProvider formatProvider)
        {
            InitializeComponent();

            this.table = table;
            this.propertyName = propertyName;
            this.propertyType = propertyType;
            this.initialColumnFilter = initialColumnFilter;
            this.format = format;
            this.formatProvider = formatProvider;

            // The sorted view and ToTable(true, ...) give the distinct values of the column in
            // order. Both value lists read this one table, but each has its own binding source, so
            // the two selections move independently.
            DataView dataView = new DataView(table) { Sort = propertyName };
            DataTable dataTable = dataView.ToTable(true, new string[] { propertyName });

            bindingSourceOperator1.Position = 1;
            bindingSourceOperator1.DataSource = operators;

            bindingSourceOperator1.Position = 1;
            bindingSourceValue1.DataSource = dataTable;
            comboBoxValue1.DisplayMember = propertyName;
            comboBoxValue1.FormatString = format;
            comboBoxValue1.FormatInfo = formatProvider;

            // Entry 0 of operators is the empty string, so the second condition starts switched
            // off.
            bindingSourceOperator2.DataSource = operators;
            bindingSourceOperator2.Position = 0;
            bindingSourceValue2.DataSource = dataTable;
            comboBoxValue2.DisplayMember = propertyName;
            comboBoxValue2.FormatString = format;
            comboBoxValue2.FormatInfo = formatProvider;

            Text = Properties.Resources.ColumnFilter;
            labelPrompt.Text = Properties.Resources.ViewRowsWhereColumnValue;
            radioButtonAnd.Text = Properties.Resources.And;
            radioButtonOr.Text = Properties.Resources.Or;
            buttonOK.Text = Properties.Resources.OK;
            buttonCancel.Text = Properties.Resources.Cancel;
        }

        private static readonly char[] SpecialChars = "~()#\\/=><+-*%&|^'\"[]".ToCharArray();

        private static string EncloseName(string name)
        {
            // Backslashes are doubled and a closing bracket gets a backslash, so a column named
            // a]b becomes [a\]b].
            name = "[" + name.Replace("\\", "\\\\").Replace("]", "\\]") + "]";
            return name;
        }

        /// <summary>
        /// Only string values are quoted and escaped. DateTime values are wrapped in # and anything
        /// else is written as it is.
        /// </summary>
        private static string EncloseValue(string value, string prefix, string sufix, Type type)
        {
            if (type == typeof(string)) 
            {
                // Quotes are doubled. * and % are wrapped in brackets so LIKE matches them
                // literally. Brackets first go to a placeholder, which is turned into [[] and []]
                // only after the wildcard step; otherwise the brackets added around * and % would
                // be escaped again. For example a*b[c with suffix * becomes 'a[*]b[[]c*'.
                return "'" + prefix + value
                    .Replace("'", "''")
                    .Replace("[",   @"\\\\\[")
                    .Replace("]",  @"\\\\\]")
                    .Replace("*",    @"[*]")
                    .Replace("%",    @"[%]")
                    .Replace(@"\\\\\[", @"[[]")
                    .Replace(@"\\\\\]", @"[]]")
                    + sufix + "'";
            }
            else if (type == typeof(DateTime))
                return "#" + value + "#";
            else
                return value;
        }

        /// <summary>
        /// Reverses the bracket escaping done by EncloseValue so the dialog shows the plain text.
        /// Doubled quotes are left as they are.
        /// </summary>
        private static string UnencloseValue(string enclosedValue)
        {
            var encodedValue = enclosedValue
                    .Replace("[[]", "[")
                    .Replace("[]]", "]")
                    .Replace("[*]", "*")
                    .Replace("[%]", "%");

            return encodedValue;
        }

        public DataTable Table { get { return table; } }

        public string PropertyName { get { return propertyName; } }

        public Type PropertyType { get { return propertyType; } }

        private string Operator1
        {
            get { return bindingSourceOperator1.Current as string; }
            set { bindingSourceOperator1.Position = bindingSourceOperator1.IndexOf(value); }
        }

        private string Value1
        {
            get { return comboBoxValue1.Text; }
            set { comboBoxValue1.Text = value; }
        }

        private string ColumnFilter1
        {
            get
            {
                // An empty operator gives an empty expression. ColumnFilter relies on this to
                // leave the second condition out.
                if (string.IsNullOrWhiteSpace(Operator1)) return "";

                // Begins on column Name with ab gives [Name] LIKE 'ab*'.
                if (Operator1.Equals(Properties.Resources.Begins))
                    return EncloseName(propertyName) + " LIKE " + EncloseValue(Value1, "", "*", propertyType);

                if (Operator1.Equals(Properties.Resources.Ends))
                    return EncloseName(propertyName) + " LIKE " + EncloseValue(Value1, "*", "", propertyType);

                if (Operator1.Equals(Properties.Resources.Contains))
                    return EncloseName(propertyName) + " LIKE " + EncloseValue(Value1, "*", "*", propertyType);   

                if (Operator1.Equals(Properties.Resources.Like))
                    return EncloseName(propertyName) + " LIKE " + EncloseValue(Value1, "", "", propertyType);

                // Equality is written as LIKE with no wildcard. EncloseValue escapes every * and
                // %, so this matches the whole value exactly.
                if (Operator1.Equals(Properties.Resources.IsEquals)) 
                    return EncloseName(propertyName) + " LIKE " + EncloseValue(Value1, "", "", propertyType);
                
                if (Operator1.Equals(Properties.Resources.IsNot)) 
                    return EncloseName(propertyName) + " <> " + EncloseValue(Value1, "", "", propertyType);
                
                // Any other operator text is placed between name and value as it stands.
                return EncloseName(propertyName) + " " + Operator1 + " " + EncloseValue(Value1, "", "", propertyType);
            }
            set
            {
                if (value == "")
                {
                    Operator1 = "";
                    Value1 = "";
                }
                else
                {
                    // Group 2 is the operator and group 3 the text inside the outermost quotes.
                    // The greedy groups let a quote inside the value stay part of it.
                    System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"(.*)( LIKE | <> )\s*\'(.*)\'");
                    System.Text.RegularExpressions.Match match = regex.Match(value);
                    switch (match.Groups[2].ToString().Trim())
                    {
                        case "LIKE":
                            Operator1 = Properties.Resources.Like;
                            break;
                        case "<>":
                            Operator1 = Properties.Resources.IsNot;
                            break;
                    }

                    Value1 = match.Groups[3].ToString().Trim();

                    // expand "LIKE" operator depending on the content of match.group[3]

                    string myOperator = Operator1;
                    string myValue = Value1;
                    // Turns a LIKE value back into the choice that produced it from where the *
                    // wildcards sit, e.g. ab* gives Begins with ab.
                    ExpandLikeOperator(ref myOperator, ref myValue);
                    Operator1 = myOperator;
                    Value1 = myValue;
                }
            }
        }

        private void ExpandLikeOperator(ref string myOperator, ref string myValue)
        {
            // Only LIKE is expanded. A <> condition stays IsNot with its value unchanged.
            if (myOperator != Properties.Resources.Like) return;

            string _value = myValue.Trim();

            if (_value.Length > 1 & _value.StartsWith("*") & _value.EndsWith("*"))
            {
                myValue = _value.Substring(1, _value.Length - 2);
                myOperator = Properties.Resources.Like;
                return;
            }
            if (_value.StartsWith("*") & !_value.EndsWith("*"))
            {
                myValue = _value.Substring(1, _value.Length - 1);
                myOperator = Properties.Resources.Ends;
                return;
            }
            if ((!_value.StartsWith("*") | _value.Length == 1) & _value.EndsWith("*"))
            {
                myValue = _value.Substring(0, _value.Length - 1);
                myOperator = Properties.Resources.Begins;
                return;
            }
            if (!_value.StartsWith("*") & !_value.EndsWith("*"))
            {
                myValue = _value;
                myOperator = Properties.Resources.IsEquals;
                return;
            }
        }

        private string Condition
        {
            get
            {
                string condition = "";
                if (radioButtonAnd.Checked)
                    condition = "AND";
                else if (radioButtonOr.Checked)
                    condition = "OR";
                return condition;
            }
            set
            {
                // Anything other than AND or OR, including the empty string, selects AND.
                if (string.Compare(value, "AND", true) == 0)
                    radioButtonAnd.Checked = true;
                else if (string.Compare(value, "OR", true) == 0)
                    radioButtonOr.Checked = true;
                else
                    radioButtonAnd.Checked = true;
            }
        }

        private string Operator2
        {
            get { return bindingSourceOperator2.Current as string; }
            set { bindingSourceOperator2.Position = bindingSourceOperator2.IndexOf(value); }
        }

        private string Value2
        {
            get { return comboBoxValue2.Text; }
            set { comboBoxValue2.Text = value; }
        }

        private string ColumnFilter2
        {
            get
            {
                if (string.IsNullOrWhiteSpace(Operator2)) return "";

                if (Operator2.Equals(Properties.Resources.Begins))
                    return EncloseName(propertyName) + " LIKE " + EncloseValue(Value2, "", "*", propertyType);

                if (Operator2.Equals(Properties.Resources.Ends))
                    return EncloseName(propertyName) + " LIKE " + EncloseValue(Value2, "*", "", propertyType);

                if (Operator2.Equals(Properties.Resources.Contains))
                    return EncloseName(propertyName) + " LIKE " + EncloseValue(Value2, "*", "*", propertyType);

                if (Operator2.Equals(Properties.Resources.Like))
                    return EncloseName(propertyName) + " LIKE " + EncloseValue(Value2, "", "", propertyType);

                if (Operator2.Equals(Properties.Resources.IsEquals))
                    return EncloseName(propertyName) + " LIKE " + EncloseValue(Value2, "", "", propertyType);

                if (Operator2.Equals(Properties.Resources.IsNot))
                    return EncloseName(propertyName) + " <> " + EncloseValue(Value2, "", "", propertyType);

                return EncloseName(propertyName) + " " + Operator2 + " " + EncloseValue(Value2, "", "", propertyType);
            }
            set
            {
                if (value == "")
                {
                    Operator2 = "";
                    Value2 = "";
                }
                else
                {
                    System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"(.*)( LIKE | <> )\s*\'(.*)\'");
                    System.Text.RegularExpressions.Match match = regex.Match(value);
                    switch (match.Groups[2].ToString().Trim())
                    {
                        case "LIKE":
                            Operator2 = Properties.Resources.Like;
                            break;
                        case "<>":
                            Operator2 = Properties.Resources.IsNot;
                            break;
                    }
                    Value2 = match.Groups[3].ToString().Trim();

                    // expand "LIKE" operator depending on the content of match.group[3]

                    string myOperator = Operator2;
                    string myValue = Value2;
                    ExpandLikeOperator(ref myOperator, ref myValue);
                    Operator2 = myOperator;
                    Value2 = myValue;
                }
            }
        }

        public string ColumnFilter
        {
            get
            {
                // The combiner and the second condition are added only when the second operator is
                // set.
                if (ColumnFilter2=="")
                    return ColumnFilter1;
                else
                    return ColumnFilter1 + " " + Condition + " " + ColumnFilter2;
            }
            set
            {
                string condition= "AND";
                // AND is searched before OR, and only the first match splits the text. The -1 and
                // +1 skip the single spaces the getter puts around the combiner. For [N] LIKE 'a*'
                // AND [N] LIKE '*z', AND is at 14, so the first part is 13 characters and the
                // second starts at 18.
                int indexOfCondition = IndexOfCondition(value, condition, propertyName);
                if (indexOfCondition != -1)
                {
                    // First operand and value
                    int startIndexOfFirstOperand = 0;
                    int lengthOfFirstOperand = indexOfCondition - 1 - startIndexOfFirstOperand;
                    // Brackets are unescaped before parsing, so the value boxes show the plain
                    // text.
                    ColumnFilter1 = UnencloseValue(value.Substring(startIndexOfFirstOperand, lengthOfFirstOperand));

                    // The setter comes after ColumnFilter1 on purpose, so the radio buttons
                    // reflect the combiner that was found.
                    Condition = condition;

                    // Second operand and value
                    int startIndexOfSecondOperand = indexOfCondition + condition.Length + 1;
                    int lengthOfSecondOperand = value.Length - startIndexOfSecondOperand;
                    ColumnFilter2 = UnencloseValue(value.Substring(startIndexOfSecondOperand, lengthOfSecondOperand));
                    return;
                }

                condition = "OR";
                indexOfCondition = IndexOfCondition(value, condition, propertyName);
                if (indexOfCondition != -1)
                {
                    // First operand and value
                    int startIndexOfFirstOperand = 0;
                    int lengthOfFirstOperand = indexOfCondition - 1 - startIndexOfFirstOperand;
                    ColumnFilter1 = UnencloseValue(value.Substring(startIndexOfFirstOperand, lengthOfFirstOperand));

                    Condition = condition;

                    // Second operand and value
                    int startIndexOfSecondOperand = indexOfCondition + condition.Length + 1;
                    int lengthOfSecondOperand = value.Length - startIndexOfSecondOperand;
                    ColumnFilter2 = UnencloseValue(value.Substring(startIndexOfSecondOperand, lengthOfSecondOperand));

                    return;
                }

                // First operand and value
                int indexOfFirstOperand = 0;
                int lengthOfFirstString = value.Length - indexOfFirstOperand;
                ColumnFilter1 = UnencloseValue(value.Substring(indexOfFirstOperand, lengthOfFirstString));
                if (ColumnFilter1=="")
                    Operator1 = "=";

                // With no combiner, AND is checked and the second condition is cleared.
                Condition = "";
                ColumnFilter2 = "";
            }
        }

        private static int IndexOfCondition(string value, string condition, string name)
        {
            int index = value.IndexOf("' " + condition + " " + EncloseName(name), StringComparison.Ordinal);
            return index == -1 ? -1 : index + 2;
        }

        private static bool IsColumnFilterValid(string columnFilter)
        {
            try
            {
                // Any exception raised while the expression is parsed counts as invalid.
                new DataView().RowFilter = columnFilter;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // This runs at load, after the constructor has filled the operator and value lists, so
            // the parsed values can be selected. initialColumnFilter must not be null because the
            // ColumnFilter setter calls IndexOf on it.
            this.ColumnFilter = initialColumnFilter;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // When OK is pressed and the expression does not parse, the close is cancelled and the
            // dialog stays open for correction. Cancel always closes.
            if (DialogResult == DialogResult.OK && !IsColumnFilterValid(ColumnFilter))
                e.Cancel = true;
            base.OnFormClosing(e);
        }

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
            ((System.ComponentModel.ISupportInitialize) (this.bindingSourceOperator1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.bindingSourceValue1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.bindingSourceOperator2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.bindingSourceValue2)).BeginInit();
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
            // StringColumnFilterDialog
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
            this.Name = "StringColumnFilterDialog";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Column Filter";
            ((System.ComponentModel.ISupportInitialize) (this.bindingSourceOperator1)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.bindingSourceValue1)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.bindingSourceOperator2)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.bindingSourceValue2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
