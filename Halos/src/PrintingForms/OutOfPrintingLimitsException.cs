namespace Halos.PrintingForms
{
    using System;

    public class OutOfPrintingLimitsException : Exception
    {
        public OutOfPrintingLimitsException()
        {
        }

        public OutOfPrintingLimitsException(string message)
            : base(message) { }

        /// <summary>
        /// Keeps the underlying cause as InnerException so its stack trace survives.
        /// </summary>
        public OutOfPrintingLimitsException(string message, Exception inner)
            : base(message, inner) { }
    }
}
