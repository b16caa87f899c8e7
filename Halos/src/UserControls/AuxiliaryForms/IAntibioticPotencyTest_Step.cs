/*
 * A test step that raises Activity and sets or returns the Pharmacopoeia it uses.
 */
using System;

namespace Halos.UserControls.AuxiliaryForms
{
    public interface IAntibioticPotencyTest_Step
    {
        event Action Activity;

        void SetPharmacopoeia(Pharmacopoeia.Pharmacopoeia pharmacopoeia);
        Pharmacopoeia.Pharmacopoeia GetPharmacopoeia();
    }
}
