/*
 * Base class for transform facades. It holds a .NET XML transform and a result converter, leaves
 * Transform to subclasses, and can add that same transform object to a signature Reference so the
 * signed XML applies it.
 */
using System;
using System.Security.Cryptography.Xml;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Data.Converters;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Transforms.Facades
{
    public abstract class TransformFacadeBase : ITransformFacade
    {
        protected TransformFacadeBase(
            [NotNull] Transform transform,
            [NotNull] IDataWithSizeConverter dataWithSizeConverter)
        {
            this.transform = transform ?? throw new ArgumentNullException(nameof(transform));
            this.dataWithSizeConverter = dataWithSizeConverter ?? throw new ArgumentNullException(nameof(dataWithSizeConverter));
        }

        public abstract IDataWithSize Transform(IDataWithSize data);

        /// <summary>
        /// The transform instance itself is added, so the Reference and this facade share one
        /// object.
        /// </summary>
        public void AppendTo(Reference reference)
        {
            if (reference == null)
                throw new ArgumentNullException(nameof(reference));

            reference.AddTransform(transform);
        }

        /// <summary>
        /// Name is the transform's algorithm URI, which is the same key that TransformFacadeFactory
        /// maps by.
        /// </summary>
        public string Name => transform.Algorithm;

        protected readonly Transform transform;
        protected readonly IDataWithSizeConverter dataWithSizeConverter;
    }
}
