/*
 * Manages per-organization warrant records: whether a warrant is needed and, if it is, its file
 * content. Reads and removal go straight to IWarrantLocalInfoCore, and results are wrapped in
 * WarrantLocalInfo. Both setters lead into SaveWarrantContent. It checks the content, finds the
 * organization in the account by inn and kpp, and saves a new item built by
 * IWarrantDBCacheItemFactory.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Warrant;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.ServicesImpl
{
    [ComVisible(false)]
    public class WarrantLocalInfoService : IWarrantLocalInfoService
    {
        public WarrantLocalInfoService([NotNull] IWarrantLocalInfoCore warrantLocalInfoCore, IAccountCore accountCore, IWarrantDBCacheItemFactory warrantDBCacheItemFactory)
        {
            this.warrantLocalInfoCore = warrantLocalInfoCore;
            this.accountCore = accountCore;
            this.warrantDBCacheItemFactory = warrantDBCacheItemFactory;
        }

        public ICollection<IWarrantLocalInfo> GetAll()
        {
            return IntergationInvoker.Invoke(() => warrantLocalInfoCore.GetAll().Select(WarrantLocalInfo.Create).ToList());
        }

        public IWarrantLocalInfo Find(string accountId, string inn, string kpp)
        {
            // accountId is parsed as a Guid here, whereas SaveWarrantContent hands the same string
            // to accountCore.GetAccountById unparsed.
            return IntergationInvoker.Invoke(() => WarrantLocalInfo.Create(warrantLocalInfoCore.Find(new Guid(accountId), inn, kpp)));
        }

        public void Set(string accountId, string inn, string kpp, bool needWarrant, byte[] warrantContent)
        {
            IntergationInvoker.Invoke(() => SaveWarrantContent(accountId, inn, kpp, needWarrant, warrantContent));
        }

        public void SetFromFile(string accountId, string inn, string kpp, bool needWarrant, string warrantInfoFileName)
        {
            IntergationInvoker.Invoke(() =>
                {
                    // A null or empty file name means no content, which SaveWarrantContent treats
                    // the same as passing null to Set.
                    var warrantContent = string.IsNullOrEmpty(warrantInfoFileName)
                                             ? null
                                             : new File(warrantInfoFileName).Content.Data;

                    SaveWarrantContent(accountId, inn, kpp, needWarrant, warrantContent);
                });
        }

        public void Remove(string accountId, string inn, string kpp)
        {
            IntergationInvoker.Invoke(() =>
                {
                    // Removing a record that does not exist does nothing and raises no error.
                    var item = warrantLocalInfoCore.Find(new Guid(accountId), inn, kpp);
                    if(item != null)
                        warrantLocalInfoCore.Remove(item);
                });
        }

        public string ServiceName => "WarrantLocalInfoService";

        private static void VerifyWarrantContent(byte[] content)
        {
            // The content is wrapped in MemoryData and checked by WarrantContentValidator; if the
            // check fails, ArgumentException is thrown before any lookup or save.
            if(!WarrantContentValidator.IsValid(new MemoryData(content)))
                throw new ArgumentException("Данное содержимое не является файлом установленного формата, содержащим информацию о доверенности.");
        }

        private void SaveWarrantContent(string accountId, string inn, string kpp, bool needWarrant, byte[] warrantContent)
        {
            // Content is kept only when a warrant is needed. With needWarrant false, any bytes
            // passed are dropped and null is saved. With needWarrant true and null content,
            // nothing is checked and null is saved with the flag set.
            var warrant = needWarrant ? warrantContent : null;
            if(warrant != null)
                VerifyWarrantContent(warrant);

            // All checks run before Save, so a failed content check or a missing organization
            // leaves the stored record unchanged.
            var account = accountCore.GetAccountById(accountId);
            var innKpp = new InnKpp(inn, kpp);
            var org = account.FindOrganization(innKpp);
            if(org == null)
                throw new ApplicationException($"Организация не найдена: {innKpp}");

            // A new item from the factory is saved; no existing item is edited in place.
            warrantLocalInfoCore.Save(warrantDBCacheItemFactory.Create(org, needWarrant, warrant));
        }

        private readonly IWarrantLocalInfoCore warrantLocalInfoCore;
        private readonly IAccountCore accountCore;
        private readonly IWarrantDBCacheItemFactory warrantDBCacheItemFactory;
    }
}
