/*
 * Distinguishes Normal data from Secure data.
 */
namespace Root
{
	public enum DataType
	{
		Normal,
		Secure
	}
}
