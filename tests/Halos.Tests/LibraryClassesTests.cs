using System.Drawing;
using System.Text;
using Xunit;

namespace Halos.Tests
{
    // The classes nothing calls yet.
    public class LibraryClassesTests
    {
        [Fact]
        public void EtgBmpHidesAndReadsBackAMessage()
        {
            using (Bitmap image = new Bitmap(10, 10))
            {
                using (Graphics g = Graphics.FromImage(image))
                    g.Clear(Color.White);
                Bitmap carrier = Etg.Etg_BMP.Write(Encoding.UTF8.GetBytes("halo"), image);
                Assert.Equal("halo", Etg.Etg_BMP.Read(carrier).TrimEnd('\0'));
            }
        }

        [Fact]
        public void CalculatorAddsAndMultipliesTheTwoLastEntries()
        {
            var calculator = new SpecFlow.Calculator();
            calculator.Enter(2);
            calculator.Enter(3);
            calculator.Add();
            Assert.Equal(5, calculator.Displayed);
            calculator.Multiply();
            Assert.Equal(15, calculator.Displayed);
        }
    }
}
