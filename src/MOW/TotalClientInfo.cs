/*
 * Sums a client's per-day plans and deliveries into one planned total and one delivered total, and
 * checks whether the two match. Days are stored by date with Set, and Reset rebuilds both totals
 * from every stored day. Invalid and the text properties read those totals, so they reflect the
 * day entries only after Reset has run.
 */
using System;
using System.Collections.Generic;
using TELBELIA.DomainModel.HDM;
using TELBELIA.DomainModel.HDM.Enum;

namespace MOW
{
    public class TotalClientInfo
    {
        /// <summary>
        /// True when a plan exists with no delivery, or when DailyDeliveryPlan.Equal finds that the
        /// delivered totals differ from the planned ones.
        /// </summary>
        public bool Invalid
        {
            get
            {
                if (delivery_ == null && menu_ != null)
                    return true;
                if (!DailyDeliveryPlan.Equal(menu_, delivery_.GetMenu))
                    return true;
                
                return false;
            }
        }

        private Client client_ = null;
        private DailyDeliveryPlan menu_ = null;
        private Delivery delivery_ = null;

        /// <summary>
        /// One entry per date; calling Set again for the same date replaces the earlier entry.
        /// </summary>
        private Dictionary<DateTime, DayClientInfo> days_ = new Dictionary<DateTime, DayClientInfo>();

        public TotalClientInfo(Client cl)
        {
            client_ = cl;
            menu_ = new DailyDeliveryPlan();
            delivery_ = new Delivery();
        }

        public Delivery Delivery { get { return delivery_; } }

        public void Set(DateTime date, DayClientInfo info) { days_[date] = info; }
        
        public string PlanText { get { return menu_ == null ? "" : menu_.AsText(); } }
        public string DoneText { get { return delivery_ == null ? "" : delivery_.GetMenu.AsText(); } }
        
        public void Reset()
        {
            menu_ = new DailyDeliveryPlan();
            delivery_ = new Delivery();
            
            // Delivered counts are summed here first and then handed to the new delivery through
            // SetMenu.
            DailyDeliveryPlan deliv = new DailyDeliveryPlan();
            foreach (DayClientInfo info in days_.Values)
            {
                if (info.Menu != null)
                {
                    foreach (MOWMealType type in info.Menu.Keys)
                    {
                        // A meal type seen for the first time starts at zero so that += can add to
                        // it; for example, days with 1 and 2 of the same type give 3.
                        if (!menu_.ContainsKey(type))
                            menu_[type] = 0;
                        menu_[type] += info.Menu[type];
                    }
                }

                // Days with no delivery, or a delivery without a menu, add nothing to the
                // delivered total.
                DailyDeliveryPlan d = info.Delivery == null ? null : info.Delivery.GetMenu;
                
                if (d != null)
                {
                    foreach (MOWMealType type in d.Keys)
                    {
                        if (!deliv.ContainsKey(type))
                            deliv[type] = 0;
                        deliv[type] += d[type];
                    }
                }
            }
            delivery_.SetMenu(deliv);
        }
    }
};
