/*
 * Builds a COM-visible, read-only view of an integration account. The private constructor copies
 * each scalar field from the source at construction time, so later changes in the source are not
 * seen. It converts the certificate through CertificateDescriptor.Create and each organization
 * through OrganizationDescriptor.Create. The static Create is the only way in and hands the
 * constructor to COMDescriptorsFactory.CreateSafely.
 */
using System.Collections;
using System.Linq;
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl
{
[ComVisible(true), ClassInterface(ClassInterfaceType.None), Guid("7105A1D0-073A-41d9-9984-DEFE050C8813")]
public class AccountDescriptor : IAccountDescriptor
{
    private readonly ICollection organizations;

    private AccountDescriptor([NotNull] Integration.Descriptors.IAccountDescriptor source)
    {
        AccountId = source.AccountId;
        Enabled = source.Enabled;
        ServerName = source.ServerName;
        Login = source.Login;
        Password = source.Password;
        Title = source.Title;
        MriCode = source.MriCode;
        Certificate = CertificateDescriptor.Create(source.Certificate);
        Id = source.Id;
        // ToList materializes the converted organizations once, so repeated GetOrganizations calls
        // see the same list rather than re-enumerating the source.
        organizations = source.GetOrganizations().Select(OrganizationDescriptor.Create).ToList();
    }

    [NotNull]
    public ICollectionWrapper GetOrganizations()
    {
        // A new wrapper is made on every call, each over the same stored list.
        return new CollectionWrapper(organizations);
    }

    [NotNull]
    public string AccountId { get; private set; }

    public bool Enabled { get; private set; }

    [NotNull]
    public string ServerName { get; private set; }

    [NotNull]
    public string Login { get; private set; }

    [NotNull]
    public string Title { get; private set; }

    [CanBeNull]
    public string MriCode { get; private set; }

    [NotNull]
    public ICertificateDescriptor Certificate { get; private set; }

    [NotNull]
    public string Id { get; private set; }

    public string Password { get; private set; }

    internal static IAccountDescriptor Create([CanBeNull] Integration.Descriptors.IAccountDescriptor source)
    {
        return COMDescriptorsFactory.CreateSafely(source, (sourceCur) => new AccountDescriptor(sourceCur));
    }
}
}
