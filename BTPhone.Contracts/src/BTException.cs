namespace BTPhone.Contracts
{
    using System;

    /// <summary>
    /// Raised by a Bluetooth provider when a device or service cannot do what was asked.
    /// </summary>
    public class BTException : Exception
    {
        public BTException(string message)
            : base(message)
        {
        }
    }
}
