/*
 * Builds warrant cache items for an organization, first checking through the injected
 * IWarrantTypeDetector that any supplied warrant content is a representation warrant.
 */
using System;
using System.IO;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Tools.Warrant;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns.FNS534
{
    public class WarrantDBCacheItemFactory : IWarrantDBCacheItemFactory
    {
        public WarrantDBCacheItemFactory(
            [NotNull] IWarrantTypeDetector warrantTypeDetector
            )
        {
            if (warrantTypeDetector == null)
                throw new ArgumentNullException(nameof(warrantTypeDetector));

            this.warrantTypeDetector = warrantTypeDetector;
        }

        public WarrantDBCacheItem Create(IOrganization organization, bool needWarrantFlag, byte[] warrantContent)
        {
            return new WarrantDBCacheItem(organization, needWarrantFlag, ConvertToRepresentationWarrantIfNeeded(warrantContent));
        }

        /// <summary>
        /// Null content passes through as null; otherwise the same array is returned only when the
        /// detector reports WarrantType.Representation. Any other type, or any exception from the
        /// detector, ends in the single ArgumentException raised in the catch block, which replaces
        /// the one thrown inside the try.
        /// </summary>
        private byte[] ConvertToRepresentationWarrantIfNeeded(byte[] content)
        {
            if (content == null)
                return null;

            try
            {
                var warrantType = warrantTypeDetector.GetWarrantType(new MemoryStream(content));
                if (warrantType != WarrantType.Representation)
                    throw new ArgumentException("Не удалось определить тип доверенности.");
            }
            catch (Exception)
            {
                throw new ArgumentException("Данное содержимое не является файлом установленного формата, содержащим информацию о доверенности.");
            }
            return content;
        }

        private readonly IWarrantTypeDetector warrantTypeDetector;
    }
}
