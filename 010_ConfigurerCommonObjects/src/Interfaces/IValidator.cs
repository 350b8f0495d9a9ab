namespace Configurer.CommonObjects.Interfaces
{
    public interface IValidator
    {
        /// <summary>
        /// Stateful: each call replaces LastErrorMessage, so take care when one instance is shared
        /// across threads.
        /// </summary>
        bool Validate(object value);

        /// <summary>
        /// Returns last validation error message.
        /// </summary>
        string LastErrorMessage { get; }
    }
}
