/*
 * A row of text for a requirements table; every field is a string.
 */
namespace GraphicsUtility.App.Models;

public class RequirementTableItemDto
{
    public string FieldName { get; set; }
    public string IsRequired { get; set; }
    public string AffectedColumns { get; set; }
}
