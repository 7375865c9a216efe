/*
 * Interface with settable default source and recipient System.Type properties for implementers to
 * supply.
 */
using System;

namespace GTLink.Types
{
	public interface IDoubleClickParam
	{
		Type DefaultSourceType { get; set; }

		Type DefaultRecipientType { get; set; }
	}
}
