/*
 * Registers the ordered chain of database updates and picks the ones still to apply. The
 * constructor seeds an UpdateCollectionBuilder with the service's MinimalVersion and registers
 * everything once. It adds a set-flag command with true, then every versioned block, then a
 * set-flag command with false. GetUpdates first refuses a database newer than the builder's
 * TargetVersion. It then keeps only commands whose IsActual returns true, and returns nothing when
 * no IUpdateCommand is among them. Warning 612, which is the use of an obsolete member, is
 * disabled for the whole class body.
 */
using System;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.Commands;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;
using TelnoVik.GARLENOR.LandaNex.Updater.Updates;
using TelnoVik.GARLENOR.LandaNex.Updater.Updates.update_2_1_0_1;
using TelnoVik.GARLENOR.LandaNex.Updater.Updates.update_2_1_0_2;
using TelnoVik.GARLENOR.LandaNex.Updater.Updates.update_2_4_0;
using TelnoVik.GARLENOR.LandaNex.Updater.Updates.update_2_7_0;
using TelnoVik.GARLENOR.LandaNex.Updater.Updates.update_3_0;
using TelnoVik.GARLENOR.LandaNex.Updater.Updates.update_3_11_0;
using TelnoVik.GARLENOR.LandaNex.Updater.Updates.update_3_12_0;
using TelnoVik.GARLENOR.LandaNex.Updater.Updates.update_3_4;
using TelnoVik.GARLENOR.LandaNex.Updater.Updates.update_3_9_1;
using TelnoVik.GARLENOR.LandaNex.Updater.Updates.update_3_9_3;
using TelnoVik.GARLENOR.LandaNex.Updater.Updates.update_4_28_0;
using TelnoVik.GARLENOR.LandaNex.Updater.Updates.update_5_2_0;
using TelnoVik.GARLENOR.LandaNex.Updater.Updates.update_6_1_0;
using TelnoVik.GARLENOR.LandaNex.Updater.Updates.update_6_13_0;
using TelnoVik.GARLENOR.LandaNex.Updater.Updates.update_6_4_0;

namespace TelnoVik.GARLENOR.LandaNex.Updater
{
    public class UpdateSelector
    {
#pragma warning disable 612
        public UpdateSelector([NotNull] IDbService sqlService)
        {
            this.sqlService = sqlService ?? throw new ArgumentNullException(nameof(sqlService));

            // The builder receives the service's MinimalVersion at construction, before any update
            // is registered.
            updatesBuilder = new UpdateCollectionBuilder(sqlService.MinimalVersion);
            // All registration happens in the constructor, so the builder's collection is complete
            // before CheckDbVersion or GetUpdates can be called.
            AddUpdates();
        }

        /// <summary>
        /// Throws only when the database is strictly newer than the last registered update version;
        /// an equal or older version passes. For example, with TargetVersion 7.12.2, a database at
        /// 7.13.0 throws, while 7.12.2 or 6.0 passes.
        /// </summary>
        public void CheckDbVersion()
        {
            var dbVersion = sqlService.GetDbVersion();
            if (dbVersion > LastDbUpdateVersion)
                throw new UnsupportedDBVersionException(dbVersion);
        }

        public ICommand[] GetUpdates()
        {
            // The version check runs first, so a newer database fails before any command's
            // IsActual is evaluated.
            CheckDbVersion();

            // ToArray evaluates IsActual once per command. The Any check and the returned array
            // then work on the same snapshot.
            var updates = updatesBuilder.GetUpdates().Where(command => command.IsActual()).ToArray();
            // If none of the actual commands is an IUpdateCommand, nothing is returned. Other
            // commands are therefore never run on their own.
            if (!updates.Any(command => command is IUpdateCommand))
                return new ICommand[] {};

            return updates;
        }

        /// <summary>
        /// The builder derives this version from what was registered; CheckDbVersion compares the
        /// live database against it.
        /// </summary>
        public Version LastDbUpdateVersion => updatesBuilder.TargetVersion;

        #region Private

        /// <summary>
        /// The order of these three calls matters. The flag is set to true, then every versioned
        /// block is registered, and then the flag is set back to false.
        /// </summary>
        private void AddUpdates()
        {
            SetUpdatingFlag(sqlService, true);
            AddMsSqlUpdates();
            SetUpdatingFlag(sqlService, false);
        }

