/*
 * Pairs a text description with a numeric orientation value, both as plain read-write properties.
 */
namespace Halos.Data
{
    public class FirstHaloOrientation
    {
        private string _description;
        private double _orientation;

        public string Description { get => _description; set => _description = value; }
        public double Orientation { get => _orientation; set => _orientation = value; }

    }
}
