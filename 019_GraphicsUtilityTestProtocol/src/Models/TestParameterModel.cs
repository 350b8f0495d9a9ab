/*
 * Test-protocol parameter model that only passes id, name, element type and full name to its base.
 */
using GraphicsUtility.Models.Parameters;

namespace GraphicsUtility.TestProtocol.Models
{
    public class TestParameterModel : ParameterModel
    {
        public TestParameterModel(Guid id, string name, ElementType type, string fullName) : base(id, name, type, fullName) { }
    }
}
