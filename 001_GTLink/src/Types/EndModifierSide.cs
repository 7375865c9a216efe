/*
 * Chooses Start, End or Both; Both is 0, so it is the default value.
 */
namespace GTLink.Types
{
	public enum EndModifierSide
	{
		Both,
		Start,
		End
	}
}
