/*
 * Swaps status values 5 and 6 on every DCs row of type Fns534ReportDC or MNSReportDC with a single
 * UPDATE inside one transaction, then logs how many rows changed. GetParameterNameValuePairs gives
 * each DC type its own parameter name. CreateCommand places those names in the IN list, and
 * GetUpdateCommand attaches the type values and the two status values as parameters before
 * preparing the command.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Updates.update_3_11_0
{
    public class SwapDeliveryAndDeliveryFailedFns534ReportDCStatuses : DbUpdate
    {
        /// <summary>
        /// The log message names these two values Delivered and DeliveryFailed.
        /// </summary>
        const int deliveredStatus = 5;
        const int deliveryFailedStatus = 6;
        const string fns534ReportDcType = "Fns534ReportDC";
        const string mnsReportDcType = "MNSReportDC";
        const string fstStatusParam = "fstStatusParam";
        const string sndStatusParam = "sndStatusParam";

        public SwapDeliveryAndDeliveryFailedFns534ReportDCStatuses(IDbService dbService)
            : base(dbService, new Version(3, 9, 3), new Version(3, 11, 0))
        {
        }

        protected override void DoDbExecute(IDbConnection dbConnection)
        {
            dbConnection.Open();
            try
            {
                using(var transaction = dbConnection.BeginTransaction())
                {
                    int total;
                    using(var updateCommand = GetUpdateCommand(transaction, deliveredStatus, deliveryFailedStatus, fns534ReportDcType, mnsReportDcType))
                    {
                        // ExecuteNonQuery returns the number of affected rows, which is used only
                        // in the log.
                        total = updateCommand.ExecuteNonQuery();
                    }
                    transaction.Commit();

                    logger.Info(string.Format("\nПоменяли местами статусы Delivered и DeliveryFailed у {0} документооборотов", total));
                }
            }

            finally
            {
                dbConnection.Close();
            }
        }

        /// <summary>
        /// Because dcTypes is a params array, any number of types can be passed, and each one is
        /// bound as its own NVarChar parameter.
        /// </summary>
        IDbCommand GetUpdateCommand(IDbTransaction transaction, int firstStatus, int secondStatus, params string[] dcTypes)
        {
            var parameterNameValuePairs = GetParameterNameValuePairs(dcTypes);
            var command = CreateCommand(transaction, parameterNameValuePairs);

            foreach (var parameterNameValuePair in parameterNameValuePairs)
                command.Parameters.Add(DbCommandHelper.CreateParameterWithValue(parameterNameValuePair.Key, SqlDbType.NVarChar, parameterNameValuePair.Value, DbService));

            command.Parameters.Add(DbCommandHelper.CreateParameterWithValue(fstStatusParam, SqlDbType.Int, firstStatus, DbService));
            command.Parameters.Add(DbCommandHelper.CreateParameterWithValue(sndStatusParam, SqlDbType.Int, secondStatus, DbService));
            command.Prepare();
            return command;
        }

        IDbCommand CreateCommand(IDbTransaction transaction, Dictionary<string, string> parameterNameValuePairs)
        {
            // Setting Status to a+b-Status swaps the pair in one statement. With 5 and 6, a row at
            // 5 becomes 11-5=6 and a row at 6 becomes 11-6=5. The WHERE clause keeps every other
            // status unchanged.
            return DbCommandHelper.CreateCommand(string.Format(@"update DCs
set Status = @{1}+@{2} - Status
where DCType in ({0}) and (Status = @{1} or Status = @{2})", 
                string.Join(", ", parameterNameValuePairs.Keys.Select(paramName => "@" + paramName).ToArray()),
                fstStatusParam, sndStatusParam), transaction, DbService);
        }

        static Dictionary<string, string> GetParameterNameValuePairs(IEnumerable<string> dcTypes)
        {
            int index = 0;
            var result = new Dictionary<string, string>();
            foreach (var dcType in dcTypes)
            {
                result.Add("dcType" + index, dcType);
                index++;
            }
            return result;
        }
    }
}
