/*
 * Two chamfer types: NONE is explicitly 0, and ARC_POINT follows as 1.
 */
namespace GTLink.Types
{
	public enum MyUniqueGuidelineChamferTypeEnum
	{
		NONE = 0,
		ARC_POINT
	}
}
