using Halos.Pharmacopoeia;
using Halos.UserControls.AuxiliaryForms;
using System;
using System.Windows.Forms;

namespace Halos
{
    public partial class Halos : Form
    {
        /// <summary>
        /// Runs an antibiotic potency test: definition, plates, standard results, unknown results,
        /// summary (saved to the APT tables). OK goes to the next step, which gets a new form
        /// filled with the test; Retry goes back to the previous step as it was left; anything
        /// else ends the test. The grid then lists the potency tests (view 4).
        /// </summary>
        private void btnPharmacopeia_Click(object sender, EventArgs e)
        {
            _context.State = HalosContext.ProcessState.AntibioticPotencyTest;
            _context.ViewResultsSelectedView = 4;

            Func<Form>[] steps =
            {
                () => new frmPharmacopoeia(),
                () => new AntibioticPotencyTest_PlateAssignment(_context.ResultsStorage, _context.ImagesStorage),
                () => new AntibioticPotencyTest_StandardResults(),
                () => new AntibioticPotencyTest_UnknownResults(),
                () => new AntibioticPotencyTest_Summary(_context.ResultsStorage)
            };
            // Each step's use restarts the session timer, as the other screens' activity does.
            Func<int, Form> startStep = i =>
            {
                Form form = steps[i]();
                ((IAntibioticPotencyTest_Step)form).Activity += _context.reInitSessionTimer;
                return form;
            };
            State[] states = new State[steps.Length];
            for (int i = 0; i < steps.Length; i++)
            {
                states[i] = new State { PreviousState = i > 0 ? states[i - 1] : null };
                if (i > 0)
                {
                    states[i - 1].NextState = states[i];
                }
            }

            global::Halos.Pharmacopoeia.Pharmacopoeia test = new global::Halos.Pharmacopoeia.Pharmacopoeia();
            test.Definition.UserName = _context.UserName;
            test.Definition.Pharma = _context.Pharma;
            State state = states[0];
            state.MyForm = startStep(0);
            state.StateInfo = test;
            try
            {
                while (state != null)
                {
                    DialogResult result = state.Run();
                    if (state.Status == StateStatus.Exception)
                    {
                        MessageBox.Show(this, state.LastException.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                    }
                    if (result == DialogResult.Retry)
                    {
                        state = state.PreviousState;
                        continue;
                    }
                    if (result != DialogResult.OK)
                    {
                        break;
                    }
                    test = ((IAntibioticPotencyTest_Step)state.MyForm).GetPharmacopoeia();
                    state = state.NextState;
                    if (state != null)
                    {
                        state.MyForm?.Dispose();
                        state.MyForm = startStep(Array.IndexOf(states, state));
                        state.StateInfo = test;
                    }
                }
            }
            finally
            {
                foreach (State step in states)
                {
                    step.MyForm?.Dispose();
                }
                _context.RefreshDataToShow();
            }
        }
    }
}
