/*
 * Shows a modal dialog over the owner window, fed with the docflows' last-change UTC times, and
 * returns the user's choice; the chooser then keeps the docflows changed on or after the chosen
 * start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.ReportsSender.Jobs.DocflowsList
{
    /// <summary>
    /// Asks, in a dialog owned by the jobs window, from which day the docflows found on the server
    /// are received.
    /// </summary>
    public class SelectLandaNexDocflowsFormController
    {
        public SelectLandaNexDocflowsFormController([NotNull] IWin32Window owner)
        {
            this.owner = owner ?? throw new ArgumentNullException("owner");
        }

        [NotNull]
        public SelectedPackageFirstTimeResult Select([NotNull] IAccount account, DCType dcType, [NotNull] IList<LandaNexDocflow> docflows)
        {
            // One time per docflow, duplicates kept, in list order.
            var dates = docflows.Select(d => d.LastChangeDateTimeUTC).ToList();
            using(var form = new SelectPackagesFirstTimeForm(account, dates, dcType))
            {
                // The DialogResult is ignored; GetResult alone tells whether a start was chosen,
                // and is read before the using block disposes the form.
                form.ShowDialog(owner);
                return form.GetResult();
            }
        }

        private readonly IWin32Window owner;
    }
}
