/*
 * Declares a factory that builds a transaction manager over one NHibernate service. The manager
 * has begin and finish calls that take optional key prefix arrays.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NH.Transactions
{
    public interface IDBTransactionManagerFactory
    {
        IDBTransactionManager Create(INHibernateService hibernateService, bool concurrentTransaction);
    }

    public interface IDBTransactionManager
    {
        void BeginTransaction(string[] keyPrefix = null);
        void FinishTransaction(string[] prefix = null);
    }
}
