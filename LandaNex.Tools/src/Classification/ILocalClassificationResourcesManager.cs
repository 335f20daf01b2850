/*
 * Contract for locally stored classification resources: a version that may be null, an update from
 * IData entries keyed by string, removal, and the root directory path.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Classification
{
	public interface ILocalClassificationResourcesManager
	{
		[CanBeNull]
		Version GetLocalVersion();

		void Update(IDictionary<string, IData> updateDatas);

		void Remove();

		string ResourcesRootDirectoryPath { get; }
	}
}
