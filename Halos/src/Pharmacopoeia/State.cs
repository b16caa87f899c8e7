/*
 * Wraps one modal form as a step in a chain linked through PreviousState and NextState. StateInfo
 * hands a Pharmacopoeia object to the form, and Run shows the form and records the outcome. Status
 * moves to Initialized when StateInfo is set, to Running when Run starts, and then to Finished or
 * Exception.
 */
using Halos.UserControls.AuxiliaryForms;
using System;
using System.Windows.Forms;

namespace Halos.Pharmacopoeia
{
    public class State
    {
        #region Fields
        private string _stateName="Default State Name";
        private Exception _lastException;
        private StateStatus _status;
        private Pharmacopoeia _stateInfo;
        private State _previousState;
        private State _nextState;
        private Form _myForm;

        #endregion Fields

        #region Properties
        public Exception LastException
        {
            get { return _lastException; }
            set { _lastException = value; }
        }

        public StateStatus Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public string StateName
        {
            get { return _stateName; }
            set { _stateName = value; }
        }

        public Pharmacopoeia StateInfo
        {
            get { return _stateInfo; }
            // MyForm must be set before StateInfo, or the form never receives the object. The form
            // must also implement IAntibioticPotencyTest_Step, or the cast throws
            // InvalidCastException. Status becomes Initialized even when no form is set.
            set
            {
                _stateInfo = value;
                if (MyForm != null)
                {
                    ((IAntibioticPotencyTest_Step)MyForm).SetPharmacopoeia(value);
                }
                Status = StateStatus.Initialized;
            }
        }

        public State PreviousState
        {
            get { return _previousState; }
            set { _previousState = value; }
        }

        public State NextState
        {
            get { return _nextState; }
            set { _nextState = value; }
        }

        public Form MyForm
        {
            get { return _myForm; }
            set { _myForm = value; }
        }

        #endregion Properties

        #region Constructors

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Any exception from ShowDialog, including one caused by a null MyForm, is stored in
        /// LastException with Status set to Exception. In that case the method returns Cancel.
        /// </summary>
        public DialogResult Run()
        {
            DialogResult res = DialogResult.Cancel;
            try
            {
                Status = StateStatus.Running;
                res = MyForm.ShowDialog(Halos.Instance);
                Status = StateStatus.Finished;

            }
            catch (Exception ex)
            {
                Status = StateStatus.Exception;
                LastException = ex;
            }
            return res;
        }
        #endregion Methods
    }
}
