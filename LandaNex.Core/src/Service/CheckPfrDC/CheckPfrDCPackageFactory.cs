/*
 * Builds the upload package for a PFR report check from the report's bunches, skipping bunches
 * without content.
 */
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CheckPfrDC
{
    internal class CheckPfrDCPackageFactory
    {
        public CheckPfrDCPackage Create(IPFRReportDC dc)
        {
            // Each CheckFile takes the bunch id in its ToNumericString form, which is the form
            // CheckProtocolErrorTextCreator compares BunchId against, along with the document's
            // content bytes.
            return new CheckPfrDCPackage
                {
                    Files = dc.GetBunches().Where(b => b.HasContent()).Select(bunch => new CheckFile
                        {
                            Id = bunch.Id.ToNumericString(), 
                            Content = bunch.GetDocumentContent().GetContent(), 
                            FileName = bunch.FileName, 
                            FormName = bunch.FormName
                        }).ToArray()
                };
        }
    }
}
