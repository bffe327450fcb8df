namespace TELBELIA.Persistence.Facade.Common
{
    /// <summary>
    /// The running program's services: the company it works for.
    /// </summary>
    public class ApplicationService
    {
        public static ApplicationService Current = new ApplicationService();

        private ServiceCompany company_ = null;

        /// <summary>The center: the row of `company`.</summary>
        public virtual ServiceCompany Company
        {
            get
            {
                if (company_ == null)
                {
                    var list = new ServiceCompany.List_t();
                    ServiceCompany.LoadList(SqlMacros.QueryCommand("select * from company limit 1", DBUtils.OpenConnection, null), list);
                    company_ = list.Count > 0 ? list[0] : new ServiceCompany();
                }
                return company_;
            }
        }
    }

    /// <summary>
    /// The company the program works for, with its facility in the cloud.
    /// </summary>
    public class ServiceCompany : Sql.IdObject<ServiceCompany>
    {
        public int Facility { get { return getInt("facility"); } }
    }
}
