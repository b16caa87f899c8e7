using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Halos.UserControls
{
    /// <summary>
    /// Base user control containing template
    /// </summary>
    public class ctrlBase : UserControl
    {
        /// <summary>
        /// Halos Context, owns data and connection ressources.
        /// </summary>
        protected HalosContext context;

        /// <summary>
        /// This is the base constructor for a Halos User Control
        /// </summary>
        public ctrlBase()
        {
            // Subscribing in the constructor means every derived control loads its data each time
            // it is shown and clears it each time it is hidden, with no extra wiring.
            InitializeComponent();

            this.VisibleChanged += this.Control_VisibleChanged;
        }

        public void Control_VisibleChanged(Object sender, EventArgs e)
        {
            
            if (this.Visible)
            {
                // The wait cursor covers the load. The exception is held until the finally block
                // has restored the default cursor, then rethrown, so the cursor is restored even
                // when loading fails.
                Cursor.Current = Cursors.WaitCursor;
                Exception exception = null;
                try
                {
                        this.SetBindings();
                }
                catch (Exception ex)
                {
                    exception = ex;
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                    if (exception != null)
                        throw exception;
                }
            }
            else
            {
                // Hiding releases the data. Showing the control again reloads it through
                // SetBindings.
                this.ClearBindings();
            }

        }

        public delegate void UserControlWantToClose (object sender);

        public delegate void UserControlWantToOpenSon(object sender, ctrlBase son);

        public event UserControlWantToClose IAmClosing;

        public event UserControlWantToOpenSon IAmOpeningSon;

        public event UserControlWantToClose IAmClosingUpToRoot;

        /// <summary>
        /// Each raise checks for subscribers first, so raising with no handler attached does
        /// nothing.
        /// </summary>
        protected virtual void ClosingUpToRoot()
        {
            if (this.IAmClosingUpToRoot != null)
                    IAmClosingUpToRoot(this);
        }

        protected virtual void Closing()
        {
            if (this.IAmClosing != null)
                    IAmClosing(this);
        }

        protected virtual void OpeningSon(ctrlBase son)
        {
            if (this.IAmOpeningSon != null)
                    IAmOpeningSon(this, son);
        }

        public HalosContext Context
        {
            get
            {
                return context;
            }
            set
            {
                context = value;
            }
        }

        /// <summary>
        /// Derived controls load their data here. It runs on the UI thread every time the control
        /// becomes visible.
        /// </summary>
        public virtual void SetBindings()
        {
            // Implemented by childs
        }

        public virtual void ClearBindings()
        {
            // Implemented by childs
        }

        // Clean up any resources being used.
        protected override void Dispose(bool disposing) {
            // Designer components are released only on an explicit dispose, not from the finalizer
            // path.
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

            // Required designer variable.
            private IContainer components = null;

/// <summary> 
        /// Required method for Designer support - do not modify.
        /// The contents of this method cannot be modified by the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ctrlBase
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Name = "ctrlBase";
            this.Size = new System.Drawing.Size(139, 210);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
