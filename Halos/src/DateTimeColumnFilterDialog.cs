/*
 * Shows a dialog that turns one date column's filter into up to two "[name] op 'value'" conditions
 * and back again. The constructor fills both value combos with the column's distinct dates and
 * binds both operator combos to one shared operator list. OnLoad passes the starting filter to the
 * ColumnFilter setter, which splits it at the joining word and hands each half to ColumnFilter1 or
 * ColumnFilter2. Those setters place the operator and value into the controls. Operator changes
 * and calendar picks rewrite the value text in the dialog's format, moving it to the end of the
 * day for ">". When OK closes the dialog, ColumnFilter rebuilds the expression and the close is
 * refused unless a DataView accepts it.
 */
namespace Halos
{
    using System;
    using System.Data;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using global::Halos.Properties;

    /// <summary>
    /// Builds a row filter on one date column from up to two comparisons joined by AND or OR. The
    /// result is read from ColumnFilter after the dialog closes with OK.
    /// </summary>
    public class DateTimeColumnFilterDialog : Form
    {
        /// <summary>
        /// propertyName must name a column of table, because the row lookups below use it as a
        /// column name. Every non-null value in that column must convert to DateTime, or building
        /// the list throws here.
        /// </summary>
        public DateTimeColumnFilterDialog(DataTable table, string propertyName, Type propertyType, 
            string initialColumnFilter, 
            string format, IFormatProvider formatProvider)
        {
            // This must run first, because the binding sources and combos it creates are assigned
            // to in the lines below.
            InitializeComponent();
            this.table = table;
            this.propertyName = propertyName;
            this.propertyType = propertyType;
            // The string is kept until OnLoad, which parses it into the controls. It must not be
            // null, because the ColumnFilter setter calls IndexOf on it.
            this.initialColumnFilter = initialColumnFilter;
            this.format = format;
            this.formatProvider = formatProvider;

            // Nulls are skipped and the rest are sorted before Distinct, so each combo lists every
            // date once, in order. Both combos use this one list through separate binding sources,
            // so their positions stay independent.
            List<DateTime> list = (table
                .AsEnumerable()
                .Cast<DataRow>()
                .Where(row => (! row.IsNull(propertyName)))
                .OrderBy(row=>row[propertyName])
                .Select(row=> Convert.ToDateTime(row[propertyName])))
                .Distinct()
                .ToList();

            // Both operator binding sources wrap the same static array, so the two rows offer
            // identical choices.
            this.bindingSourceOperator1.DataSource = operators;
            // Position 6 is "=" and position 0 is "", so the first condition starts as equality
            // and the second starts off. These positions depend on the order of the operators
            // array.
            this.bindingSourceOperator1.Position = 6;
            this.bindingSourceValue1.DataSource = list;
            this.comboBoxValue1.DisplayMember = propertyName;
            // With FormattingEnabled set in InitializeComponent, each listed DateTime is shown
            // using this format and provider.
            this.comboBoxValue1.FormatString = format;
            this.comboBoxValue1.FormatInfo = formatProvider;
            this.bindingSourceOperator2.DataSource = operators;
            this.bindingSourceOperator2.Position = 0;
            this.bindingSourceValue2.DataSource = list;
            this.comboBoxValue2.DisplayMember = propertyName;
            this.comboBoxValue2.FormatString = format;
            this.comboBoxValue2.FormatInfo = formatProvider;

            // These resource strings replace the fixed English captions that InitializeComponent
            // set.
            this.Text = Resources.ColumnFilter; 
            this.labelPrompt.Text = Resources.ViewRowsWhereColumnValue; 
            this.radioButtonAnd.Text = Resources.And; 
            this.radioButtonOr.Text = Resources.Or; 
            this.buttonOK.Text = Resources.OK; 
            this.buttonCancel.Text = Resources.Cancel; 
        }

        // 以下の文字をエスケープ： \ ] 
        // [ は考慮しない
        static string EncloseName(string name)
        {
            // Backslashes are doubled before ] is escaped, so the backslash added for ] is not
            // doubled again. For example, a]b becomes [a\]b].
            name = ("[" + name.Replace("\\", "\\\\").Replace("]", "\\]") + "]");
            return name;
        }

