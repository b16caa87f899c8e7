using System;
using System.Globalization;
using System.Windows.Forms;

namespace Halos.CommonTools
{
    /// <summary>
    /// Lets the user choose the date order, the separators and the 12 or 24 hour clock, with a
    /// preview; OK stores and applies the choice.
    /// </summary>
    public partial class DateTimeFormatSelector : Form
    {
        private readonly DateTimeFormatSelector_Context _formatContext;

        public DateTimeFormatSelector(HalosContext context)
        {
            InitializeComponent();
            _formatContext = new DateTimeFormatSelector_Context(context);
            cmbDateSorting.Items.AddRange(new object[] { DateTimeFormatSelector_Context.YearMonthDay, DateTimeFormatSelector_Context.DayMonthYear, DateTimeFormatSelector_Context.MonthDayYear });
            cmbDateSeparator.Items.AddRange(new object[] { "-", "/", "." });
            cmbTimeSeparator.Items.AddRange(new object[] { ":", "." });
            cmbTimeFormat.Items.AddRange(new object[] { DateTimeFormatSelector_Context.Hours24, DateTimeFormatSelector_Context.Hours12 });
            cmbDateSorting.SelectedItem = _formatContext.DateSorting;
            cmbDateSeparator.SelectedItem = _formatContext.DateSeparator;
            cmbTimeSeparator.SelectedItem = _formatContext.TimeSeparator;
            cmbTimeFormat.SelectedItem = _formatContext.TimeFormat;
            Text = Properties.Resources.DateAndTimeFormat;
            lblDateSorting.Text = Properties.Resources.DateOrder + ":";
            lblDateSeparator.Text = Properties.Resources.DateSeparator + ":";
            lblTimeSeparator.Text = Properties.Resources.TimeSeparator + ":";
            lblTimeFormat.Text = Properties.Resources.Clock + ":";
            btnOK.Text = Properties.Resources.OK;
            btnCancel.Text = Properties.Resources.Cancel;
            RefreshPreview(this, EventArgs.Empty);
        }

        private void RefreshPreview(object sender, EventArgs e)
        {
            lblPreview.Text = DateTime.Now.ToString("F", DateTimeFormatSelector_Context.FormatFor(CultureInfo.CurrentCulture.DateTimeFormat, cmbDateSorting.Text, cmbDateSeparator.Text, cmbTimeSeparator.Text, cmbTimeFormat.Text));
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            _formatContext.Save(cmbDateSorting.Text, cmbDateSeparator.Text, cmbTimeSeparator.Text, cmbTimeFormat.Text);
            DialogResult = DialogResult.OK;
        }
    }
}
