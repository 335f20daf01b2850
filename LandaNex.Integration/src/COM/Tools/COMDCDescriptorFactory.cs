/*
 * Picks how to convert a core DC descriptor into its COM class by looking up its DCType string in
 * a static table of factory delegates. Each delegate casts the descriptor to the matching core
 * interface and calls that COM class's Create method. A type that is not in the table yields null
 * instead of an exception.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl.Fns;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl.FnsIon;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl.Letter;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl.Pfr;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl.Sfr;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Fns;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.FnsIon;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Letter;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Pfr;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Sfr;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools
{
    /// <summary>
    /// Maps each COM-visible document circulation type to a factory that wraps the core descriptor
    /// in its COM-visible form. Only the types listed here are supported.
    /// </summary>
    internal class COMDCDescriptorFactory : ICOMDCDescriptorFactory
    {
        [CanBeNull]
        public DCDescriptor CreateDCDescriptor([NotNull] IDCDescriptor source)
        {
            Func<IDCDescriptor, DCDescriptor> factory;
            // The lookup is an exact, case-sensitive match of source.DCType against the enum
            // member names used as keys; for example, a DCType of "Pfr" selects the
            // PfrReportDCDescriptor delegate.
            if (!factoryDictionary.TryGetValue(source.DCType, out factory))
                return null;
            return factory(source);
        }

        /// <summary>
        /// Built once, when the class is first used, and shared by all instances. Every key must be
        /// distinct, because a repeated key makes this initializer throw. A descriptor whose DCType
        /// does not match its actual interface makes the cast in its delegate throw
        /// InvalidCastException.
        /// </summary>
        private static readonly IDictionary<string, Func<IDCDescriptor, DCDescriptor>> factoryDictionary =
            new Dictionary<string, Func<IDCDescriptor, DCDescriptor>>
                {
                    {
                        DCType.Fns.ToString(),
                        descriptor => FnsReportDCDescriptor.Create((IFnsReportDCDescriptor)descriptor)
                    },
                    {
                        DCType.Ion.ToString(),
                        descriptor => FnsIonDCDescriptor.Create((IFnsIonDCDescriptor)descriptor)
                    },
                    {
                        DCType.Pfr.ToString(),
                        descriptor =>
                                PfrReportDCDescriptor.Create((IPfrReportDCDescriptor)descriptor)
                    },
                    {
                        DCType.Sfr.ToString(),
                        descriptor => SfrReportDCDescriptor.Create((ISfrReportDCDescriptor)descriptor)
                    },
                    {
                        DCType.Letter.ToString(),
                        descriptor => LetterDCDescriptor.Create((ILetterDCDescriptor)descriptor)
                    }
                };
    }
}
