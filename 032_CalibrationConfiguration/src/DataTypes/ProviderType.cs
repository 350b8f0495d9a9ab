/*
 * Provider kinds as an enum whose only member is JSON5.
 */
namespace Calibration.Configuration.DataTypes 
{
	public enum ProviderType
	{
		JSON5,
	}
}
