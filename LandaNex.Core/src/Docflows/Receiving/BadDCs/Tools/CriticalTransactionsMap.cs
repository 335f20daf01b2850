/*
 * Builds, once per instance, a fixed two-level lookup from exchange kind to transaction type text
 * to arrays of document matches, with one private factory method per kind called from the
 * constructor. Both public methods only read the readonly map field, so callers need no call order
 * beyond construction. HasCriticalTransaction works from transaction type names and looks only at
 * the keys of one table. GetCriticalTransactions works from documents and returns the keys whose
 * lists overlap the given matches. Several tables repeat the same document lists under more than
 * one spelling of a key, so a lookup by any spelling gets an answer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission.Documents;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter.PfrLetter;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.BadDCs.Tools
{
    /// <summary>
    /// Maps each exchange kind (DCType) to a table from transaction type text to the document
    /// matches that belong to that transaction. Being a key in a table is what makes a transaction
    /// type critical.
    /// </summary>
    public class CriticalTransactionsMap : ICriticalTransactionsMap
    {
        /// <summary>
        /// Each factory call builds a new dictionary with new arrays, so two instances never share
        /// a table, and the whole build runs again for every instance created. The eight factories
        /// run in the order listed, and an exception from any of them, such as a duplicate key,
        /// escapes the constructor, so no instance is created. DCType keys use the enum's default
        /// equality, so only the eight listed values are accepted by the public methods.
        /// </summary>
        public CriticalTransactionsMap()
        {
            // Built once per instance and never changed afterwards; both public methods only read
            // it. A DCType missing from this initializer makes both methods throw
            // KeyNotFoundException, so a new kind of exchange must get its own entry here before
            // it is passed in.
            map = new Dictionary<DCType, Dictionary<string, DocumentMatch[]>>
                  {
                      {DCType.Fns, CreateForFns()},
                      {DCType.Pfr, CreateForPfr()},
                      {DCType.Fss, CreateForFss()},
                      {DCType.Stat, CreateForStat()},
                      {DCType.Letter, CreateForLetter()},
                      {DCType.Ion, CreateForIon()},
                      {DCType.Fns534Submission, CreateForSubmission()},
                      {DCType.Sfr, CreateForSfr()},
                  };
        }

        /// <summary>
        /// Returns true when any of the given transaction types is a key in the table for dcType. A
        /// dcType without a table throws KeyNotFoundException rather than returning false.
        /// </summary>
        public bool HasCriticalTransaction(DCType dcType, IEnumerable<string> transactionTypes)
        {
            // Only the key set of the dcType's table is consulted here, so a transaction type with
            // an empty document list, such as UnknownDocuments, still counts as critical in this
            // check.
            if(transactionTypes == null)
                throw new ArgumentNullException("transactionTypes");
            // Keys are compared with the default string equality, which is ordinal and
            // case-sensitive. "Report" would not match "report", and a "urn:transaction:" key only
            // matches the exact same text. An empty transactionTypes sequence gives false.
            // Intersect runs through the given sequence, so a lazily built sequence is enumerated
            // here.
            return map[dcType].Keys.Intersect(transactionTypes).Any();
        }

        /// <summary>
        /// Returns the transaction types of dcType whose document lists share at least one
        /// DocumentMatch with documentMatches. The result is a new set on each call, and the caller
        /// may change it freely. Types whose list is empty can never appear in it, even though
        /// HasCriticalTransaction treats them as critical.
        /// </summary>
        public ISet<string> GetCriticalTransactions(DCType dcType, ICollection<DocumentMatch> documentMatches)
        {
            // The null check comes before the map lookup, so a null collection gives
            // ArgumentNullException even for a dcType without a table. Worked example: for
            // DCType.Pfr with a collection holding a match equal to
            // Create<PFRReportAcknowledgementDocumentV2>(All), only the "reportAcknowledgement"
            // list shares an entry, so the result is {"reportAcknowledgement"}. For DCType.Stat, a
            // match equal to Create<StatReportDocument>(All) sits under both
            // "urn:transaction:statreport-report" and TransactionType.StatReport.Report, so both
            // keys come back. documentMatches is read once for every key of the table, so its
            // contents must not change during the call.
            if(documentMatches == null)
                throw new ArgumentNullException("documentMatches");
            // A type counts when at least one of its DocumentMatch entries equals one of the given
            // matches, compared with the equality DocumentMatch defines. The same match may sit
            // under several keys, so one document can make several types critical. For Fns, a
            // Protocol match listed under both "protocol" and "reportProtocol" yields both keys.
            // An empty documentMatches collection yields an empty set.
            var criticalTransactions = new HashSet<string>();
            // Every transaction type of the table is tested. The cost grows with the number of
            // keys times the size of their lists, which stays small because the tables are fixed.
            foreach(var pair in map[dcType])
                if(pair.Value.Intersect(documentMatches).Any())
                    criticalTransactions.Add(pair.Key);
            // The set uses the default string comparer, like the tables, so its entries have
            // exactly the same text as the table keys. HashSet keeps no order, so callers must not
            // expect the keys in the order the table lists them. The set can never hold more
            // entries than the table has keys, for example nine for DCType.Fns.
            return criticalTransactions;
        }

        /// <summary>
        /// The keys are plain names, not TransactionType constants, and must match the incoming
        /// transaction type text exactly. The same Protocol match appears under "protocol" and
        /// "reportProtocol", so a Protocol document reports both types as critical.
        /// </summary>
        private Dictionary<string, DocumentMatch[]> CreateForFns()
        {
            // Nine keys and no TransactionType.UnknownDocuments entry, unlike the Fss, Stat, Ion,
            // Submission and Sfr tables. For DCType.Fns, HasCriticalTransaction given only
            // UnknownDocuments therefore returns false. "acceptanceResult" and "processingResult"
            // each hold a positive and a negative document, so either outcome reports the same
            // single key. "reportDeliveryNotification" uses the two-type Create form pairing
            // DeliveryNotificationDocument with Report. Worked example: matches equal to
            // Create<Report>(All) and Create<Confirmation>(All) give {"report",
            // "reportConfirmation"}.
            return new Dictionary<string, DocumentMatch[]>
                   {
                       {
                           "report", new[]
                                     {
                                         DocumentMatch.Create<Report>(DocumentDisplayRegion.All)
                                     }
                               },
                       {
                           "protocol", new[]
                                       {
                                           DocumentMatch.Create<Protocol>(DocumentDisplayRegion.All),
                                       }
                               },
                       {
                           "notification", new[]
                                           {
                                               DocumentMatch.Create<FnsGprNotification>(DocumentDisplayRegion.All)
                                           }
                               },
                       {
                           "reportConfirmation", new[]
                                                 {
                                                     DocumentMatch.Create<Confirmation>(DocumentDisplayRegion.All)
                                                 }
                               },
                       {
                           "reportProtocol", new[]
                                             {
                                                 DocumentMatch.Create<Protocol>(DocumentDisplayRegion.All)
                                             }
                               },
                       {
                           "reportDeliveryNotification", new[]
                                                         {
                                                             DocumentMatch.Create<DeliveryNotificationDocument, Report>(DocumentDisplayRegion.All)
                                                         }
                               },
                       {
                           "acceptanceResult", new[]
                                               {
                                                   DocumentMatch.Create<AcceptanceResultPositiveDocument>(DocumentDisplayRegion.All),
                                                   DocumentMatch.Create<AcceptanceResultNegativeDocument>(DocumentDisplayRegion.All),
                                               }
                               },
                       {
                           "acceptanceResult2Ndfl", new[]
                                                    {
                                                        DocumentMatch.Create<AcceptanceResult2NdflProtocolDocument>(DocumentDisplayRegion.All),
                                                        DocumentMatch.Create<AcceptanceResult2NdflRegistryDocument>(DocumentDisplayRegion.All),
                                                    }
                               },
                       {
                           "processingResult", new[]
                                               {
                                                   DocumentMatch.Create<ProcessingResultPositiveDocument>(DocumentDisplayRegion.All),
                                                   DocumentMatch.Create<ProcessingResultNegativeDocument>(DocumentDisplayRegion.All),
                                               }
                               },
                   };
        }

        /// <summary>
        /// The keys are plain names compared exactly. "reportAcknowledgement" covers both
        /// acknowledgement document types, so either one reports that single key.
        /// </summary>
        private Dictionary<string, DocumentMatch[]> CreateForPfr()
        {
            // Six keys and no UnknownDocuments entry, so for DCType.Pfr, HasCriticalTransaction
            // given only UnknownDocuments returns false. The texts "report" and "protocol" also
            // appear in the Fns table but list different documents. The map is looked up by dcType
            // first, so the two tables never clash. Worked example: a match equal to
            // Create<PFRReportDeclineNoticeDocument>(All) gives {"declineNotice"}, and one equal
            // to Create<PFRBunchDocument>(All) gives {"report"}.
            return new Dictionary<string, DocumentMatch[]>
                   {
                       {
                           "report", new[]
                                     {
                                         DocumentMatch.Create<PFRBunchDocument>(DocumentDisplayRegion.All),
                                     }
                               },
                       {
                           "reportAcknowledgement", new[]
                                                    {
                                                        DocumentMatch.Create<PFRReportAcknowledgementDocument>(DocumentDisplayRegion.All),
                                                        DocumentMatch.Create<PFRReportAcknowledgementDocumentV2>(DocumentDisplayRegion.All),
                                                    }
                               },
                       {
                           "protocol", new[]
                                       {
                                           DocumentMatch.Create<PFRReportProtocolDocument>(DocumentDisplayRegion.All),
                                       }
                               },
                       {
                           "protocolPositive", new[]
                                               {
                                                   DocumentMatch.Create<PFRReportProtocolCheckDocument>(DocumentDisplayRegion.All)
                                               }
                               },
                       {
                           "protocolSuppositive", new[]
                                                  {
                                                      DocumentMatch.Create<PFRReportProtocolRefinementNoticeDocument>(DocumentDisplayRegion.All)
                                                  }
                               },
                       {
                           "declineNotice", new[]
                                            {
                                                DocumentMatch.Create<PFRReportDeclineNoticeDocument>(DocumentDisplayRegion.All)
                                            }
                               },
                   };
        }

        /// <summary>
        /// ProcessingResultSuppositive shares FssErrorDocument with Error and
        /// FssErrorReceiptDocument with ProcessingResultNegative. Either document therefore makes
        /// two types critical at once.
        /// </summary>
        private Dictionary<string, DocumentMatch[]> CreateForFss()
        {
            // Keys are TransactionType constants, so the text they must match is whatever those
            // constants hold. The Report key lists both the report and its confirmation document,
            // so an exchange holding only a confirmation still reports Report as critical.
            // FssReceiptDocument appears only under ProcessingResultPositive, so it yields that
            // one key. The empty UnknownDocuments entry only takes part in HasCriticalTransaction.
            return new Dictionary<string, DocumentMatch[]>
                   {
                       {
                           TransactionType.FssReport.Report, new[]
                                                             {
                                                                 DocumentMatch.Create<FssReportDocument>(DocumentDisplayRegion.All),
                                                                 DocumentMatch.Create<FssReportConfirmationDocument>(DocumentDisplayRegion.All),
                                                             }
                               },
                       {
                           TransactionType.FssReport.Error, new[]
                                                            {
                                                                DocumentMatch.Create<FssErrorDocument>(DocumentDisplayRegion.All),
                                                            }
                               },
                       {
                           TransactionType.FssReport.ProcessingResultNegative, new[]
                                                                               {
                                                                                   DocumentMatch.Create<FssErrorReceiptDocument>(DocumentDisplayRegion.All),
                                                                               }
                               },
                       {
                           TransactionType.FssReport.ProcessingResultSuppositive, new[]
                                                                                  {
                                                                                      DocumentMatch.Create<FssErrorDocument>(DocumentDisplayRegion.All),
                                                                                      DocumentMatch.Create<FssErrorReceiptDocument>(DocumentDisplayRegion.All),
                                                                                  }
                               },
                       {
                           TransactionType.FssReport.ProcessingResultPositive, new[]
                                                                               {
                                                                                   DocumentMatch.Create<FssReceiptDocument>(DocumentDisplayRegion.All),
                                                                               }
                               },
                       {
                           TransactionType.UnknownDocuments, new DocumentMatch[0]
                       }
                   };
        }

        /// <summary>
        /// This table holds each transaction type twice: once as a literal "urn:transaction:"
        /// string and once as a TransactionType.StatReport constant, both with the same document
        /// lists. A collection initializer calls Add, so if any constant equals one of the
        /// literals, the constructor throws ArgumentException on the duplicate key. Keep every key
        /// in this table distinct when adding or renaming entries.
        /// </summary>
        private Dictionary<string, DocumentMatch[]> CreateForStat()
        {
            // Sixteen keys and one empty UnknownDocuments entry. Every document listed here sits
            // under exactly two keys, the literal and the matching constant, so any matched
            // document adds both to the result of GetCriticalTransactions. Worked example: a match
            // equal to Create<StatReportProtocolV2RejectDocument>(All) gives
            // "urn:transaction:statreport-protocol-v2-reject" and
            // TransactionType.StatReport.ProtocolV2Reject. In HasCriticalTransaction, incoming
            // text in either spelling is found.
            return new Dictionary<string, DocumentMatch[]>
                   {
                       {
                           "urn:transaction:statreport-report", new[]
                                                                {
                                                                    DocumentMatch.Create<StatReportDocument>(DocumentDisplayRegion.All),
                                                                }
                               },
                       {
                           "urn:transaction:statreport-receipt-report-cu", new[]
                                                                           {
                                                                               DocumentMatch.Create<StatReportDeliveryNotificationDocument, StatReportDocument>(DocumentDisplayRegion.All),
                                                                           }
                               },
                       {
                           "urn:transaction:statreport-protocol-positive", new[]
                                                                           {
                                                                               DocumentMatch.Create<StatReportProtocolPositiveDocument>(DocumentDisplayRegion.All),
                                                                           }
                               },
                       {
                           "urn:transaction:statreport-protocol-negative", new[]
                                                                           {
                                                                               DocumentMatch.Create<StatReportProtocolNegativeDocument>(DocumentDisplayRegion.All),
                                                                           }
                               },
                       {
                           "urn:transaction:statreport-protocol-v2-positive", new[]
                                                                              {
                                                                                  DocumentMatch.Create<StatReportProtocolV2PositiveDocument>(DocumentDisplayRegion.All),
                                                                              }
                               },
                       {
                           "urn:transaction:statreport-protocol-v2-negative", new[]
                                                                              {
                                                                                  DocumentMatch.Create<StatReportProtocolV2NegativeDocument>(DocumentDisplayRegion.All),
                                                                              }
                               },
                       {
                           "urn:transaction:statreport-protocol-v2-precise", new[]
                                                                             {
                                                                                 DocumentMatch.Create<StatReportProtocolV2ConditionalPositiveDocument>(DocumentDisplayRegion.All),
                                                                             }
                               },
                       {
                           "urn:transaction:statreport-protocol-v2-reject", new[]
                                                                            {
                                                                                DocumentMatch.Create<StatReportProtocolV2RejectDocument>(DocumentDisplayRegion.All),
                                                                            }
                               },
                       {
                           TransactionType.StatReport.Report, new[]
                                                              {
                                                                  DocumentMatch.Create<StatReportDocument>(DocumentDisplayRegion.All),
                                                              }
                               },
                       {
                           TransactionType.StatReport.ReceiptReportCu, new[]
                                                                       {
                                                                           DocumentMatch.Create<StatReportDeliveryNotificationDocument, StatReportDocument>(DocumentDisplayRegion.All),
                                                                       }
                               },
                       {
                           TransactionType.StatReport.ProtocolPositive, new[]
                                                                        {
                                                                            DocumentMatch.Create<StatReportProtocolPositiveDocument>(DocumentDisplayRegion.All),
                                                                        }
                               },
                       {
                           TransactionType.StatReport.ProtocolNegative, new[]
                                                                        {
                                                                            DocumentMatch.Create<StatReportProtocolNegativeDocument>(DocumentDisplayRegion.All),
                                                                        }
                               },
                       {
                           TransactionType.StatReport.ProtocolV2Positive, new[]
                                                                          {
                                                                              DocumentMatch.Create<StatReportProtocolV2PositiveDocument>(DocumentDisplayRegion.All),
                                                                          }
                               },
                       {
                           TransactionType.StatReport.ProtocolV2Negative, new[]
                                                                          {
                                                                              DocumentMatch.Create<StatReportProtocolV2NegativeDocument>(DocumentDisplayRegion.All),
                                                                          }
                               },
                       {
                           TransactionType.StatReport.ProtocolV2Precise, new[]
                                                                         {
                                                                             DocumentMatch.Create<StatReportProtocolV2ConditionalPositiveDocument>(DocumentDisplayRegion.All),
                                                                         }
                               },
                       {
                           TransactionType.StatReport.ProtocolV2Reject, new[]
                                                                        {
                                                                            DocumentMatch.Create<StatReportProtocolV2RejectDocument>(DocumentDisplayRegion.All),
                                                                        }
                               },
                       {
                           TransactionType.UnknownDocuments, new DocumentMatch[0]
                       }
                   };
        }

        /// <summary>
        /// "letter" lists the letter and its attachment. An exchange holding only an attachment
        /// still reports "letter" as critical.
        /// </summary>
        private Dictionary<string, DocumentMatch[]> CreateForLetter()
        {
            // Three keys and no UnknownDocuments entry, so for DCType.Letter,
            // HasCriticalTransaction given only UnknownDocuments returns false.
            // PfrLetterAcknowledgementDocument is listed only under "letterAcknowledgement".
            // Worked example: a collection holding just a match equal to
            // Create<LetterConfirmationDocument>(All) gives {"confirmation"}, and one holding the
            // letter plus its confirmation gives {"letter", "confirmation"}.
            return new Dictionary<string, DocumentMatch[]>
                   {
                       {
                           "letter", new[]
                                     {
                                         DocumentMatch.Create<LetterDocument>(DocumentDisplayRegion.All),
                                         DocumentMatch.Create<LetterAttachmentDocument>(DocumentDisplayRegion.All),
                                     }
                               },
                       {
                           "confirmation", new[]
                                           {
                                               DocumentMatch.Create<LetterConfirmationDocument>(DocumentDisplayRegion.All)
                                           }
                               },
                       {
                           "letterAcknowledgement", new[]
                                                    {
                                                        DocumentMatch.Create<PfrLetterAcknowledgementDocument>(DocumentDisplayRegion.All)
                                                    }
                               }
                   };
        }

        /// <summary>
        /// Three spellings of each exchange step sit side by side here: short names,
        /// "urn:transaction:ion534-" strings and TransactionType.Fns534Ion constants. All keys must
        /// stay distinct, or the constructor throws ArgumentException. The short "acceptanceResult"
        /// key lists both the positive and the negative document, while the longer forms split them
        /// into one key each. The same document can therefore make up to three types critical in
        /// GetCriticalTransactions.
        /// </summary>
        private Dictionary<string, DocumentMatch[]> CreateForIon()
        {
            // Fifteen keys: four short names, five "urn:transaction:ion534-" strings, five
            // constants and UnknownDocuments. Worked example: a match equal to
            // Create<AcceptanceResultNegativeDocument>(All) is found under "acceptanceResult",
            // "urn:transaction:ion534-acceptance-result-negative" and
            // TransactionType.Fns534Ion.AcceptanceResultNegative, so all three come back. A
            // request document and its paired delivery notification each follow the same
            // three-spelling pattern.
            return new Dictionary<string, DocumentMatch[]>
                   {
                       {
                           "request", new[]
                                      {
                                          DocumentMatch.Create<FnsIonRequestDocument>(DocumentDisplayRegion.All)
                                      }
                               },
                       {
                           "requestDeliveryNotification", new[]
                                                          {
                                                              DocumentMatch.Create<DeliveryNotificationDocument, FnsIonRequestDocument>(DocumentDisplayRegion.All)
                                                          }
                               },
                       {
                           "acceptanceResult", new[]
                                               {
                                                   DocumentMatch.Create<AcceptanceResultPositiveDocument>(DocumentDisplayRegion.All),
                                                   DocumentMatch.Create<AcceptanceResultNegativeDocument>(DocumentDisplayRegion.All)
                                               }
                               },
                       {
                           "response", new[]
                                       {
                                           DocumentMatch.Create<FnsIonResponseDocument>(DocumentDisplayRegion.All)
                                       }
                               },
                       {
                           "urn:transaction:ion534-request", new[]
                                                             {
                                                                 DocumentMatch.Create<FnsIonRequestDocument>(DocumentDisplayRegion.All)
                                                             }
                               },
                       {
                           "urn:transaction:ion534-receipt-request-cu", new[]
                                                                        {
                                                                            DocumentMatch.Create<DeliveryNotificationDocument, FnsIonRequestDocument>(DocumentDisplayRegion.All)
                                                                        }
                               },
                       {
                           "urn:transaction:ion534-acceptance-result-negative", new[]
                                                                                {
                                                                                    DocumentMatch.Create<AcceptanceResultNegativeDocument>(DocumentDisplayRegion.All)
                                                                                }
                               },
                       {
                           "urn:transaction:ion534-acceptance-result-positive", new[]
                                                                                {
                                                                                    DocumentMatch.Create<AcceptanceResultPositiveDocument>(DocumentDisplayRegion.All)
                                                                                }
                               },
                       {
                           "urn:transaction:ion534-response", new[]
                                                              {
                                                                  DocumentMatch.Create<FnsIonResponseDocument>(DocumentDisplayRegion.All)
                                                              }
                               },
                       {
                           TransactionType.Fns534Ion.Request, new[]
                                                              {
                                                                  DocumentMatch.Create<FnsIonRequestDocument>(DocumentDisplayRegion.All)
                                                              }
                               },
                       {
                           TransactionType.Fns534Ion.ReceiptRequestCu, new[]
                                                                       {
                                                                           DocumentMatch.Create<DeliveryNotificationDocument, FnsIonRequestDocument>(DocumentDisplayRegion.All)
                                                                       }
                               },
                       {
                           TransactionType.Fns534Ion.AcceptanceResultNegative, new[]
                                                                               {
                                                                                   DocumentMatch.Create<AcceptanceResultNegativeDocument>(DocumentDisplayRegion.All)
                                                                               }
                               },
                       {
                           TransactionType.Fns534Ion.AcceptanceResultPositive, new[]
                                                                               {
                                                                                   DocumentMatch.Create<AcceptanceResultPositiveDocument>(DocumentDisplayRegion.All)
                                                                               }
                               },
                       {
                           TransactionType.Fns534Ion.Response, new[]
                                                               {
                                                                   DocumentMatch.Create<FnsIonResponseDocument>(DocumentDisplayRegion.All)
                                                               }
                               },
                       {
                           TransactionType.UnknownDocuments, new DocumentMatch[0]
                       }
                   };
        }

        /// <summary>
        /// Keys come from TransactionType.Fns534Submission. The delivery notification entry uses
        /// the two-type Create form with the submission document, so it is a different match from
        /// the delivery notification entries in the Fns and Ion tables.
        /// </summary>
        private Dictionary<string, DocumentMatch[]> CreateForSubmission()
        {
            // Five keys. The two acceptance result documents are also listed in the Fns and Ion
            // tables, so the answer for them depends on the dcType passed in. Worked example: a
            // match equal to Create<AcceptanceResultPositiveDocument>(All) gives only
            // TransactionType.Fns534Submission.AcceptanceResultPositive here, up to three keys
            // under DCType.Ion, and "acceptanceResult" under DCType.Fns.
            return new Dictionary<string, DocumentMatch[]>
                   {
                       {
                           TransactionType.Fns534Submission.Submission, new[]
                                                                        {
                                                                            DocumentMatch.Create<Fns534SubmissionDocument>(DocumentDisplayRegion.All)
                                                                        }
                               },
                       {
                           TransactionType.Fns534Submission.ReceiptSubmissionCu, new[]
                                                                                 {
                                                                                     DocumentMatch.Create<DeliveryNotificationDocument, Fns534SubmissionDocument>(DocumentDisplayRegion.All)
                                                                                 }
                               },
                       {
                           TransactionType.Fns534Submission.AcceptanceResultPositive, new[]
                                                                                      {
                                                                                          DocumentMatch.Create<AcceptanceResultPositiveDocument>(DocumentDisplayRegion.All)
                                                                                      }
                               },
                       {
                           TransactionType.Fns534Submission.AcceptanceResultNegative, new[]
                                                                                      {
                                                                                          DocumentMatch.Create<AcceptanceResultNegativeDocument>(DocumentDisplayRegion.All)
                                                                                      }
                               },
                       {
                           TransactionType.UnknownDocuments, new DocumentMatch[0]
                       }
                   };
        }

        /// <summary>
        /// Each step lists its main document and also the attachment document paired with that main
        /// type through the two-type Create form. An attachment entry only adds the step whose
        /// paired type it names, so the same attachment type paired with another document leads to
        /// a different key.
        /// </summary>
        private Dictionary<string, DocumentMatch[]> CreateForSfr()
        {
            // Eight keys. ProtocolAbonentReceipt and UnknownDocuments both have empty lists, so
            // they count only in HasCriticalTransaction and never appear in
            // GetCriticalTransactions. Worked example: a match equal to
            // Create<SfrReportAttachmentDocument, SfrReportDeclineNoticeDocument>(All) is listed
            // only under DeclineNotice, so the result is {DeclineNotice}.
            return new Dictionary<string, DocumentMatch[]>
                   {
                       {
                           TransactionType.SfrReport.Report, new[]
                                                             {
                                                                 DocumentMatch.Create<SfrReportDocument>(DocumentDisplayRegion.All),
                                                                 DocumentMatch.Create<SfrReportAttachmentDocument, SfrReportDocument>(DocumentDisplayRegion.All),
                                                             }
                               },
                       {
                           TransactionType.SfrReport.ReportAcknowledgement, new[]
                                                                            {
                                                                                DocumentMatch.Create<SfrReportAcknowledgementDocument>(DocumentDisplayRegion.All),
                                                                                DocumentMatch.Create<SfrReportAttachmentDocument, SfrReportAcknowledgementDocument>(DocumentDisplayRegion.All),
                                                                            }
                               },
                       {
                           TransactionType.SfrReport.DeclineNotice, new[]
                                                                    {
                                                                        DocumentMatch.Create<SfrReportDeclineNoticeDocument>(DocumentDisplayRegion.All),
                                                                        DocumentMatch.Create<SfrReportAttachmentDocument, SfrReportDeclineNoticeDocument>(DocumentDisplayRegion.All),
                                                                    }
                               },
                       {
                           TransactionType.SfrReport.ProtocolPositive, new[]
                                                                       {
                                                                           DocumentMatch.Create<SfrReportProtocolCheckDocument>(DocumentDisplayRegion.All),
                                                                           DocumentMatch.Create<SfrReportAttachmentDocument, SfrReportProtocolCheckDocument>(DocumentDisplayRegion.All),
                                                                       }
                               },
                       {
                           TransactionType.SfrReport.ProtocolSuppositive, new[]
                                                                          {
                                                                              DocumentMatch.Create<SfrReportProtocolRefinementNoticeDocument>(DocumentDisplayRegion.All),
                                                                              DocumentMatch.Create<SfrReportAttachmentDocument, SfrReportProtocolRefinementNoticeDocument>(DocumentDisplayRegion.All),
                                                                          }
                               },
                       {
                           TransactionType.SfrReport.ProtocolAbonentReceipt, new DocumentMatch[0]
                       },
                       {
                           TransactionType.SfrReport.ImpossibleDeliveryNotice, new[]
                                                                               {
                                                                                   DocumentMatch.Create<SfrReportImpossibleDeliveryNoticeDocument>(DocumentDisplayRegion.All),
                                                                                   DocumentMatch.Create<SfrReportAttachmentDocument, SfrReportImpossibleDeliveryNoticeDocument>(DocumentDisplayRegion.All),
                                                                               }
                               },
                       {
                           TransactionType.UnknownDocuments, new DocumentMatch[0]
                       }
                   };
        }

        /// <summary>
        /// Filled only in the constructor. The outer and inner dictionaries are never modified
        /// after that.
        /// </summary>
        private readonly Dictionary<DCType, Dictionary<string, DocumentMatch[]>> map;
    }
}
