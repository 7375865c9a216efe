/*
 * Values run 0 to 4, so StartAndEnd is its own value 4, not Start | End.
 */
namespace GTLink.Types
{
	public enum ModifierCurveDefaultLocationEnum
	{
		None,
		Start,
		Middle,
		End,
		StartAndEnd
	}
}
