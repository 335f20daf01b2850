/*
 * Keeps a table of content hashes so that incoming content can be checked against documents
 * already saved. SaveHash hashes a document's content and stores the hash with the document's id.
 * Both Contains overloads hash the given bytes or stream and look for a stored row with the same
 * hash. Content that the big-data detector flags as big is never hashed on save, and Contains
 * always reports it as not present.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.BigData;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using System.IO;
using System.Security.Cryptography;
using DocumentContentHash = TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.DocumentContentHash;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class DocumentContentHashManager : IDocumentContentHashManager
    {
        private readonly INHibernateService hibernateService;
        private readonly IQueryManager queryManager;
        private readonly IBigDataDetector bigDataDetector;

        public DocumentContentHashManager(INHibernateService hibernateService, IQueryManager queryManager, IBigDataDetector bigDataDetector)
        {
            this.hibernateService = hibernateService;
            this.queryManager = queryManager;
            this.bigDataDetector = bigDataDetector;
        }

        public bool SaveHash(IDocument document)
        {
            var data = document.GetDocumentContent().GetData();
            // Big content is skipped, and false tells the caller that no hash was stored.
            if (bigDataDetector.IsBig(data.Size))
                return false;
            using (var stream = data.GetStream())
            {
                var hash = ComputeHash(stream);
                var documentHash = new DocumentContentHash(document.Id, hash);
                hibernateService.Save(documentHash);
            }
            return true;
        }

        public bool Contains(Stream contentStream)
        {
            // CanSeek is tested first because reading Length on a non-seekable stream throws
            // NotSupportedException; such streams are reported as not found.
            if (!contentStream.CanSeek || bigDataDetector.IsBig(contentStream.Length))
                return false;

            var query = new SelectFieldsQuery(new FromClause(typeof(DocumentContentHash)), typeof(DocumentContentHash))
            {
                WhereExpression = DbExpression.FieldExpression(DocumentContentHash.hashField, SqlOperator.Equal, ComputeHash(contentStream))
            };

            // Any stored row with an equal hash counts as a match, whichever document it belongs
            // to.
            return queryManager.FirstOrDefault<DocumentContentHash>(query) != null;
        }

        public bool Contains(byte[] content)
        {
            using (var stream = content.AsMemoryStream())
                return Contains(stream);
        }

        /// <summary>
        /// Hashes from the stream's current position to its end with MD5, which gives a 16-byte
        /// digest, and turns the digest into the string form kept in the hash field.
        /// </summary>
        private static string ComputeHash(Stream data)
        {
            var hash = new MD5CryptoServiceProvider().ComputeHash(data);
            var binaryData = hash.AsBinaryData();
            return binaryData.ToBase64();
        }
    }
}
