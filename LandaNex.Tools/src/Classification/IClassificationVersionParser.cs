/*
 * Contract that reads a System.Version from an IData payload.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Classification
{
	public interface IClassificationVersionParser
	{
		Version Parse(IData data);
	}
}
