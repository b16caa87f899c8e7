/*
 * A results-view panel binds a view selector to a Views_MV model and offers buttons for the audit
 * trail, result groups, custom views and purging old results. The Context object supplies process
 * state, permissions, storage, configuration and the session timer to every handler. SetBindings
 * creates the model lazily, so the close and custom-view handlers assume it has already run. The
 * audit trail, custom views and purge actions check a named permission for the current user first
 * and show a message when it is missing.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using Halos;
using Halos.Database;
using Halos.CommonTools;
using Halos.Procedure;
using Halos.AuditTrail;
using Halos.UserControls.ModelViews;
using FenriLor;

namespace Halos.UserControls
{
	public class ctrlViews : ctrlBase
	{
		/// <summary>
		/// Created once on the first SetBindings call and reused after that; null until then.
		/// </summary>
		private Views_MV _modelView;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Label lblViews;
		private System.Windows.Forms.Panel PanelMain;
		private System.Windows.Forms.Button btnCustomViews;
		private System.Windows.Forms.ComboBox cmbView;
		private System.Windows.Forms.Button btnAuditTrail;
		private System.Windows.Forms.Button btnManageResultGroups;
		private System.Windows.Forms.Label lblView;
        private System.Windows.Forms.Button btnPurgue;


		public ctrlViews()
		{
			InitializeComponent();
			// Must follow InitializeComponent, which creates the labels and buttons; it replaces
			// the designer's placeholder texts with resource strings.
			SetGlobalizationText();	
			SetToolTips();
		}
		private void SetGlobalizationText()
		{
			lblViews.Text = Properties.Resources.Views;
			lblView.Text = Properties.Resources.SelectedView + ":";
			btnManageResultGroups.Text = Properties.Resources.ManageResultGroups;
			btnAuditTrail.Text = Properties.Resources.AuditTrail;
			btnCustomViews.Text = Properties.Resources.CustomViews;
            btnPurgue.Text = Properties.Resources.PurgeResults;
		}
		
		private void SetToolTips()
		{
		}

		/// <summary>
		/// Puts the context into the view-results state, then rebinds the combo box to the model.
		/// The existing bindings are cleared first because adding a second binding for the same
		/// property throws.
		/// </summary>
		public override void SetBindings()
		{
			Context.State = HalosContext.ProcessState.ViewResults;
			if(_modelView == null)
			{
				_modelView = new Views_MV(Context);
			}
			// Set before binding so the list shows each view's Name and SelectedValue carries its
			// Id.
			cmbView.ValueMember = "Id";
			cmbView.DisplayMember = "Name";
			//
			// Bindings
			cmbView.DataBindings.Clear();
			// The list flows only from the model to the combo (Never), so the control never writes
			// the list back.
			cmbView.DataBindings.Add("DataSource", _modelView, "ExistingViews", true, DataSourceUpdateMode.Never);
			// Added after DataSource so the selected Id can be matched against the loaded list;
			// OnPropertyChanged pushes each new selection to the model at once.
			cmbView.DataBindings.Add("SelectedValue", _modelView, "SelectedView", true, DataSourceUpdateMode.OnPropertyChanged);
		}
		public override void ClearBindings()
		{
			cmbView.DataBindings.Clear();
		}
		private void btnClose_Click(object sender, System.EventArgs e)
		{
			// Resets the model's selected view to 0 before the panel closes.
			_modelView.SelectedView = 0;
			Closing();
		}

		private void btnAuditTrail_Click(object sender, System.EventArgs e)
		{
			Context.reInitSessionTimer();
			if(Context.Permission.AccessPermissionCurrentUser("btn_AuditTrail"))
			{
				// Passes the timer reset as a callback so activity inside the dialog also keeps
				// the session alive.
				frmAuditTrail frmAuditTrail = new frmAuditTrail(Context.SettingsStorage, Context.ResultsStorage, new Action(Context.reInitSessionTimer));
				frmAuditTrail.ShowDialog();
			}
			else
				MessageBox.Show(Properties.Resources.NotEnoughPermissions, Application.ProductName, MessageBoxButtons.OK);
		}

		private void btnManageResultGroups_Click(object sender, System.EventArgs e)
		{
			Context.reInitSessionTimer();
			Context.CurrentCursor = Cursors.WaitCursor;
			try
			{
				Context.btnCreateResultsGroup();
			}
			catch(Exception err)
			{
				// A failure is only reported here; the group refresh and cursor reset below still
				// run.
				MessageBox.Show(Properties.Resources.ErrorCreatingResultGroup + "\n\n" + err.Message, Application.ProductName, MessageBoxButtons.OK);
			}
			Context.UpdateResultsGroup();
			Context.CurrentCursor = Cursors.Default;
		}

		private void btnCustomViews_Click(object sender, EventArgs e)
		{
			Context.reInitSessionTimer();
                
			try
			{
                if (Context.Permission.AccessPermissionCurrentUser("CustomViews"))
                {
                    frmCustomView frm = new frmCustomView(Context);
                    frm.ShowDialog(this);
                    // Reloads the view list after the dialog, since custom views may have been
                    // added, then reapplies the member names and refreshes the shown results.
                    _modelView.RefreshExistingViews();
                    this.cmbView.ValueMember = "Id";
                    this.cmbView.DisplayMember = "Name";
                    _modelView.RefreshViewResults();
                }
                else
                {
                    MessageBox.Show(this, Properties.Resources.NotEnoughPermissions, Application.ProductName, MessageBoxButtons.OK);
                }
                
            }
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, Application.ProductName, MessageBoxButtons.OK);
			}
		}

        private void btnPurgue_Click(object sender, EventArgs e)
        {
            try
            {
                if (Context.Permission.AccessPermissionCurrentUser("PurgeOldResults"))
                {
                    this.Cursor = Cursors.WaitCursor;
                    // Starting value of six months before today; it is replaced by the dialog's
                    // date when the user confirms.
                    DateTime date = DateTime.Today.AddMonths(-6);
                    Boolean imgaes = false;
                    string folderDestination = string.Empty;
                    // The last used purge folder, if any, is preselected in the folder browser.
                    var folderBefore = Context.Configuration.GetValue("LastPurgeFolder");

                    GetDateDialog form = new GetDateDialog();
                    // Cancelling ends the purge early; the finally block still restores the
                    // cursor.
                    if (form.ShowDialog(this) != DialogResult.OK)
                        return;

                    date = form.Date;
                    imgaes = form.OnlyImages;
                    
                    if (!string.IsNullOrWhiteSpace(folderBefore))
                    { 
                        folderDestination = folderBefore;
                    }

                    FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();

                    if (!string.IsNullOrWhiteSpace(folderDestination))
                        folderBrowserDialog.SelectedPath = folderDestination;

                    if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                    {
                        folderDestination = folderBrowserDialog.SelectedPath;
                                              
                        // A blank path stops the purge; otherwise the path is stored as the next
                        // default.
                        if (!string.IsNullOrWhiteSpace(folderDestination))
                        {
                            Context.Configuration.SetValue("LastPurgeFolder", folderDestination);
                        }
                        else
                        {
                            return;
                        }

                        // Purges with the chosen date, destination folder and the images-only flag
                        // from the dialog.
                        Context.ButtonPurge(date, folderDestination, imgaes);

                        // Button2 (No) is the default, so compacting needs an explicit Yes.
                        DialogResult vacuum = MessageBox.Show(Properties.Resources.PurgeVacuumAd, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                        if ((vacuum == DialogResult.OK) || (vacuum == DialogResult.Yes))
                        {
                            Context.VacuumResultsDatabases();
                            MessageBox.Show(this, Properties.Resources.DatabaseFilesCompactedSuccessfully, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                    }
                }
                else
                {
                    MessageBox.Show(this, Properties.Resources.NotEnoughPermissions, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }    
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Application.ProductName, MessageBoxButtons.OK);
                return;
            }
            finally
            {
                // Runs on every exit (early returns, the catch and normal completion) so the wait
                // cursor never stays set.
                this.Cursor = Cursors.Default;
            }
        }

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					// Releases the designer component container, which is only created when the
					// designer adds components.
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnClose = new System.Windows.Forms.Button();
			this.lblViews = new System.Windows.Forms.Label();
			this.PanelMain = new System.Windows.Forms.Panel();
			this.btnCustomViews = new System.Windows.Forms.Button();
			this.cmbView = new System.Windows.Forms.ComboBox();
			this.btnAuditTrail = new System.Windows.Forms.Button();
			this.btnManageResultGroups = new System.Windows.Forms.Button();
			this.lblView = new System.Windows.Forms.Label();
            this.btnPurgue = new System.Windows.Forms.Button();
            this.PanelMain.SuspendLayout();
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
			this.btnClose.TabIndex = 6;
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// lblViews
			// 
			this.lblViews.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblViews.Font = new System.Drawing.Font("Arial", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblViews.Location = new System.Drawing.Point(3, 3);
			this.lblViews.Name = "lblViews";
			this.lblViews.Size = new System.Drawing.Size(343, 36);
			this.lblViews.TabIndex = 5;
			this.lblViews.Text = "Views";
			this.lblViews.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// PanelMain
			// 
			this.PanelMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.PanelMain.Controls.Add(this.btnPurgue);
			this.PanelMain.Controls.Add(this.btnCustomViews);
			this.PanelMain.Controls.Add(this.cmbView);
			this.PanelMain.Controls.Add(this.btnAuditTrail);
			this.PanelMain.Controls.Add(this.btnManageResultGroups);
			this.PanelMain.Controls.Add(this.lblView);
			this.PanelMain.Location = new System.Drawing.Point(3, 46);
			this.PanelMain.Name = "PanelMain";
			this.PanelMain.Size = new System.Drawing.Size(382, 194);
			this.PanelMain.TabIndex = 164;
			// 
			// btnCustomViews
			// 
			this.btnCustomViews.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCustomViews.Location = new System.Drawing.Point(3, 125);
			this.btnCustomViews.Name = "btnCustomViews";
			this.btnCustomViews.Size = new System.Drawing.Size(375, 23);
			this.btnCustomViews.TabIndex = 22;
			this.btnCustomViews.Text = "Add Custom View";
			this.btnCustomViews.UseVisualStyleBackColor = true;
			this.btnCustomViews.Click += new System.EventHandler(this.btnCustomViews_Click);
			// 
			// cmbView
			// 
			this.cmbView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.cmbView.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbView.FormattingEnabled = true;
			this.cmbView.Location = new System.Drawing.Point(3, 24);
			this.cmbView.Name = "cmbView";
			this.cmbView.Size = new System.Drawing.Size(376, 21);
			this.cmbView.TabIndex = 21;
			// 
			// btnAuditTrail
			// 
			this.btnAuditTrail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAuditTrail.Location = new System.Drawing.Point(3, 96);
			this.btnAuditTrail.Name = "btnAuditTrail";
			this.btnAuditTrail.Size = new System.Drawing.Size(375, 23);
			this.btnAuditTrail.TabIndex = 19;
			this.btnAuditTrail.Text = "Audit Trail";
			this.btnAuditTrail.UseVisualStyleBackColor = true;
			this.btnAuditTrail.Click += new System.EventHandler(this.btnAuditTrail_Click);
			// 
			// btnManageResultGroups
			// 
			this.btnManageResultGroups.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.btnManageResultGroups.Location = new System.Drawing.Point(2, 67);
			this.btnManageResultGroups.Name = "btnManageResultGroups";
			this.btnManageResultGroups.Size = new System.Drawing.Size(376, 23);
			this.btnManageResultGroups.TabIndex = 18;
			this.btnManageResultGroups.Text = "Manage Results Group";
			this.btnManageResultGroups.UseVisualStyleBackColor = true;
			this.btnManageResultGroups.Click += new System.EventHandler(this.btnManageResultGroups_Click);
			// 
			// lblView
			// 
			this.lblView.AutoSize = true;
			this.lblView.Font = new System.Drawing.Font("Arial", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblView.Location = new System.Drawing.Point(3, 8);
			this.lblView.Name = "lblView";
			this.lblView.Size = new System.Drawing.Size(35, 14);
			this.lblView.TabIndex = 15;
			this.lblView.Text = "View";
            // 
            // btnPurgue
            // 
            this.btnPurgue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPurgue.Location = new System.Drawing.Point(3, 154);
            this.btnPurgue.Name = "btnPurgue";
            this.btnPurgue.Size = new System.Drawing.Size(375, 23);
            this.btnPurgue.TabIndex = 23;
            this.btnPurgue.Text = "Purgue";
            this.btnPurgue.UseVisualStyleBackColor = true;
            this.btnPurgue.Click += new System.EventHandler(this.btnPurgue_Click);
            // 
            // ctrlViews
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.PanelMain);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.lblViews);
			this.Name = "ctrlViews";
			this.Size = new System.Drawing.Size(388, 665);
			this.PanelMain.ResumeLayout(false);
			this.PanelMain.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
