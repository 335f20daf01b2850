/*
 * Classification provider that can also be refreshed through Update; being IDisposable, its owner
 * should dispose it.
 */
using System;

using Kontur.FormsClassification.Core;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Classification
{
	public interface IUpdatableClassificationProvider : IClassificationProvider, IDisposable
	{
		void Update();
	}
}
