/*
 * Exchanges a transaction with the server. A transaction info object is turned into a request
 * package by a builder, the package goes through the package transport, and the reply package is
 * turned back into a transaction info by a stripper. Builders are looked up by the exact CLR type
 * of the transaction info, strippers by the reply's transaction type name, and both tables are
 * filled once in the constructor. A reply that cannot be stripped is wrapped in
 * TransactionTransportException, and an error transaction reply is raised as
 * TransactionErrorException. In both cases the server name is attached.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.Channel;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PackageBuilders;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PackageStrippers;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport
{
    public class TransactionTransport : ITransactionTransport
    {
        /// <summary>
        /// Registration uses Dictionary.Add, so two builders for one type or two strippers for one
        /// transaction name make the constructor throw ArgumentException.
        /// </summary>
        public TransactionTransport(IPackageTransport packageTransport)
        {
            this.packageTransport = packageTransport;
            RegisterBuilders();
            RegisterStrippers();
        }

        public TransactionInfo Exchange(IServerAccount account, Subject self, TransactionInfo transactionInfo, TransportInfo transportInfo)
        {
            // Building happens outside the try block, so a transaction info type with no builder
            // raises KeyNotFoundException unwrapped.
            Package requestPackage = BuildPackage(transactionInfo, transportInfo);
            Package responsePackage = packageTransport.Exchange(account, self, requestPackage);
            TransactionInfo resultInfo;
            try
            {
                // An unknown reply transaction type throws KeyNotFoundException inside this try.
                // It therefore reaches the caller as TransactionTransportException.
                resultInfo = StripPackage(responsePackage);
            }
            catch(Exception e)
            {
                var transactionTransportException = new TransactionTransportException("Не удалось обработать полученный пакет.", e);
                transactionTransportException.AddParam(AdditionExceptionParams.ServerName, account.ServerName);
                throw transactionTransportException;
            }
            // A null result, from an empty server reply, is not an error transaction and is
            // returned as null.
            if(resultInfo is ErrorTransactionInfo)
            {
                var transactionErrorException = new TransactionErrorException((ErrorTransactionInfo)resultInfo);
                transactionErrorException.AddParam(AdditionExceptionParams.ServerName, account.ServerName);
                throw transactionErrorException;
            }
            return resultInfo;
        }

        private Package BuildPackage(TransactionInfo transactionInfo, TransportInfo transportInfo)
        {
            // The lookup uses the exact runtime type, so a subclass of a registered transaction
            // info type finds no builder.
            return builders[transactionInfo.GetType()].Build(transactionInfo, transportInfo);
        }

        [CanBeNull]
        private TransactionInfo StripPackage([CanBeNull] Package package)
        {
            if(package == null)
                return null;
            // The key is the package's transaction type name, matching the name used in
            // RegisterStripper.
            PackageStripper stripper = strippers[package.TransactionType];
            return stripper.Strip(package);
        }

        private void RegisterBuilders()
        {
            RegisterBuilder(new PackageTransferPackageRequestPackageBuilder());
        }

        private void RegisterStrippers()
        {
            RegisterStripper(new ErrorPackageStripper());
            RegisterStripper(new OrganizationListPackageStripper());
            RegisterStripper(new PackageTransferLogPackageStripper());
            RegisterStripper(new MNSReportReportPackageStripper());
            RegisterStripper(new MNSReportConfirmationPackageStripper());
            // One stripper class serves several transaction types, each paired with its document
            // type. Protocol and ProtocolSignature both map to the Protocol document type.
            RegisterStripper(new MNSReportPackageStripper(MNSReportDC.TransactionTypes.ProviderProtocol, MNSReportDC.DocumentTypes.ProviderProtocol));
            RegisterStripper(new MNSReportPackageStripper(MNSReportDC.TransactionTypes.ConfirmationOrganizationSignature, MNSReportDC.DocumentTypes.Confirmation));
            RegisterStripper(new MNSReportPackageStripper(MNSReportDC.TransactionTypes.ReportSignature, MNSReportDC.DocumentTypes.Report));
            RegisterStripper(new MNSReportPackageStripper(MNSReportDC.TransactionTypes.Protocol, MNSReportDC.DocumentTypes.Protocol));
            RegisterStripper(new MNSReportPackageStripper(MNSReportDC.TransactionTypes.ProtocolSignature, MNSReportDC.DocumentTypes.Protocol));
        }

        private void RegisterBuilder(PackageBuilder packageBuilder)
        {
            builders.Add(packageBuilder.TransactionInfoType, packageBuilder);
        }

        private void RegisterStripper(PackageStripper packageStripper)
        {
            strippers.Add(packageStripper.TransactionType.Name, packageStripper);
        }

        private readonly IPackageTransport packageTransport;
        private readonly Dictionary<Type, PackageBuilder> builders = new Dictionary<Type, PackageBuilder>();
        private readonly Dictionary<string, PackageStripper> strippers = new Dictionary<string, PackageStripper>();
    }
}
