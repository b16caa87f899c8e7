namespace Halos.Data
{
    /// <summary>
    /// Storage contract for saving an antibiotic potency test.
    /// </summary>
    public abstract class PharmacopeaWritter
    {
        public abstract bool Write(global::Halos.Pharmacopoeia.Pharmacopoeia test, IStorage storage);
    }
}