        /// <summary>
        /// The value text is quoted exactly as typed, with no date parsing, so whatever the combo
        /// shows goes into the filter.
        /// </summary>
        static string EncloseValue(string value, Type type)
        {
            // Doubling ' keeps a quote inside the value from ending the literal, so it's becomes
            // 'it''s'.
            return ("'" + value.Replace("'", "''") + "'");
        }

        /// <summary>
        /// Table, PropertyName and PropertyType return the constructor arguments unchanged.
        /// </summary>
        public DataTable Table
        {
            get
            {
                return this.table;
            }
        }

        public string PropertyName
        {
            get
            {
                return this.propertyName;
            }
        }

        public Type PropertyType
        {
            get
            {
                return this.propertyType;
            }
        }

        /// <summary>
        /// Reads and writes the first operator through its binding source rather than the combo, so
        /// the value is one of the entries of operators.
        /// </summary>
        private string Operator1
        {
            get
            {
                return this.bindingSourceOperator1.Current as string;
            }

            set
            {
                // Selects the entry equal to value in the operator list.
                this.bindingSourceOperator1.Position = this.bindingSourceOperator1.IndexOf(value);
            }
        }

        void comboBoxOperator1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Text of five characters or fewer, including empty, is left alone. Longer text that
            // parses as a date is reformatted. Dropping the time here means that moving
            // away from ">" returns the value to midnight.
            DateTime date;
            if (Value1.Trim().Length > 5 && DateTime.TryParse(Value1, out date))
            { 
                date = date.Date;
                // For example, if the text is 12/9/2013 and ">" is chosen, the date becomes the
                // last millisecond of that day, so the filter excludes the whole of 12/9.
                if ((string)comboBoxOperator1.SelectedItem == ">")
                {
// "12/9/2013 0:00:00" 　⇒　"12/9/2013 23:59:59.999"
                    date = date.AddDays(1).AddMilliseconds(-1);
                }
                // Writing Text puts the date back in the dialog's format, so a date typed in
                // another layout is normalized whenever the operator changes.
                comboBoxValue1.Text = date.ToString(format, formatProvider);
            }
        }

        /// <summary>
        /// Does the same for the second row as comboBoxOperator1_SelectedIndexChanged does for the
        /// first.
        /// </summary>
        void comboBoxOperator2_SelectedIndexChanged(object sender, EventArgs e)
        {
            DateTime date;
            // For example, "12/9" has four characters and stays as typed, while "12/9/2013" has
            // nine and is parsed and rewritten.
            if (Value2.Trim().Length > 5 && DateTime.TryParse(Value2, out date))
            {
                date = date.Date;
                if ((string)comboBoxOperator2.SelectedItem == ">")
                {
// "12/9/2013 0:00:00" 　⇒　"12/9/2013 23:59:59.999"
                    date = date.AddDays(1).AddMilliseconds(-1);
                }
                comboBoxValue2.Text = date.ToString(format, formatProvider);
            }
        }

        /// <summary>
        /// Uses the combo's text rather than its selected item, so a typed date counts even when it
        /// is not in the list.
        /// </summary>
        private string Value1
        {
            get
            {
                return this.comboBoxValue1.Text;
            }

            set
            {
                this.comboBoxValue1.Text = value;
            }
        }

        /// <summary>
        /// Returns the first row as one condition, or "" when its operator is the empty entry. The
        /// ColumnFilter getter uses that "" to decide what it returns.
        /// </summary>
        private string ColumnFilter1
        {
            get
            {
                if (this.Operator1 == "")
                {
                    return "";
                }
                else
                {
                    // Produces "[name] op 'value'", the shape the setter below parses back.
                    return String.Join(" ", new string[] { EncloseName(this.propertyName),
    this.Operator1, EncloseValue(this.Value1, this.propertyType)});
                }
            }
            // The input must begin with this dialog's enclosed column name. Only that name's
            // length is used to find where the operator starts.
            set
            {
                if (value == "")
                {
                    this.Operator1 = "";
                    this.Value1 = "";
                }
                else
                {
                    int startIndex, length;

                    startIndex = 0;
                    length = EncloseName(this.propertyName).Length;

                    startIndex += (length + 1);
                    // If no space follows the operator, IndexOf gives -1, the length turns
                    // negative and Substring throws. Input of any other shape therefore fails
                    // here.
                    length = (value.IndexOf(' ', startIndex) - startIndex);
                    this.Operator1 = value.Substring(startIndex, length);

                    // Expects the getter's shape: name, space, operator, space, quoted value. The
                    // extra 1 skips the opening quote. For "[Col] >= 'v'" the name is 5 long, the
                    // operator starts at 6 with length 2, and the value starts at 10 and is "v".
                    startIndex += (length + 2);
                    length = (value.IndexOf('\'', startIndex) - startIndex);
                    this.Value1 = value.Substring(startIndex, length);
                }
            }
        }

