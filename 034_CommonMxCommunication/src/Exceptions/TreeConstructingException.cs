/*
 * Exception for failures while constructing a tree, built from an inner exception, a message, or
 * both.
 */
using System;

namespace CommonMxCommunication.Exceptions
{
    public class TreeConstructingException : Exception
    {
        /// <summary>
        /// An empty message leaves the inner exception to describe the failure.
        /// </summary>
        public TreeConstructingException(Exception e) : base(string.Empty, e)
        {
        }

        public TreeConstructingException(string message, Exception e) : base(message, e)
        {
        }

        public TreeConstructingException(string message) : base(message)
        {
        }
    }
}
