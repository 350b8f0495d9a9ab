/*
 * Exception type built from an inner exception, with or without a message.
 */
using System;

namespace CommonMxCommunication.Exceptions
{
    public class ConvertingToConfigFormatException : Exception
    {
        /// <summary>
        /// The message is set to an empty string rather than null, so the inner exception carries
        /// the details.
        /// </summary>
        public ConvertingToConfigFormatException(Exception e) : base(string.Empty, e)
        {
            
        }

        public ConvertingToConfigFormatException(string message, Exception e) : base(message, e)
        {

        }
    }
}
