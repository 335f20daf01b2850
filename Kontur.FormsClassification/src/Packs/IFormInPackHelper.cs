/*
 * Lists pack ids for a form or format, in general or for FNS only. It also checks availability by
 * correction flag and service ids, optionally writing messages.
 */
using System.Collections.Generic;
using Kontur.MessageWriters;

namespace Kontur.FormsClassification.Packs
{
    public interface IFormInPackHelper
    {
        List<int> GetPacksForForm(int gfv);
        List<int> GetPacksForFormat(int gf);
        List<int> GetPacksForFnsForm(int gfv);
        List<int> GetPacksForFnsFormat(int gf);

        bool IsAvailable(int gfv, bool isCorrective, IEnumerable<int> serviceIds);
        bool IsAvailable(int gfv, bool isCorrective, IEnumerable<int> serviceIds, IMessageWriter writer);
    }
}
