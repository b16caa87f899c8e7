using System;
using System.ComponentModel;


namespace SpecFlow
{
    public class Calculator : INotifyPropertyChanged
    {
        private double accumulator;

        private double numShown;

        public event PropertyChangedEventHandler PropertyChanged;

        public double Displayed
        {
            get
            {
                return numShown;
            }
            set
            {
                // PropertyChanged fires on every set, even when the value is unchanged.
                numShown = value;

                NotifyPropertyChanged("Displayed");
            }
        }

        /// <summary>
        /// Enter(2) then Enter(3) leaves 2 in the accumulator and shows 3, ready for a two-operand
        /// step.
        /// </summary>
        public void Enter(double n)
        {
            accumulator = Displayed;

            Displayed = n;
        }

        public void Add()
        {
            // Keep the operand before Displayed is overwritten, so Add after that sequence shows 5
            // and leaves 3 in the accumulator.
            double b = Displayed;
            Displayed = accumulator + Displayed;
            accumulator = b;
        }

        public void Multiply()
        {
            double b = Displayed;
            Displayed = accumulator * Displayed;
            accumulator = b;
        }

        //Call this method when things change
        private void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
