/*
 * Loads every row of the billing__refferals table (the default when DBTable is empty) into a
 * static dictionary that Refs fills on first access; calling Load again replaces it.
 */
using CMN;

namespace Ref
{
	public class Refferal:DBItem<Refferal>
	{
		static Dict_t refs_ = null;
		public string Name
		{
			get
			{
				return getString("name");
			}
		}
		public static bool Load()
		{
			init();
			refs_ = new Dict_t();
			string query = " select * from " + DBTable;
			return LoadDict(SqlMacros.QueryCommand(query, DBUtils.OpenConnection, null), refs_);
		}
		public static Dict_t Refs
		{
			get
			{
				if (refs_ == null)
				{
					Refferal.Load();
				}
				return refs_;
			}
		}
		static void init()
		{
			if (DBTable == null || DBTable.Length == 0)
			{
				DBTable = "billing__refferals";
			}
		}
	}
}
