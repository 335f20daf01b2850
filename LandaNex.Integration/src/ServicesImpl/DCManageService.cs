/*
 * Archives, unarchives, removes, or checks removability of a single DC identified by a string id.
 * Ids are parsed into Guid here. Archive moves wrap that Guid in a one-element array for the batch
 * methods of IDCCommonCore, while removal first loads the IDC through GetDC.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;
using System;
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.ServicesImpl
{
    [ComVisible(false)]
    public class DCManageService : IDCManageService
    {
        public DCManageService([NotNull] IDCCommonCore dcCore)
        {
            this.dcCore = dcCore;
        }

        public void MoveToArchive([NotNull] string id)
        {
            IntergationInvoker.Invoke(() => dcCore.MoveToArchive(new[] { new Guid(id) }));
        }

        public void MoveFromArchive([NotNull] string id)
        {
            IntergationInvoker.Invoke(() => dcCore.MoveFromArchive(new[] { new Guid(id) }));
        }

        public void Remove([NotNull] string id)
        {
            IntergationInvoker.Invoke(() => dcCore.RemoveDC(GetDC(id)));
        }

        public bool CanRemove([NotNull] string id)
        {
            return IntergationInvoker.Invoke(() => dcCore.CanRemoveDC(GetDC(id)));
        }

        [NotNull]
        public string ServiceName => "DCManageService";

        /// <summary>
        /// Shared by Remove and CanRemove; new Guid throws FormatException for a malformed id
        /// before the core is asked for the DC.
        /// </summary>
        private IDC GetDC(string id)
        {
            return dcCore.GetDC(new Guid(id));
        }

        private readonly IDCCommonCore dcCore;
    }
}
