/*
 * Stores a package id with the id of its DC. The private constructor serves NHibernate; the public
 * one rejects a null DC and keeps only its Id.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public class ReceivedPackage
    {
        [OnlyForNHibernate]
        private ReceivedPackage()
        {
        }

        public ReceivedPackage(Guid id, [NotNull] IDC dc)
        {
            if(dc == null)
                throw new ArgumentNullException("dc");
            Id = id;
            DCId = dc.Id;
        }

        public Guid Id { get; private set; }
        public Guid DCId { get; private set; }
    }
}
