// Stand-in for DevExpress.Mvvm.DataAnnotations (not served), written from the callers.
using System;

namespace DevExpress.Mvvm.DataAnnotations
{
    /// <summary>
    /// Marks a class meant to be created through ViewModelSource.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class POCOViewModelAttribute : Attribute
    {
    }
}
