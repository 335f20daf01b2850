/*
 * Builds a COM-visible snapshot of one local warrant record by copying its AccountId, Inn, Kpp,
 * NeedWarrantFlag and WarrantContent when the object is made.
 */
using System.Runtime.InteropServices;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.ServicesImpl
{
    [ComVisible(true)]
    [Guid("8BE833FF-C620-4da0-BC01-796659205CD4")]
    [ClassInterface(ClassInterfaceType.None)]
    public class WarrantLocalInfo : TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.IWarrantLocalInfo
    {
        private WarrantLocalInfo([NotNull] TelnoVik.GARLENOR.LandaNex.Integration.Services.IWarrantLocalInfo info)
        {
            AccountId = info.AccountId;
            Inn = info.Inn;
            Kpp = info.Kpp;
            NeedWarrantFlag = info.NeedWarrantFlag;
            // Content is wrapped only when present; null source content stays null instead of
            // becoming an empty collection.
            WarrantContent = info.WarrantContent == null ? null : new CollectionWrapper(info.WarrantContent);
        }

        /// <summary>
        /// The setters are private, so COM callers see read-only values fixed at construction.
        /// </summary>
        public string AccountId {get; private set;}
        public string Inn {get; private set;}
        public string Kpp {get; private set;}
        public bool NeedWarrantFlag {get; private set;}
        public ICollectionWrapper WarrantContent {get; private set;}

        internal static TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.IWarrantLocalInfo Create([CanBeNull] TelnoVik.GARLENOR.LandaNex.Integration.Services.IWarrantLocalInfo info)
        {
            // Goes through CreateSafely because the source may be null, as its annotation says.
            return COMDescriptorsFactory.CreateSafely(info, i => new WarrantLocalInfo(i));
        }
    }
}
