using Halos.UserControls.ModelViews;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Halos.UserControls
{
    /// <summary>
    /// Environment options over EnvironmentOptions_MV. The proposal is edited apart from the
    /// context's environment; closing stores it as a new version with the reason the user gives.
    /// The barcode reader's port settings open in ctrlBarcodeReader, on the same model view.
    /// </summary>
    public class ctrlEnvironment : ctrlBase
    {
        private EnvironmentOptions_MV _modelView = new EnvironmentOptions_MV();
        private readonly Label lblEnvironmentOptions = new Label { AutoSize = true, Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold), Location = new Point(12, 10) };
        private readonly TableLayoutPanel table = new TableLayoutPanel { Location = new Point(12, 44), AutoSize = true, ColumnCount = 3 };
        private readonly ComboBox cmbLanguage = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };
        private readonly Button btnClose = new Button { AutoSize = true };

        public Data.Environment ProposedEnvironment
        {
            get { return _modelView.ProposedEnvironment; }
            set { _modelView.ProposedEnvironment = value; }
        }

        public ctrlEnvironment()
        {
            AutoScroll = true;
            lblEnvironmentOptions.Text = Properties.Resources.EnvironmentOptions;
            Controls.Add(lblEnvironmentOptions);
            Controls.Add(table);
            btnClose.Text = Properties.Resources.SaveChanges;
            btnClose.Click += (s, e) => Run(() => { _modelView.CloseAction(); Closing(); });
            new ToolTip().SetToolTip(btnClose, Properties.Resources.CloseCurrentPanel);
        }

        public override void SetBindings()
        {
            Context.State = HalosContext.ProcessState.Other;
            _modelView.Context = Context;
            if (table.Controls.Count > 0)
                return;
            AddNumber(Properties.Resources.MinutesForAutomaticLogout, nameof(_modelView.TimeUntilSuspend));
            AddNumber(Properties.Resources.DaysToLapseAPassword, nameof(_modelView.PwdExpirationTime));
            AddCheck(Properties.Resources.ForceTheChangeOfALapsedPassword, nameof(_modelView.ForceChangePassword));
            AddCheck(Properties.Resources.AdmitOnlyStrongPasswords, nameof(_modelView.AdmitOnlyStrongPasswords));
            AddNumber(Properties.Resources.DaysUntilACalibrationExpires, nameof(_modelView.CalibrationInterval));
            AddCheck(Properties.Resources.ForceANewCalibration, nameof(_modelView.ForceChangeCalibration));
            AddNumber(Properties.Resources.DaysBetweenVerifications, nameof(_modelView.DaysBetweenVerifications));
            AddCheck(Properties.Resources.VerificationIsNeeded, nameof(_modelView.ForceVerification));
            AddCheck(Properties.Resources.Export, nameof(_modelView.ExportResults));
            AddCheck(Properties.Resources.ExportWithImages, nameof(_modelView.IncludeImages));
            AddFolder(Properties.Resources.SelectRemoteExport, nameof(_modelView.ResultsExportFolder), _modelView.ChooseRemoteExportFolder);
            AddFolder(Properties.Resources.InputFolder, nameof(_modelView.RemoteInputFolder), _modelView.ChooseRemoteInputFolder);
            AddCheck(Properties.Resources.UseTheSystemsListSeparator, nameof(_modelView.UseSystemListSeparator));
            TextBox separator = new TextBox { Width = 40 };
            separator.DataBindings.Add("Text", _modelView, nameof(_modelView.ListSeparator), true, DataSourceUpdateMode.OnPropertyChanged);
            AddRow(Properties.Resources.ListSeparator, separator, null);

            // Placed first: the list fills, and the bound value can be selected, once the combo has a parent.
            AddRow(Properties.Resources.Language, cmbLanguage, null);
            cmbLanguage.DisplayMember = "Name";
            cmbLanguage.ValueMember = "Id";
            cmbLanguage.DataSource = Context.SettingsStorage.ReadTable("Language", "SELECT Id, Name FROM Language ORDER BY Id;");
            cmbLanguage.DataBindings.Add("SelectedValue", _modelView, nameof(_modelView.SelectedLanguage), true, DataSourceUpdateMode.OnPropertyChanged);

            Button dateTime = new Button { Text = Properties.Resources.Format, AutoSize = true };
            dateTime.Click += (s, e) => Run(_modelView.ButtonDateTimeFormat);
            AddRow(Properties.Resources.DateAndTimeFormat, dateTime, null);
            Button barcode = new Button { Text = Properties.Resources.BarcodeReader, AutoSize = true };
            barcode.Click += (s, e) => Run(() => OpeningSon(new ctrlBarcodeReader { ModelView = _modelView }));
            AddRow(Properties.Resources.BarcodeReader, barcode, null);
            AddRow("", btnClose, null);
            _modelView.PropertyChanged += (s, e) =>
            {
                Context.reInitSessionTimer();
                lblEnvironmentOptions.Text = (_modelView.ProposedEnvironment.Equals(Context.Environment) ? "" : "* ") + Properties.Resources.EnvironmentOptions;
            };
        }

        private void AddNumber(string caption, string property)
        {
            NumericUpDown number = new NumericUpDown { Maximum = 100000, DecimalPlaces = 1, Width = 80 };
            number.DataBindings.Add("Value", _modelView, property, true, DataSourceUpdateMode.OnPropertyChanged);
            AddRow(caption, number, null);
        }

        private void AddCheck(string caption, string property)
        {
            CheckBox check = new CheckBox { AutoSize = true };
            check.DataBindings.Add("Checked", _modelView, property, true, DataSourceUpdateMode.OnPropertyChanged);
            AddRow(caption, check, null);
        }

        private void AddFolder(string caption, string property, Action choose)
        {
            TextBox folder = new TextBox { ReadOnly = true, Width = 160 };
            folder.DataBindings.Add("Text", _modelView, property, true, DataSourceUpdateMode.Never);
            Button browse = new Button { Text = "...", Width = 30 };
            browse.Click += (s, e) => Run(choose);
            AddRow(caption, folder, browse);
        }

        private void AddRow(string caption, Control control, Control extra)
        {
            table.Controls.Add(new Label { Text = caption, AutoSize = true, MaximumSize = new Size(200, 0), Anchor = AnchorStyles.Left });
            table.Controls.Add(control);
            table.Controls.Add(extra ?? new Label { AutoSize = true });
        }

        private void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, Properties.Resources.ExceptionCaught + "\n\n" + ex.Message, Application.ProductName, MessageBoxButtons.OK);
            }
        }
    }
}
