/*
 * Builds optional docflow requisites from the employee data in an SFR report's main document.
 * CreateOrDefault parses the main document content into a LandaNexSfrDocument, then collects
 * string requisites for first, last and middle name, policy number and INN. It returns null when
 * none of those values is present.
 */
using JetBrains.Annotations;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using NHibernate.Util;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.DCRequisites;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;
using System;
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Sfr
{
    public class SfrDocflowRequisitesFactory : ISfrDocflowRequisitesFactory
    {
        private readonly IDocflowRequisitesFactory docflowRequisitesFactory;
        private readonly IKELiteDocumentsCreator landaNexDocumentsCreator;

        public SfrDocflowRequisitesFactory(
            [NotNull] IDocflowRequisitesFactory docflowRequisitesFactory,
            [NotNull] IKELiteDocumentsCreator documentsCreator)
        {
            this.docflowRequisitesFactory = docflowRequisitesFactory ?? throw new ArgumentNullException(nameof(docflowRequisitesFactory));
            landaNexDocumentsCreator = documentsCreator ?? throw new ArgumentNullException(nameof(documentsCreator));
        }

        /// <summary>
        /// Throws for a null dc. A null MainDocument would fail inside GetFrom.
        /// </summary>
        public Requisites CreateOrDefault(ISfrReportDC dc)
        {
            if (dc == null)
            {
                throw new ArgumentNullException(nameof(dc));
            }
            var landanexSfrDocument = GetFrom(dc);

            var dcRequisites = new List<DCRequisite>(4);

            // The "forms/EmployeeLastName" requisite is filled from PersonSecondName.
            TryAddStringRequisite(dcRequisites, "forms/EmployeeFirstName", landanexSfrDocument.AdditionalProperties.PersonFirstName);
            TryAddStringRequisite(dcRequisites, "forms/EmployeeLastName", landanexSfrDocument.AdditionalProperties.PersonSecondName);
            TryAddStringRequisite(dcRequisites, "forms/EmployeeMiddleName", landanexSfrDocument.AdditionalProperties.PersonMiddleName);
            TryAddStringRequisite(dcRequisites, "forms/EmployeePolicyNumber", landanexSfrDocument.AdditionalProperties.PolicyNumber);
            TryAddStringRequisite(dcRequisites, "forms/EmployeeInn", landanexSfrDocument.AdditionalProperties.PersonInn);

            // With all five values null, the list stays empty and null is returned instead of an
            // empty requisites object. SendSfrReportImpl then passes that null on to the service.
            if (!dcRequisites.Any())
            {
                return null;
            }

            return docflowRequisitesFactory.CreateFor(dcRequisites);
        }

        /// <summary>
        /// Only null values are skipped. An empty string is still added as a requisite of type
        /// String.
        /// </summary>
        private void TryAddStringRequisite(List<DCRequisite> dcRequisites, string name, string value)
        {
            if (value == null)
            {
                return;
            }

            dcRequisites.Add(new DCRequisite(
                                new RequisiteInfo(
                                        name,
                                        RequisiteType.String),
                                value));
        }

        /// <summary>
        /// The content stream is disposed as soon as the creator returns, so parsing must be
        /// finished before the using block ends.
        /// </summary>
        private LandaNexSfrDocument GetFrom(ISfrReportDC dc)
        {
            using (var stream = dc.MainDocument.GetContentStream())
            {
                return landaNexDocumentsCreator.GetLandaNexSfrDocument(stream, new LandaNexInputProperties());
            }
        }
    }
}
