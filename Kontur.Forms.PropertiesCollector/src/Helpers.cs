/*
 * Declares the contracts for choosing and running property collectors. A factory picks a collector
 * from a form version, a classification snapshot, a presentation type and an optional scenario. An
 * optional mode can override that choice. A collector reads properties from a main stream plus
 * optional extra streams. A post-processing strategy can then transform the result. A resource
 * provider hands out named documents and raises an event when they update.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Kontur.FormsClassification.Core;
using Kontur.Forms.PropertiesCollector.Common;
using Kontur.Forms.PropertiesCollector.Mechanics.Union;

namespace Kontur.Forms.PropertiesCollector
{
    public interface IPropertiesCollectorFactory
    {
        /// <summary>
        /// When forceMode is null, the implementation decides which collection mode to use.
        /// </summary>
        IPropertiesCollector GetCollector(int gfv, IClassificationSnapshot classificationSnapshot, PresentationType presentation, string scenario = null, PropertiesCollectionMode? forceMode = null);
    }

    public interface IPropertiesCollector
    {
        PresentationType Type { get; }
        IEnumerable<IProperty> GetProperties(Stream file, List<Stream> additionalFiles = null);
    }

    public enum PropertiesCollectionMode
    {
        Legacy,
        Transition,
        Flash
    }

    public enum PresentationType
    {
        InnerFuf,
        Fuf
    }

    public interface IFlashPropertiesCollectorFactory
    {
        IPropertiesCollector GetCollector(int gfv, IClassificationSnapshot classificationSnapshot, PresentationType presentation, string scenario);
    }

    public interface IPostprocessStrategy
    {
        /// <summary>
        /// Takes the collected properties and returns the sequence that replaces them.
        /// </summary>
        IEnumerable<IProperty> Process(IEnumerable<IProperty> originProperties);
    }

    public interface IPropertiesCollectorResourceProvider
    {
        event Action OnUpdate;
        NamedDocument Get(string resourceName);
    }

    public interface IPropertiesCollectorSettings
    {
        bool NeedBeforePreload { get; }
    }
}
