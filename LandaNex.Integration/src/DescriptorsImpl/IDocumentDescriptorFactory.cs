using TelnoVik.GARLENOR.LandaNex.Core.Data;
using LandaNex.Common.Tools;
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl
{
    using Descriptors;

    /// <summary>
    ///     Создает дескриптор документа, соответствующий переданному типу документа
    /// </summary>
    [ComVisible(false)]
    public interface IDocumentDescriptorFactory
    {
        /// <summary>
        ///     Создает дескриптор документа, соответствующий переданному типу документа
        /// </summary>
        /// <param name="document">Документ, для которого необходимо вернуть дескриптор</param>
        /// <returns>Дескриптор документа</returns>
        IDocumentDescriptor Create([NotNull] IDocument document);
    }
}
