/*
 * Exposes a BadDCInfo to scripts as a COM _BadDCInfo, reading the circulation id and the failed
 * transaction list through to the wrapped object on each access. Create maps null to null, and the
 * private constructor keeps it the only way in.
 */
using System;
using System.Collections;
using System.Linq;
using System.Runtime.InteropServices;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Data
{
    /// <summary>
    /// Адаптер, оформляющий BadDCInfo в COM-объект для передачи в скрипты
    /// </summary>
    [Guid("00F137CE-4DD2-4881-8130-0C873F0EBEF1")]
    [ClassInterface(ClassInterfaceType.None)]
    [OldCOMType]
    public class BadDCInfoCOMAdapter : _BadDCInfo
    {
        #region ctors

        private BadDCInfoCOMAdapter(BadDCInfo badDCInfo)
        {
            this.badDCInfo = badDCInfo;
        }

        #endregion

        #region Implementation of _BadDCInfo

        public Guid DocumentCirculationId
        {
            get { return badDCInfo.DocumentCirculationId; }
        }

        public IEnumerable BadTransactionInfos
        {
            // The Select is deferred, so each enumeration converts the current transactions again
            // into BadTransactionInfoCOMAdapter objects, with null entries staying null.
            get { return badDCInfo.BadTransactionInfos.Select(t => ConvertHelper.BadTransactionInfoConvert(t)); }
        }

        #endregion

        #region Static wrapping function

        internal static BadDCInfoCOMAdapter Create(BadDCInfo badDCInfo)
        {
            if (badDCInfo == null)
                return null;
            return new BadDCInfoCOMAdapter(badDCInfo);
        }

        #endregion

        public BadDCInfo BadDCInfo
        {
            get { return badDCInfo; }
        }

        private readonly BadDCInfo badDCInfo;
    }
}
