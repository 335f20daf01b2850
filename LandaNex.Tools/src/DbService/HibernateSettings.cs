namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService
{
    /// <summary>
    /// NHibernate's dialect and driver class names for the database server a service talks to.
    /// </summary>
    public class HibernateSettings
    {
        public HibernateSettings(string dialect, string driver)
        {
            Dialect = dialect;
            Driver = driver;
        }

        public string Dialect { get; private set; }

        public string Driver { get; private set; }
    }
}
