/*
 * Formwork, ConcreteFinish and ConcreteCover carry Description attributes with readable text; Slab
 * carries none.
 */
using System.ComponentModel;

namespace GTLink.Types
{
	public enum SurfaceTypeEnum
	{
		[Description("Formwork")]
		Formwork,
		[Description("Concrete finish")]
		ConcreteFinish,
		[Description("Concrete cover")]
		ConcreteCover,
		Slab
	}
}
