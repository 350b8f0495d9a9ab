namespace Configurer.CommonObjects.Interfaces
{
    /// <summary>
    /// A named additional option attached to a parameter catalogue.
    /// </summary>
    public interface IOption
    {
        string Name { get; }
    }
}
