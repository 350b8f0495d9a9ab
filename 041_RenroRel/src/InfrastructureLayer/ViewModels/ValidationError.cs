/*
 * Says which start or end field failed validation, by value or by range.
 */
namespace RenroRel.InfrastructureLayer.ViewModels
{
    public enum ValidationError
    {
        None       = 0,
        StartValue = 1,
        StartRange = 2,
        EndValue   = 3,
        EndRange   = 4
    }
}
