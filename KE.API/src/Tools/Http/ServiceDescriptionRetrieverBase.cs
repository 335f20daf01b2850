/*
 * Wraps an XML description retriever so that callers of one description family get a description
 * or an exception, never null.
 */
using System;

using KE.API.Tools.Http.Xml;

namespace KE.API.Tools.Http
{
    /// <summary>
    /// Reads service descriptions of one family (TBase) through a retriever, refusing an empty answer.
    /// </summary>
    public class ServiceDescriptionRetrieverBase<TBase>
        where TBase : class
    {
        public ServiceDescriptionRetrieverBase(IXmlServiceDescriptionRetriever retriever)
        {
            this.retriever = retriever ?? throw new ArgumentNullException(nameof(retriever));
        }

        public TDescription Get<TDescription>(Uri uri)
            where TDescription : class, TBase
        {
            if(uri == null)
                throw new ArgumentNullException(nameof(uri));
            // Uses the retriever's defaults, so no cache and errors thrown; a null answer becomes
            // an ApplicationException naming the address.
            return retriever.Get<TDescription>(uri) ?? throw new ApplicationException("Не удалось получить описание сервиса " + uri);
        }

        private readonly IXmlServiceDescriptionRetriever retriever;
    }
}
