/*
 * Declares the database mappings for settings, milk delivery plans and milk corrections, plus
 * facades to read them. SettingsFacade keeps every settings row in a static list that it loads on
 * first use. It exposes the default milk portion, stored as an integer under the code
 * "DefaultMilkPortion". The setter saves the row and then clears the list, so the next read loads
 * it again.
 */
using CMN;
using DBMapper;
using TELBELIA.DomainModel.HDM.Entity;
using TELBELIA.DomainModel.HDM.Enum;
using TELBELIA.Persistence.Service;
using TELBELIA.Services.SpellCheck;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;



namespace MOW
{
    public class Settings
    {
        public class SettingsMap : DBMapper.BaseMap<Settings>
        {
            public SettingsMap()
            {
                Table("settings");
                MapIdentity(x => x.SettingsId);
                Map(x => x.Code);
                Map(x => x.Value);
            }
        }
        public int SettingsId { get; set; }

        public string Code { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// The stored setting value is the enum's integer, 4 or 8.
    /// </summary>
    public enum MilkPortion { QuarterGallon = 4, HalfGallon = 8 };
    public class SettingsFacade : BaseFacadeWC<Settings>
    {
        /// <summary>
        /// Shared by every caller of SettingsFacade; null means the list is not loaded yet.
        /// </summary>
        protected static List<Settings> all_ = null;

        public static List<KeyItem> MilkPortions = new List<KeyItem>() {
            new KeyItem((int)MilkPortion.HalfGallon,"Half gallon"),
            new KeyItem((int)MilkPortion.QuarterGallon,"Quarter gallon"),
        };

        public static void Reset()
        {
            all_ = null;
        }
        static List<Settings> All
        {
            get
            {
                // The list is loaded on the first read after startup or after Reset, using a newly
                // opened connection.
                if (all_ == null)
                    all_ = Instance.List(DBUtils.OpenConnection, null);
                return all_;
            }
        }

        /// <summary>
        /// Returns null when the current portion has no matching entry in MilkPortions.
        /// </summary>
        public static string MilkPortionName => MilkPortions.FirstOrDefault(f => f.Id == (int)MilkPortion)?.Name;

		public static MilkPortion MilkPortion {
			get
			{
				var value = SettingsFacade.All.FirstOrDefault(f => f.Code == "DefaultMilkPortion")?.Value;
				// With no row the default is HalfGallon; a stored value of "4" gives
				// QuarterGallon.
				return value == null ? MilkPortion.HalfGallon : (MilkPortion)Convert.ToInt32(value);
            }
			set
			{
				// Reuses the cached row when one exists; otherwise it builds a new one with the
				// code set.
				var item = SettingsFacade.All.FirstOrDefault(f => f.Code == "DefaultMilkPortion") ?? new Settings() { Code = "DefaultMilkPortion" };
				item.Value = ((int)value).ToString();
				Service.TransactorWC.Run(DBUtils.OpenConnection, (c, t) => { Instance.Save(c, t, item); });
				// Clearing the cache makes the next read load the saved value from the database.
				SettingsFacade.Reset();
			}
		}
	}

	public class MilkDeliveryPlan 
    {
        public class MilkDeliveryPlanMap : BaseMap<MilkDeliveryPlan>
        {
            public MilkDeliveryPlanMap()
            {
                Table("milk_delivery_plan");
                MapIdentity(x => x.MilkDeliveryPlanId);
                Map(x => x.ClientId);
                Map(x => x.Date);
                Map(x => x.InsteadOf);
                Map(x => x.Milk);
            }
        }
        public int MilkDeliveryPlanId { get; set; }

        public int ClientId { get; set; }
        public DateTime Date { get; set; }
        public DateTime InsteadOf { get; set; }
        public int Milk { get; set; }
    }

    public class MilkCorrection
    {
        public class MilkCorrectionMap : BaseMap<MilkCorrection>
        {
            public MilkCorrectionMap()
            {
                Table("milk_correction");
                MapIdentity(x => x.Id);
                // ClientId is stored in the "client" column; the other properties keep their
                // default column mapping.
                Map(x => x.ClientId).Column("client");
                Map(x => x.Date);
                Map(x => x.Date2);
                Map(x => x.Milk);
            }
        }
        public int Id { get; set; }

        public uint ClientId { get; set; }
        public DateTime Date { get; set; }
        public DateTime? Date2 { get; set; }
        public int Milk { get; set; }

    }

    public class MilkDeliveryPlanFacade : BaseFacadeWC<MilkDeliveryPlan>
    {
        public static List<MilkDeliveryPlan> GetOnInsteadDates(IDbConnection conn,DateTime from, DateTime to,int clientId)
        {
            // Selects one client's plans whose InsteadOf date lies between from and to, both ends
            // included.
            var query = Instance.Query.Where(x => x.ClientId == clientId && x.InsteadOf >= from && x.InsteadOf <= to);
            return Instance.List(conn, query).ToList();

        }
    }

    public class MilkCorrectionFacade : BaseFacadeWC<MilkCorrection>
    {
    }

}