        /// <summary>
        /// The flag command is added through AddCommands rather than under a ForVersion block, so
        /// it is not tied to any version.
        /// </summary>
        private void SetUpdatingFlag(IDbService dbService, bool value)
        {
            updatesBuilder.AddCommands(new SetUpdateFlagCommand(dbService, value));
        }

        /// <summary>
        /// Each ForVersion block names a target version and the updates that reach it, in ascending
        /// version order. Within a block, updates are registered in the order written. A string is
        /// a script name, and an object is an update implemented in code. To add an update, append
        /// a new block below the last one with a higher version.
        /// </summary>
        private void AddMsSqlUpdates()
        {
            updatesBuilder.ForVersion(sqlService, new Version(2, 1, 0))
                          .AddUpdates("CreateFnsDocumentsFilenames.sql");

            // Blocks can mix coded updates and scripts. Here the coded
            // MoveMnsTransactionsToStatuses is registered before DropTransactions.sql.
            updatesBuilder.ForVersion(sqlService, new Version(2, 1, 0, 1))
                          .AddUpdates(new MoveMnsTransactionsToStatuses(sqlService))
                          .AddUpdates("DropTransactions.sql");

            updatesBuilder.ForVersion(sqlService, new Version(2, 1, 0, 2))
                          .AddUpdates("AddIsCriticalColumn.sql")
                          .AddUpdates(new AddIsCriticalColumnToBadDCsInfo(sqlService));

            updatesBuilder.ForVersion(sqlService, new Version(2, 1, 0, 3))
                          .AddUpdates("CreateBadTransactionParamsTable.sql")
                          .AddUpdates("AddExceptionTypeColumn.sql");

            // AddUpdates also accepts several script names in one call, equivalent in order to
            // chained calls.
            updatesBuilder.ForVersion(sqlService, new Version(2, 1, 0, 4))
                          .AddUpdates(
                              "HideNullsInSignaturesTypeNames.sql",
                              "ModifySignaturesTable.sql");

            updatesBuilder.ForVersion(sqlService, new Version(2, 1, 0, 5))
                          .AddUpdates("AccountServerNameReplaceBackslashToSlash.sql")
                          .AddUpdates("CreateDocumentIfnsCodeIndex.sql");

            updatesBuilder.ForVersion(sqlService, new Version(2, 3, 0))
                          .AddUpdates("RemoveAccountUnusedColumns.sql")
                          .AddUpdates("UpdateAccountServerNames.sql");

            // The same script name, UpdateAccountServerNames.sql, was already registered under
            // 2.3.0. Here it is registered again, after ClearAddressbook.
            updatesBuilder.ForVersion(sqlService, new Version(2, 4, 0))
                          .AddUpdates(new ClearAddressbook(sqlService))
                          .AddUpdates("UpdateAccountServerNames.sql");

            updatesBuilder.ForVersion(sqlService, new Version(2, 5, 0))
                          .AddUpdates("AddFssColumns.sql")
                          .AddUpdates("AddFssColumnsConstraints.sql");

            updatesBuilder.ForVersion(sqlService, new Version(2, 5, 0, 1))
                          .AddUpdates("AddDCCheckPaswordColumn.sql");

            updatesBuilder.ForVersion(sqlService, new Version(2, 7, 0))
                          .AddUpdates(new RenameFssCheckReportProtocolUpdate(sqlService));

            // Two-part versions compare below their three-part forms, because Version sets the
            // missing parts to -1. For example, new Version(3, 0) is less than new Version(3, 0,
            // 0). A block's position relative to others depends on that comparison.
            updatesBuilder.ForVersion(sqlService, new Version(3, 0))
                          .AddUpdates("AddColumns.sql")
                          .AddUpdates(new CopyOrganizationsAndProvidersIds(sqlService))
                          .AddUpdates(new InitHeadOrgId(sqlService))
                          .AddUpdates("DeleteAccountId.sql")
                          .AddUpdates("DropSubjectsConstraint.sql")
                          .AddUpdates("DropOrgsConstraint.sql")
                          .AddUpdates("DropProviderConstraint.sql")
                          .AddUpdates("RemoveOrgsAndProvidersFromSubjects.sql")
                          .AddUpdates("RenamePfrSubjectIdColumn.sql")
                          .AddUpdates("JobParams.sql")
                          .AddUpdates("UpdateFnsPackageMark.sql");

            updatesBuilder.ForVersion(sqlService, new Version(3, 2))
                          .AddUpdates("AccountAddStatPackageLastDateTime.sql")
                          .AddUpdates("AddStatRequisitesColumns.sql")
                          .AddUpdates("AddDocumentStatColumns.sql")
                          .AddUpdates("AddStatInspectionsTable.sql");

            updatesBuilder.ForVersion(sqlService, new Version(3, 3))
                          .AddUpdates("AddDocumentCheckProgramColumns.sql");

            updatesBuilder.ForVersion(sqlService, new Version(3, 4))
                          .AddUpdates("SetWarrantKnd.sql")
                          .AddUpdates("PfrBunchShortsName.sql")
                          .AddUpdates(new CloneFnsWarrantPrintAndExportSettings(sqlService));

            // A four-part version sorts after its shorter prefix. Version(3, 4, 0, 1) is greater
            // than Version(3, 4), because the build part 0 exceeds -1, so this block comes after
            // the 3.4 block.
            updatesBuilder.ForVersion(sqlService, new Version(3, 4, 0, 1))
                          .AddUpdates("FixWarrantFilename.sql");

            updatesBuilder.ForVersion(sqlService, new Version(3, 5))
                          .AddUpdates("PrintedFormOrders.sql");

            // This block has no scripts. It holds only an EmptyDbUpdate, given the previous
            // block's version, 3.5, and this block's version, 3.6.2.
            updatesBuilder.ForVersion(sqlService, new Version(3, 6, 2))
                          .AddUpdates(new EmptyDbUpdate(sqlService, new Version(3, 5), new Version(3, 6, 2)));

            updatesBuilder.ForVersion(sqlService, new Version(3, 7))
                          .AddUpdates("DocumentContents_Location_Compression.sql")
                          .AddUpdates("DocumentContentsFiles.sql");

            updatesBuilder.ForVersion(sqlService, new Version(3, 9))
                          .AddUpdates("DocumentContentFileIndexes.sql");

            updatesBuilder.ForVersion(sqlService, new Version(3, 9, 1))
                          .AddUpdates(new ConvertWarrantToRepresentationUpdate(sqlService))
                          .AddUpdates(new CloneIonWarrantPrintAndExportSettings(sqlService));

            updatesBuilder.ForVersion(sqlService, new Version(3, 9, 3))
                          .AddUpdates(new RemoveClassificationResourcesUpdate(sqlService));

            // Scripts and coded updates interleave here. WarrantsDBCache_AddOrganization.sql is
            // registered before AttachWarrantOrganizations, and the orphan-removal and column-drop
            // scripts come after it.
            updatesBuilder.ForVersion(sqlService, new Version(3, 11, 0))
                          .AddUpdates("WarrantsDBCache_AddOrganization.sql")
                          .AddUpdates(new AttachWarrantOrganizations(sqlService))
                          .AddUpdates("WarrantsDBCache_RemoveOrphanItems.sql")
                          .AddUpdates("WarrantsDBCache_DropAccountInnKpp.sql")
                          .AddUpdates(new SwapDeliveryAndDeliveryFailedFns534ReportDCStatuses(sqlService));

            updatesBuilder.ForVersion(sqlService, new Version(3, 11, 5))
                          .AddUpdates("FnsReportStatuses_Renumber.sql");

            // A four-part version between 3.11.5 and 3.12.0, holding a single script.
            updatesBuilder.ForVersion(sqlService, new Version(3, 11, 5, 1))
                          .AddUpdates("CreateAsyncTasksTable.sql");

            updatesBuilder.ForVersion(sqlService, new Version(3, 12, 0))
                          .AddUpdates(new SetReportFileNameUpdate(sqlService));

            updatesBuilder.ForVersion(sqlService, new Version(3, 17, 0))
                          .AddUpdates("AddDCMetainfosTableUpdate.sql");

            updatesBuilder.ForVersion(sqlService, new Version(3, 18, 0))
                          .AddUpdates("AlterTransactionNameColumnSize.sql");

            updatesBuilder.ForVersion(sqlService, new Version(3, 19, 0))
                          .AddUpdates("RemoveOldIonBadDCInfos.sql");

            updatesBuilder.ForVersion(sqlService, new Version(3, 20))
                          .AddUpdates("AddSignCertificateSNColumn.sql")
                          .AddUpdates("CreateUserPermissionsTable.sql");

            updatesBuilder.ForVersion(sqlService, new Version(3, 24, 0))
                          .AddUpdates("UpdateRequestPrintedFormJobDiscriminator.sql");

            updatesBuilder.ForVersion(sqlService, new Version(3, 33, 0))
                          .AddUpdates("AddFnsKndIndexForDocuments.sql");

            updatesBuilder.ForVersion(sqlService, new Version(4, 2, 0))
                          .AddUpdates("AddGfvColumn.sql");

            updatesBuilder.ForVersion(sqlService, new Version(4, 11, 0))
                          .AddUpdates("UpdateCheckReportJobDiscriminator.sql");

            updatesBuilder.ForVersion(sqlService, new Version(4, 13, 0))
                          .AddUpdates("AddPortalUserIdColumn.sql");

            updatesBuilder.ForVersion(sqlService, new Version(4, 14, 0))
                          .AddUpdates("UpdatePackageInfoTypeMark.sql");

            updatesBuilder.ForVersion(sqlService, new Version(4, 17, 0))
                          .AddUpdates("AddTaskLinkColumn.sql")
                          .AddUpdates("MakeExternalIdNullable.sql");

            updatesBuilder.ForVersion(sqlService, new Version(4, 18, 0))
                          .AddUpdates("MakeAccountsProviderIdNullable.sql")
                          .AddUpdates("ModifyProviderConstraintFromAccount.sql");

            updatesBuilder.ForVersion(sqlService, new Version(4, 24, 0))
                          .AddUpdates("DropPfrReportDcSubtypeColumn.sql")
                          .AddUpdates("UpdatePfrReportStatuses.sql");

            updatesBuilder.ForVersion(sqlService, new Version(4, 25, 0))
                          .AddUpdates("UpdatePrintStatuses.sql");

            updatesBuilder.ForVersion(sqlService, new Version(4, 28, 0))
                          .AddUpdates(new SerialNumberLengthIncreasingUpdate(sqlService))
                          .AddUpdates(new FnsKndIndexRecoveryUpdate(sqlService));

            updatesBuilder.ForVersion(sqlService, new Version(4, 37, 0))
                          .AddUpdates("UpdateCheckReport2NdflJob.sql");
            
            // A block can hold just one coded update, passed as the only argument.
            updatesBuilder.ForVersion(sqlService, new Version(5, 2, 0))
                          .AddUpdates(
                              new SearchedColumnsIndexesAdditionUpdate(sqlService)
                          );

            updatesBuilder.ForVersion(sqlService, new Version(5, 8, 0))
                    .AddUpdates("AddDcIdColumnToReceivedPackages.sql");

            updatesBuilder.ForVersion(sqlService, new Version(5, 9, 0))
                    .AddUpdates("CreateTablesForBackgroundTasks.sql");
            updatesBuilder.ForVersion(sqlService, new Version(5, 9, 1))
                .AddUpdates("StatDCStatusUpdate.sql");

            updatesBuilder.ForVersion(sqlService, new Version(5, 10, 0))
                .AddUpdates("CreateTableForLandaNexWebEditorTasks.sql");

            updatesBuilder.ForVersion(sqlService, new Version(5, 12, 0))
                .AddUpdates("CreateDocumentToPrintTable.sql");
            
            updatesBuilder.ForVersion(sqlService, new Version(5, 17, 0))
                .AddUpdates("AddColumnToLandaNexWebEditorTasks.sql");

            // AddColumns.sql is the same script name registered under 3.0; it is registered again
            // here under 6.1.0.
            updatesBuilder.ForVersion(sqlService, new Version(6, 1, 0))
                .AddUpdates("AddColumns.sql")
                .AddUpdates(
                    new UpdateLastChangeDateTimeUTCColumnsForStatReportDC(sqlService)
                );
            // Array form of AddUpdates with one element, same effect as passing the single name.
            updatesBuilder.ForVersion(sqlService, new Version(6, 2, 0))
                .AddUpdates(new[] { "AddFssIdAndLatestFssPackageDateTimeColumns.sql" });

            updatesBuilder.ForVersion(sqlService, new Version(6, 4, 0))
                .AddUpdates(
                        new UpdateLastChangeDateTimeUTCColumnsForFnsIonDC(sqlService)
                );

            updatesBuilder.ForVersion(sqlService, new Version(6, 8, 0))
                .AddUpdates("DeleteOldCheckTasks.sql");

            updatesBuilder.ForVersion(sqlService, new Version(6, 13, 0))
                .AddUpdates(new PfrDCStatusesUpdate(sqlService));

            updatesBuilder.ForVersion(sqlService, new Version(6, 16, 0))
                .AddUpdates("ChangeMaxMetaLength.sql");

            updatesBuilder.ForVersion(sqlService, new Version(6, 17, 0))
                .AddUpdates(new[] { "AddLatestFns534SubmissionPackageDateTimeColumn.sql" });

            // Two chained single-element arrays register the two scripts in the written order.
            updatesBuilder.ForVersion(sqlService, new Version(6, 18, 0))
                .AddUpdates(new[] { "AddAccountGroupNameColumn.sql" })
                .AddUpdates(new[] { "ChangeMaxAccountTitleLength.sql" });

            // Five scripts are registered in sequence for 6.24.0. The 6.24.1 block below follows
            // with further scripts of the same Sfr naming.
            updatesBuilder.ForVersion(sqlService, new Version(6, 24, 0))
                .AddUpdates(new[] { "AddSfrDCsColumns.sql" })
                .AddUpdates(new[] { "AddSfrDocumentsColumns.sql" })
                .AddUpdates(new[] { "AddSfrAccountColumns.sql" })
                .AddUpdates(new[] { "AddSfrOrganizationColumns.sql" })
                .AddUpdates(new[] { "AddSfrInspectionsTable.sql" });

            updatesBuilder.ForVersion(sqlService, new Version(6, 24, 1))
                .AddUpdates(new[] { "AddSfrSectionsTables.sql" })
                .AddUpdates(new[] { "RemoveDCsSfrRegNumberColumn.sql" })
                .AddUpdates(new[] { "RenameDocumentsSfrReportType.sql" })
                .AddUpdates(new[] { "UpdateDCsSfrStatuses.sql" });

            // Patch-level versions 6.25.1 and 6.25.2 each carry a single script, with no 6.25.0
            // block registered.
            updatesBuilder.ForVersion(sqlService, new Version(6, 25, 1))
               .AddUpdates(new[] { "UpdateSfrSubsectionsTable.sql" });

            updatesBuilder.ForVersion(sqlService, new Version(6, 25, 2))
            .AddUpdates(new[] { "AddIndexes.sql" });

            updatesBuilder.ForVersion(sqlService, new Version(6, 28, 0))
               .AddUpdates(new[] { "AddSfrData.sql" });


            updatesBuilder.ForVersion(sqlService, new Version(6, 29, 0))
               .AddUpdates(new[] { "AddSfrAttachmentType.sql" });

            updatesBuilder.ForVersion(sqlService, new Version(7, 2, 0))
               .AddUpdates(new[] { "AddPfrHasDecryptedContentSentColumn.sql" });

            updatesBuilder.ForVersion(sqlService, new Version(7, 2, 1))
               .AddUpdates(new[] { "AddHasDecryptedContentSentIndex.sql" });

            // This is currently the highest version registered. A database reporting a later
            // version fails CheckDbVersion.
            updatesBuilder.ForVersion(sqlService, new Version(7, 12, 2))
               .AddUpdates(new[] { "DeleteNotFinishedJobs.sql" });
        }
        #endregion

        #region Members

        /// <summary>
        /// The same service instance is passed to every flag command and every coded update, and
        /// supplies MinimalVersion and the live database version.
        /// </summary>
        private readonly IDbService sqlService;
        /// <summary>
        /// Filled once in the constructor; GetUpdates and LastDbUpdateVersion read from it
        /// afterwards.
        /// </summary>
        private readonly IUpdateCollectionBuilder updatesBuilder;

#pragma warning restore 612
        #endregion
    }
}
