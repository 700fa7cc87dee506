using System;

namespace RENTELIO.Support.Exceptions
{
    /// <summary>
    /// Common base for the application's exceptions. It only offers message-based constructors.
    /// </summary>
    [Serializable]
    public class BaseException : Exception
    {
        public BaseException(string message)
            : base(message)
        {
        }

        public BaseException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
