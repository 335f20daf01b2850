using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;

namespace TelnoVik.GARLENOR.ReportsSender.Jobs.DocflowsList
{
    /// <summary>
    /// Picks the docflows of a received list that are requested. A list for a period the user chose
    /// is taken whole; so is a list asked from the account's package mark, unless the mark of one
    /// of its docflow types is still empty: then this is the first receiving, and the user chooses
    /// from which day on.
    /// </summary>
    public class LandaNexDocflowsChooser
    {
        public LandaNexDocflowsChooser([NotNull] IAccountPackageMarkService accountPackageMarkService, [NotNull] SelectLandaNexDocflowsFormController selectLandaNexDocflowsFormController)
        {
            this.accountPackageMarkService = accountPackageMarkService ?? throw new ArgumentNullException("accountPackageMarkService");
            this.selectLandaNexDocflowsFormController = selectLandaNexDocflowsFormController ?? throw new ArgumentNullException("selectLandaNexDocflowsFormController");
        }

        [NotNull]
        public IList<LandaNexDocflow> Choose([NotNull] RequestDocflowsListJobBase job, [NotNull] IList<LandaNexDocflow> docflows)
        {
            if(docflows.Count == 0 || job.RequestType != RequestType.FromMark || job.Account == null)
                return docflows;
            var account = job.GetAccount();
            var firstTimeParameters = job.ParametersCollection.FirstOrDefault(p => accountPackageMarkService.IsPackageMarkEmpty(account, p.DCType));
            if(firstTimeParameters == null)
                return docflows;
            var result = selectLandaNexDocflowsFormController.Select(account, firstTimeParameters.DCType, docflows);
            if(!result.IsStartDateTimeSelected)
                return new List<LandaNexDocflow>();
            return docflows.Where(d => d.LastChangeDateTimeUTC >= result.SelectedStartDateTime).ToList();
        }

        private readonly IAccountPackageMarkService accountPackageMarkService;
        private readonly SelectLandaNexDocflowsFormController selectLandaNexDocflowsFormController;
    }
}
