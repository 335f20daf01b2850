using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.Docflows.POCOs;

namespace Kontur.LandaNex.Api.Client.V1.Docflows
{
    public interface IDCMetaClient
    {
        /// <summary>
        /// GET {docflow}/meta, {docflow} being the route of IDocflowsClient.GetDocflow: the named values kept for the docflow.
        /// </summary>
        [NotNull]
        DCMetaDTO Get([NotNull] DocflowKey docflowKey);

        /// <summary>
        /// POST {docflow}/meta: adds the items or replaces those of the same names; answers with the whole meta.
        /// </summary>
        void CreateOrUpdate([NotNull] DocflowKey docflowKey, [NotNull] DCMetaDTO meta);
    }
}
