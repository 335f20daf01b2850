/*
 * Carries what polling one task needs: the account used for editor and drive calls, the DC to
 * update and the editor document id. Account and DC are set once and are never null; the id stays
 * settable.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks
{
    using System;

    using JetBrains.Annotations;

    using TelnoVik.GARLENOR.LandaNex.Core.Data;

    public class LandaNexWebEditorTaskData
    {
        public LandaNexWebEditorTaskData(
            [NotNull] IAccount account,
            [NotNull] IDC dc,
            Guid documentIdInEditor)
        {
            Account = account ?? throw new ArgumentNullException(nameof(account));
            DC = dc ?? throw new ArgumentNullException(nameof(dc));
            DocumentIdInEditor = documentIdInEditor;
        }

        [NotNull]
        public IAccount Account { get; }
        [NotNull]
        public IDC DC { get; }
        public Guid DocumentIdInEditor { get; set; }
    }
}
