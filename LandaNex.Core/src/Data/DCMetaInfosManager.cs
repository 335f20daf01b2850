/*
 * Creates, updates and removes named meta values on a circulation, and persists both the meta info
 * and the circulation through the NHibernate service. A null value means removal. Saving a name
 * that already exists overwrites its value instead of adding a second entry.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public class DCMetaInfosManager : IDCMetaInfosManager
    {
        public DCMetaInfosManager(INHibernateService hibernateService)
        {
            this.hibernateService = hibernateService;
        }

        public IDCMetaInfo Save(IDC dc, string metaName, string value)
        {
            // Example: Save(dc, "x", null) deletes an existing "x" entry, or does nothing if there
            // is none, and returns null in both cases.
            if (value == null)
            {
                Remove(dc, metaName);
                return null;
            }
            return SaveInternal(dc, metaName, value);
        }

        public IDCMetaInfo Save(IDCMetaInfo metaInfo)
        {
            hibernateService.SaveOrUpdate(metaInfo);
            hibernateService.SaveOrUpdate(metaInfo.DC);
            return metaInfo;
        }

        public void Remove(IDC dc, string metaName)
        {
            var metaInfo = dc.FindMetaInfo(metaName);
            if (metaInfo != null)
            {
                dc.RemoveMetaInfo(metaInfo);
                hibernateService.Remove(metaInfo);
                hibernateService.SaveOrUpdate(dc);
            }
        }

        private IDCMetaInfo SaveInternal(IDC dc, string metaName, string value)
        {
            var metaInfo = dc.FindMetaInfo(metaName);
            if (metaInfo == null)
                metaInfo = new DCMetaInfo(dc, metaName, value);
            else
                metaInfo.Value = value;

            Save(metaInfo);
            return metaInfo;
        }

        private readonly INHibernateService hibernateService;
    }
}
