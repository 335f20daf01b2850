/*
 * Takes contacts out of the letter address book, apart from those whose contactId has one of two
 * fixed formats. The flagged rows are read into a list first, inside their own transaction, which
 * is committed before any write starts. Each remaining id is then updated to inAddressbook '0'
 * within a single transaction on the same connection and committed at the end, so either all moves
 * persist or none do.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;

using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Updates.update_2_4_0
{
    public class ClearAddressbook : DbUpdate
    {
        public ClearAddressbook(IDbService dbService)
            : base(dbService, new Version(2, 3, 0), new Version(2, 4, 0))
        {
        }

        protected override void DoDbExecute(IDbConnection dbConnection)
        {
            dbConnection.Open();
            try
            {
                // The ids are fully loaded and the reader closed before the write transaction
                // begins, so reads and writes on the one connection do not overlap.
                var contactsToMove = LoadContactsToMove(dbConnection);

                // With an empty list, the transaction is still opened and committed without
                // changes.
                using(var writeTransaction = dbConnection.BeginTransaction())
                {
                    foreach(var id in contactsToMove)
                        MoveContactFromAddrBook(writeTransaction, id);

                    writeTransaction.Commit();
                }
            }
            finally
            {
                dbConnection.Close();
            }
        }

        /// <summary>
        /// A new command is created, run and disposed for each contact rather than prepared once.
        /// </summary>
        private void MoveContactFromAddrBook(IDbTransaction dbTransaction, string id)
        {
            using(var moveFromAddressbookCommand = CreateMoveFromAddressbookCommand(dbTransaction))
            {
                moveFromAddressbookCommand.SetParamValue("id", id, SqlDbType.UniqueIdentifier);
                moveFromAddressbookCommand.ExecuteNonQuery();
            }
        }

        private IDbCommand CreateMoveFromAddressbookCommand(IDbTransaction dbTransaction)
        {
            var dbCommand = DbCommandHelper.CreateCommand(moveFromAddressbook, dbTransaction, DbService);
            dbCommand.Parameters.Add(DbCommandHelper.CreateDataParameter("id", SqlDbType.UniqueIdentifier, DbService));

            return dbCommand;
        }

        /// <summary>
        /// Contacts kept in the book are those matching either pattern. For example, "12-CZ-3456"
        /// matches the first and "123-456" the second, while "1234-567" matches neither and is
        /// moved out.
        /// </summary>
        private bool IsPfrOrCzn(string contactId)
        {
            return patternCzn.IsMatch(contactId) ||
                   patternPfr.IsMatch(contactId);
        }

        private IList<string> LoadContactsToMove(IDbConnection dbConnection)
        {
            IList<string> result = new List<string>();
            using(var transaction = dbConnection.BeginTransaction())
            {
                using(var command = DbCommandHelper.CreateCommand(selectContastsFromAddressbok, transaction, DbService))
                using(var reader = command.ExecuteReader())
                {
                    // Rows whose contactId matches a pattern are skipped; every other row id is
                    // collected.
                    while(reader.Read())
                    {
                        var id = reader.GetValue(0).ToString();
                        var contactId = reader.GetValue(1).ToString();
                        if(IsPfrOrCzn(contactId))
                            continue;
                        result.Add(id);
                    }
                }
                transaction.Commit();
            }
            return result;
        }

        /// <summary>
        /// Both patterns are anchored at start and end, so the whole contactId must fit; a longer
        /// string with a matching middle part does not match.
        /// </summary>
        private readonly Regex patternCzn = new Regex("^\\d{2}-CZ-\\d{4}$", RegexOptions.Compiled);
        private readonly Regex patternPfr = new Regex("^\\d{3}-\\d{3}$", RegexOptions.Compiled);

        private const string moveFromAddressbook =
        @"update LetterContacts set inAddressbook = '0' where id=@id";

        private const string selectContastsFromAddressbok =
        @"select id, contactId from letterContacts where inAddressbook='1'";
    }
}
