/*
 * Checks the two docflow status calculators: a report docflow and an ION docflow each get an
 * ErrorMessageDocument, and each calculator must then give its failed-delivery status. The
 * constructed message is never stored, so each assertion depends on the ErrorMessageDocument
 * constructor linking the message to the docflow it is given.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Tools.Compression;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using Xunit;

namespace LandaNex.Core.Tests
{
    public class DCStatusCalculatorTests
    {
        /// <summary>The operator's error message in reply to a report or an ION request is a failed delivery, not a sending.</summary>
        [Fact]
        public void AnErrorMessageMakesTheDeliveryFailed()
        {
            var report = new Fns534ReportDC(Guid.NewGuid(), DateTime.Now);
            new ErrorMessageDocument(report, new DocumentContent(Guid.NewGuid(), new MemoryData(new byte[] {1}), new FrameworkGzip()), ContentType.Xml, DateTime.Now);
            Assert.Equal(Fns534ReportDCStatus.DeliveryFailed, new Fns534ReportDCStatusCalculator().Calculate(report));

            // The same check for the ION docflow, which has its own calculator and its own status
            // enum.
            var ion = new FnsIonDC(Guid.NewGuid(), DateTime.Now);
            new ErrorMessageDocument(ion, new DocumentContent(Guid.NewGuid(), new MemoryData(new byte[] {1}), new FrameworkGzip()), ContentType.Xml, DateTime.Now);
            Assert.Equal(FnsIonDCStatus.DeliveredFailed, new FnsIon534DCStatusCalculator().Calculate(ion));
        }
    }
}
