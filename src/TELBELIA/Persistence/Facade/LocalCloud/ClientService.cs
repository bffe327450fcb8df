using TELBELIA.DomainModel;

namespace TELBELIA.Persistence.Facade.LocalCloud {
	/// <summary>
	/// ClientService
	/// </summary>
	public class ClientService : BaseClientService {
		#region Methods

		#region ResetCache
		/// <summary>
		/// ResetCache
		/// </summary>
		public override void ResetCache() {
			// global:: binds these to top-level types, not same-named types in imported or
			// enclosing namespaces.
			global::Doctor.Reset();
			global::Marital.Reset();
			global::Race.Reset();
			global::County.Reset();
		} //End Sub ResetCache

		#endregion

		#endregion
	}
} //End TELBELIA.Persistence.Facade.LocalCloud
