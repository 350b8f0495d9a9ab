namespace Configurer.CommonObjects.CommunicationClasses
{
    /// <summary>
    /// Reports whether a connection is password protected and checks a candidate password.
    /// </summary>
    public interface IPasswordProtected
    {
        bool IsPasswordProtected { get; }

        bool VerifyPassword(string password);
    }
}
