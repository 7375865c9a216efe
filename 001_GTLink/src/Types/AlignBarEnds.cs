/*
 * No is 0 and Yes is 1, while Empty sits apart at int.MinValue.
 */
namespace GTLink.Types
{
	public enum AlignBarEnds
	{
		Empty = int.MinValue,
		No = 0,
		Yes
	}
}
