/*
 * Sets up a single-company application service: Initialize fills in the fixed company record,
 * creates one DBUtils-based connector, registers it as the cloud connector, and stores it in both
 * connector fields. Companies wraps that one record in a list.
 */
using CMN;
using DBMapper.Service;
using HDMA;
using HDMC;
using TELBELIA;
using TELBELIA.Common;
using TELBELIA.Persistence.Facade.Common;
using System.Collections.Generic;

namespace VALVIVO
{
	public class HDMApplicationService : ApplicationService
	{
		#region Company

		public override ServiceCompany Company { get; set; }

		public override List<ServiceCompany> Companies() {
			// Before Initialize runs, Company is unset, so the list holds a single null entry.
			return new List<ServiceCompany>( ) { Company };
		}

		#endregion Company

		#region Service

		protected override LocalClientService CreateClientService() {
			return new HDMLocalClientService( );
		}

		public override void Initialize( ) {
			Company = new ServiceCompany( ) {
				City = "Springfield", State = "GA", Zip = "30000", TransportManager = "", TransportManagerPhone = "",
				Name = "Sample Community Center, INC.", 
				DepartmentName = "Sample Community Center, INC. / Home Delivery Meals", 
				Phone = "(555)555-0100", Fax = "(555)555-0101", Address = "100 Example Street Suite 900"
			};

			Adapt.Connector = Adapt.Connectors.DBUtilsConnector;
			Connector.Current = new DBUtilsConnector( );

			Environment.SetCloudConnector( Connector.Current );
			
			// Both fields get the one connector created above, so local and cloud calls share it.
			localConnector_ = Connector.Current;
			cloudConnector_ = Connector.Current;
		}

		#endregion Service

		/// <summary>
		/// Read from User.Current on each access, so it follows whichever user is current at call
		/// time.
		/// </summary>
		public override string CurrentUserName => User.Current.Name;
	}
}