        /// <summary>
        /// Reports which of the two radio buttons is checked as the joining word that the
        /// ColumnFilter getter puts between the conditions.
        /// </summary>
        private string Condition
        {
            get
            {
                string condition = "";
                // Returns "" when neither button is checked.
                if (this.radioButtonAnd.Checked)
                {
                    condition = "AND";
                }
                else if (this.radioButtonOr.Checked)
                {
                    condition = "OR";
                }
                return condition;
            }

            set
            {
                // Case is ignored. Anything other than AND or OR, including "", selects And.
                if (String.Compare(value, "AND", true) == 0)
                {
                    this.radioButtonAnd.Checked = true;
                }
                else if (String.Compare(value, "OR", true) == 0)
                {
                    this.radioButtonOr.Checked = true;
                }
                else
                {
                    this.radioButtonAnd.Checked = true;
                }
            }
        }

        /// <summary>
        /// Does for the second operator combo what Operator1 does for the first, through
        /// bindingSourceOperator2.
        /// </summary>
        private string Operator2
        {
            get
            {
                return this.bindingSourceOperator2.Current as string;
            }

            set
            {
                this.bindingSourceOperator2.Position = this.bindingSourceOperator2.IndexOf(value);
            }
        }

        /// <summary>
        /// Like Value1, this is the raw combo text of the second row.
        /// </summary>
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
                // An empty second operator makes ColumnFilter drop both this condition and the
                // And/Or choice.
                if (this.Operator2 == "")
                {
                    return "";
                }
                else
                {
                    // Produces "[name] op 'value'", the same shape ColumnFilter2's setter parses.
                    return String.Join(" ", new string[] { EncloseName(this.propertyName),
    this.Operator2, EncloseValue(this.Value2, this.propertyType)});
                }
            }
            // Has the same input rules as ColumnFilter1's setter: the enclosed name, a space, the
            // operator, a space and a quoted value.
            set
            {
                if (value == "")
                {
                    this.Operator2 = "";
                    this.Value2 = "";
                }
                else
                {
                    int startIndex, length;

                    startIndex = 0;
                    length = EncloseName(this.propertyName).Length;

                    startIndex += (length + 1);
                    length = (value.IndexOf(' ', startIndex) - startIndex);
                    this.Operator2 = value.Substring(startIndex, length);

                    // As in ColumnFilter1: the extra 1 skips the opening quote, and the value runs
                    // to the next quote.
                    startIndex += (length + 2);
                    length = (value.IndexOf('\'', startIndex) - startIndex);
                    this.Value2 = value.Substring(startIndex, length);
                }
            }
        }

        public string ColumnFilter
        {
            // For example, "[D] >= '1/1/2013'" and "[D] < '2/1/2013'" with Or checked give "[D] >=
            // '1/1/2013' OR [D] < '2/1/2013'".
            get
            {
                // Without a second condition, the first is returned alone with no joining word.
                if (this.ColumnFilter2 == "")
                {
                    // 条件式を AND、OR などでつないでいない
                    return this.ColumnFilter1;
                }
                else
                {
                    // 条件式を AND、OR などでつないでいる
                    return String.Join(" ", new string[] { this.ColumnFilter1, this.Condition, this.ColumnFilter2 });
                }
            }

            set
            {
                string condition;
                int startIndex, length, conditionIndex;

                condition = "AND";
                // The pattern spans the first value's closing quote, the word and the next name,
                // so AND inside a quoted value is not matched. For "[D] = 'x' AND [D] > 'y'", the
                // match is at 8 and the word at 10, so the first part is 9 characters and the
                // second starts at 14.
                startIndex = value.IndexOf("' " + condition + " " + EncloseName(this.propertyName));
                // AND is searched before OR, so a string that matches both patterns is split at
                // the AND.
                if (startIndex != -1)
                {
                    // 条件式を AND でつないでいる
                    conditionIndex = startIndex + 2;
                    startIndex = 0;
                    // The minus 1 drops the space before the joining word. "A AND B" gives "A",
                    // and the plus 1 below skips the space after it, giving "B".
                    length = conditionIndex - 1 - startIndex;	// 式 1 を取り出す
                    this.ColumnFilter1 = value.Substring(startIndex, length);
                    this.Condition = condition;
                    startIndex = conditionIndex + condition.Length + 1;
                    length = value.Length - startIndex;					// 式 2 を取り出す
                    this.ColumnFilter2 = value.Substring(startIndex, length);
                }
                else
                {
                    // This runs the same steps with OR. Because the word is one character shorter,
                    // the second part starts at conditionIndex + 3.
                    condition = "OR";
                    startIndex = value.IndexOf("' " + condition + " " + EncloseName(this.propertyName));
                    if (startIndex != -1)
                    {
                        // 条件式を OR でつないでいる
                        conditionIndex = startIndex + 2;
                        startIndex = 0;
                        length = conditionIndex - 1 - startIndex;	// 式 1 を取り出す
                        this.ColumnFilter1 = value.Substring(startIndex, length);
                        this.Condition = condition;
                        startIndex = conditionIndex + condition.Length + 1;
                        length = value.Length - startIndex;					// 式 2 を取り出す
                        this.ColumnFilter2 = value.Substring(startIndex, length);
                    }
                    else
                    {
                        // 条件式を AND、OR でつないでいない
                        startIndex = 0;
                        length = value.Length - startIndex;					// 式 1 を取り出す
                        // With no joining word, the whole string must be "" or a single "[name] op
                        // 'value'".
                        this.ColumnFilter1 = value.Substring(startIndex, length);
                        // An empty filter leaves the dialog with "=" rather than no operator. The
                        // empty Condition falls back to And.
                        if (this.ColumnFilter1 == "")
                        {
                            this.Operator1 = "=";
                        }
                        this.Condition = "";
                        // Clears the second row to the empty operator and empty text, so the
                        // rebuilt filter has only the first condition.
                        this.ColumnFilter2 = "";
                    }
                }
            }
        }

        /// <summary>
        /// Checks the expression only for syntax, so a wrong column name or a value that is not a
        /// date is not detected here.
        /// </summary>
        static bool IsColumnFilterValid(string columnFilter)
        {
            try
            {
                // A DataView with no table checks only the expression's syntax. Any exception
                // counts as invalid.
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
            // This runs in OnLoad, after the constructor has bound the operator lists, so the
            // Operator setters can find their entries.
            this.ColumnFilter = this.initialColumnFilter;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only OK is checked. Cancelling the close keeps the dialog open with the user's
            // input, and Cancel always closes.
            if ((this.DialogResult == DialogResult.OK) && (!IsColumnFilterValid(this.ColumnFilter)))
            {
                e.Cancel = true;
            }
            // The base call comes after Cancel is set, so FormClosing subscribers see the refused
            // close and can change it.
            base.OnFormClosing(e);
        }

        void buttonDate1_Click(object sender, EventArgs e)
        {
            // InitializeComponent sets a fixed TodayDate, so it is reset to the current day each
            // time the calendar opens.
            toolStripMonthCalendar1.TodayDate = DateTime.Today;
            DateTime dateTime;
            // The calendar opens on the typed date if the text parses, otherwise on today.
            if (DateTime.TryParse(comboBoxValue1.Text, out dateTime))
            {
                toolStripMonthCalendar1.SelectionRange = new SelectionRange(dateTime, dateTime);
            }
            else
            {
                toolStripMonthCalendar1.SelectionRange = new SelectionRange(DateTime.Today, DateTime.Today);
            }
            // The calendar is placed flush with the button's right edge and overlaps its bottom
            // edge by one pixel.
            dropDown1.Show(this.buttonDate1, new Point(this.buttonDate1.Width - dropDown1.Width, this.buttonDate1.Height - 1));

        }

        void buttonDate2_Click(object sender, EventArgs e)
        {
            toolStripMonthCalendar2.TodayDate = DateTime.Today;
            DateTime dateTime;
            // The calendar opens on the typed date if the text parses, otherwise on today.
            if (DateTime.TryParse(comboBoxValue2.Text, out dateTime))
            {
                toolStripMonthCalendar2.SelectionRange = new SelectionRange(dateTime, dateTime);
            }
            else
            {
                toolStripMonthCalendar2.SelectionRange = new SelectionRange(DateTime.Today, DateTime.Today);
            }
            // The calendar is placed as for buttonDate1: right edges aligned, overlapping by one
            // pixel.
            dropDown2.Show(this.buttonDate2, new Point(this.buttonDate2.Width - dropDown2.Width, this.buttonDate2.Height - 1));
        }

        void toolStripMonthCalendar1_DateSelected(object sender, DateRangeEventArgs e)
        {
            // The drop-down is hidden before the text changes, so the calendar closes as soon as a
            // date is picked.
            dropDown1.Hide();
            // The calendar's time part is dropped, so a picked date means midnight unless the ">"
            // rule below applies.
            DateTime date = e.Start.Date;
            if (Operator1 == ">")
            {
// "12/9/2013 0:00:00" 　⇒　"12/9/2013 23:59:59.999"
                date = date.AddDays(1).AddMilliseconds(-1);
            }

            // The text is written in the same format as the operator handlers use, keeping both
            // rows consistent.
            comboBoxValue1.Text = date.ToString(format, formatProvider);
        }

        /// <summary>
        /// Does for the second row what toolStripMonthCalendar1_DateSelected does for the first,
        /// closing dropDown2 and writing comboBoxValue2.
        /// </summary>
        void toolStripMonthCalendar2_DateSelected(object sender, DateRangeEventArgs e)
        {
            dropDown2.Hide();
            // The time part is dropped, as with the first calendar.
            DateTime date = e.Start.Date;
            if (Operator2 == ">")
            {
// "12/9/2013 0:00:00" 　⇒　"12/9/2013 23:59:59.999"
                date = date.AddDays(1).AddMilliseconds(-1);
            }

            comboBoxValue2.Text = date.ToString(format, formatProvider);
        }

        /// <summary>
        /// Disposes the container that owns the binding sources and image list, then lets the base
        /// dispose the form and its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls and wires the event handlers. BeginInit and EndInit
        /// wrap the binding source setup, and the constructor later overwrites the captions set
        /// here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DateTimeColumnFilterDialog));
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
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.buttonDate1 = new System.Windows.Forms.Button();
            this.buttonDate2 = new System.Windows.Forms.Button();
            this.dropDown1 = new System.Windows.Forms.ToolStripDropDown();
            this.toolStripMonthCalendar1 = new ToolStripMonthCalendar();
            this.dropDown2 = new System.Windows.Forms.ToolStripDropDown();
            this.toolStripMonthCalendar2 = new ToolStripMonthCalendar();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceOperator1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceValue1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceOperator2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceValue2)).BeginInit();
            this.dropDown1.SuspendLayout();
            this.dropDown2.SuspendLayout();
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
            this.comboBoxOperator1.Size = new System.Drawing.Size(130, 21);
            this.comboBoxOperator1.TabIndex = 1;
            this.comboBoxOperator1.SelectedIndexChanged += new System.EventHandler(this.comboBoxOperator1_SelectedIndexChanged);
            // 
            // comboBoxValue1
            // 
            this.comboBoxValue1.DataSource = this.bindingSourceValue1;
            this.comboBoxValue1.FormattingEnabled = true;
            this.comboBoxValue1.Location = new System.Drawing.Point(148, 31);
            this.comboBoxValue1.Name = "comboBoxValue1";
            this.comboBoxValue1.Size = new System.Drawing.Size(156, 21);
            this.comboBoxValue1.TabIndex = 2;
            // 
            // radioButtonAnd
            // 
            this.radioButtonAnd.AutoSize = true;
            this.radioButtonAnd.Checked = true;
            this.radioButtonAnd.Location = new System.Drawing.Point(50, 58);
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
            this.radioButtonOr.Location = new System.Drawing.Point(100, 58);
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
            this.comboBoxOperator2.Size = new System.Drawing.Size(130, 21);
            this.comboBoxOperator2.TabIndex = 5;
            this.comboBoxOperator2.SelectedIndexChanged += new System.EventHandler(this.comboBoxOperator2_SelectedIndexChanged);
            // 
            // comboBoxValue2
            // 
            this.comboBoxValue2.DataSource = this.bindingSourceValue2;
            this.comboBoxValue2.FormattingEnabled = true;
            this.comboBoxValue2.Location = new System.Drawing.Point(148, 81);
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
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "calendar.bmp");
            this.imageList.Images.SetKeyName(1, "calendar2.bmp");
            this.imageList.Images.SetKeyName(2, "calendar3.bmp");
            // 
            // buttonDate1
            // 
            this.buttonDate1.ImageIndex = 2;
            this.buttonDate1.ImageList = this.imageList;
            this.buttonDate1.Location = new System.Drawing.Point(310, 30);
            this.buttonDate1.Name = "buttonDate1";
            this.buttonDate1.Size = new System.Drawing.Size(23, 23);
            this.buttonDate1.TabIndex = 9;
            this.buttonDate1.UseVisualStyleBackColor = true;
            this.buttonDate1.Click += new System.EventHandler(this.buttonDate1_Click);
            // 
            // buttonDate2
            // 
            this.buttonDate2.ImageIndex = 2;
            this.buttonDate2.ImageList = this.imageList;
            this.buttonDate2.Location = new System.Drawing.Point(310, 80);
            this.buttonDate2.Name = "buttonDate2";
            this.buttonDate2.Size = new System.Drawing.Size(23, 23);
            this.buttonDate2.TabIndex = 10;
            this.buttonDate2.UseVisualStyleBackColor = true;
            this.buttonDate2.Click += new System.EventHandler(this.buttonDate2_Click);
            // 
            // dropDown1
            // 
            this.dropDown1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMonthCalendar1});
            this.dropDown1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.dropDown1.Name = "dropDown1";
            this.dropDown1.Padding = new System.Windows.Forms.Padding(0);
            this.dropDown1.Size = new System.Drawing.Size(227, 162);
            // 
            // toolStripMonthCalendar1
            // 
            this.toolStripMonthCalendar1.AnnuallyBoldedDates = new System.DateTime[0];
            this.toolStripMonthCalendar1.BoldedDates = new System.DateTime[0];
            this.toolStripMonthCalendar1.CalendarDimensions = new System.Drawing.Size(1, 1);
            this.toolStripMonthCalendar1.FirstDayOfWeek = System.Windows.Forms.Day.Default;
            this.toolStripMonthCalendar1.Margin = new System.Windows.Forms.Padding(0);
            this.toolStripMonthCalendar1.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.toolStripMonthCalendar1.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.toolStripMonthCalendar1.MonthlyBoldedDates = new System.DateTime[0];
            this.toolStripMonthCalendar1.Name = "toolStripMonthCalendar1";
            this.toolStripMonthCalendar1.SelectionRange = new System.Windows.Forms.SelectionRange(new System.DateTime(2013, 6, 13, 0, 0, 0, 0), new System.DateTime(2013, 6, 13, 0, 0, 0, 0));
            this.toolStripMonthCalendar1.Size = new System.Drawing.Size(164, 155);
            this.toolStripMonthCalendar1.Text = "toolStripMonthCalendar1";
            this.toolStripMonthCalendar1.TitleBackColor = System.Drawing.SystemColors.ActiveCaption;
            this.toolStripMonthCalendar1.TitleForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.toolStripMonthCalendar1.TodayDate = new System.DateTime(2013, 6, 13, 0, 0, 0, 0);
            this.toolStripMonthCalendar1.TrailingForeColor = System.Drawing.SystemColors.GrayText;
            this.toolStripMonthCalendar1.DateSelected += new System.Windows.Forms.DateRangeEventHandler(this.toolStripMonthCalendar1_DateSelected);
            // 
            // dropDown2
            // 
            this.dropDown2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMonthCalendar2});
            this.dropDown2.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.dropDown2.Name = "dropDown2";
            this.dropDown2.Padding = new System.Windows.Forms.Padding(0);
            this.dropDown2.Size = new System.Drawing.Size(227, 162);
            // 
            // toolStripMonthCalendar2
            // 
            this.toolStripMonthCalendar2.AnnuallyBoldedDates = new System.DateTime[0];
            this.toolStripMonthCalendar2.BoldedDates = new System.DateTime[0];
            this.toolStripMonthCalendar2.CalendarDimensions = new System.Drawing.Size(1, 1);
            this.toolStripMonthCalendar2.FirstDayOfWeek = System.Windows.Forms.Day.Default;
            this.toolStripMonthCalendar2.Margin = new System.Windows.Forms.Padding(0);
            this.toolStripMonthCalendar2.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.toolStripMonthCalendar2.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.toolStripMonthCalendar2.MonthlyBoldedDates = new System.DateTime[0];
            this.toolStripMonthCalendar2.Name = "toolStripMonthCalendar2";
            this.toolStripMonthCalendar2.SelectionRange = new System.Windows.Forms.SelectionRange(new System.DateTime(2013, 6, 13, 0, 0, 0, 0), new System.DateTime(2013, 6, 13, 0, 0, 0, 0));
            this.toolStripMonthCalendar2.Size = new System.Drawing.Size(164, 155);
            this.toolStripMonthCalendar2.Text = "toolStripMonthCalendar2";
            this.toolStripMonthCalendar2.TitleBackColor = System.Drawing.SystemColors.ActiveCaption;
            this.toolStripMonthCalendar2.TitleForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.toolStripMonthCalendar2.TodayDate = new System.DateTime(2013, 6, 13, 0, 0, 0, 0);
            this.toolStripMonthCalendar2.TrailingForeColor = System.Drawing.SystemColors.GrayText;
            this.toolStripMonthCalendar2.DateSelected += new System.Windows.Forms.DateRangeEventHandler(this.toolStripMonthCalendar2_DateSelected);
            // 
            // DateTimeColumnFilterDialog
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(343, 143);
            this.Controls.Add(this.buttonDate2);
            this.Controls.Add(this.buttonDate1);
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
            this.Name = "DateTimeColumnFilterDialog";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Column Filter";
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceOperator1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceValue1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceOperator2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceValue2)).EndInit();
            this.dropDown1.ResumeLayout(false);
            this.dropDown2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The empty first entry means "no condition". ColumnFilter1 and ColumnFilter2 return ""
        /// for it, and the constructor's default positions index into this order.
        /// </summary>
        private static readonly string[] operators = new string[] { "", ">", "<", "<=", ">=", "<>", "=" };
        private static readonly char[] SpecialChars = "~()#\\/=><+-*%&|^'\"[]".ToCharArray();
        /// <summary>
        /// The constructor reads the dates from this table once. Afterwards it is only returned by
        /// the Table property.
        /// </summary>
        private DataTable table;
        private string propertyName;
        private Type propertyType;
        private string initialColumnFilter;
        /// <summary>
        /// Used to show the listed dates and to write every value that the operator and calendar
        /// handlers put into the combos.
        /// </summary>
        private string format;
        private IFormatProvider formatProvider;

        /// <summary>
        /// Created in InitializeComponent, it owns the binding sources and image list, and Dispose
        /// releases it.
        /// </summary>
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
        /// <summary>
        /// The operator sources back Operator1 and Operator2, and the value sources feed both
        /// combos the same list of dates.
        /// </summary>
        private System.Windows.Forms.BindingSource bindingSourceOperator1;
        private System.Windows.Forms.BindingSource bindingSourceValue1;
        private System.Windows.Forms.BindingSource bindingSourceOperator2;
        private System.Windows.Forms.BindingSource bindingSourceValue2;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.Button buttonDate1;
        private System.Windows.Forms.Button buttonDate2;
        /// <summary>
        /// Each drop-down holds one calendar. Its date button shows it and its DateSelected handler
        /// hides it.
        /// </summary>
        private System.Windows.Forms.ToolStripDropDown dropDown1;
        private ToolStripMonthCalendar toolStripMonthCalendar1;
        private System.Windows.Forms.ToolStripDropDown dropDown2;
        private ToolStripMonthCalendar toolStripMonthCalendar2;
    }
}
