/*
 * Holds one client's data for a single date and checks it for consistency. It compares the
 * scheduled, planned and delivered meals against the billing record and the recorded delivery, and
 * turns plans into text or per-type counts. It also works out the milk balance for the day.
 * Callers fill the properties first; every method and computed property only reads them.
 */
using System;
using TELBELIA.DomainModel.HDM.Enum;

namespace MOW
{
    public class DailyInfoModel
    {
        public EVNENIAInfo TelehealthClientInfo { get; set; }
        public int TelehealthVisits { get; set; }

        public bool InvalidBilling()
        {
            // The conditional covers the whole chain of checks: the expected count is
            // ScheduledPlan.MealsCount(false) only on an active day that is not held or canceled
            // and has a plan, and 0 otherwise. For example, a held day billed with FinalUnits 2
            // gives 0 != 2, so the result is true.
            return (!IsHold && !IsCanceled && IsActive && ScheduledPlan != null ? ScheduledPlan.MealsCount(false) : 0) != (MOWUnit?.FinalUnits ?? 0);
        }

        public bool InvalidDelivery()
        {
            // A day with neither a delivery nor a plan counts as consistent; having only one of
            // the two counts as a mismatch.
            if (Delivery == null && DeliveryPlan == null)
                return false;
            if (Delivery == null || DeliveryPlan == null)
                return true;
            if (!DailyDeliveryPlan.Equal(DeliveryPlan, Delivery.GetMenu))
                return true;
            // The delivery type is compared only when EVNENIA data is present, and the menu type
            // only when a schedule is present.
            if (Delivery != null && EVNENIA != null && Delivery.DeliveryType != (uint)EVNENIA.DeliveryType )
                return true;
            if (Delivery != null && Schedule != null && Delivery.MenuType != Schedule.MenuId)
                return true;

            return false;
        }

        public MOWRecord MOWUnit { get; set; }

        public EVNENIAInfo EVNENIA { get; set; }

        public Delivery Delivery { get; set; }

        public Client.Schedule Schedule { get; set; }

        public DailyDeliveryPlan ScheduledPlan { get; set; }

        public DailyDeliveryPlan BillablePlan { get; set; }

        public DailyDeliveryPlan DeliveryPlan { get; set; }

        public DailyDeliveryPlan DailyDelivered { get; set; }

        public MilkCorrection MilkCorrection { get; set; }

        public string DeliveryText(bool full = false)
        {
            return Delivery == null ? "" : Delivery.GetMenu.AsText(full);
        }
        public string DeliveryPlanText(bool full = false)
        {
            return DeliveryPlan == null ? "" : DeliveryPlan.AsText(full);
        }
        public int DeliveryPlanCount(MOWMealType type)
        {
            return DeliveryPlan?.AsCount(type) ?? 0;
        }
        public string TelehealthDeliveryText(bool full = false)
        {
            if (TelehealthVisits <= 0)
                return string.Empty;
            var result = new DailyDeliveryPlan();
            // When DoubleBreakfast is set, 3 visits give 6 breakfasts and 0 dinners; otherwise
            // they give 3 breakfasts and 3 dinners.
            result[MOWMealType.mealBreakfast] = TelehealthClientInfo.DoubleBreakfast ? 2 * TelehealthVisits : TelehealthVisits;
            result[MOWMealType.mealDinner] = TelehealthClientInfo.DoubleBreakfast ? 0 : TelehealthVisits;
            return "\nEVNENIA:" + result.AsText(full);
        }
        public int TelehealthDeliveryCount(MOWMealType type)
        {
            if (TelehealthVisits <= 0)
                return 0;
            var result = new DailyDeliveryPlan();
            // This repeats the plan built in TelehealthDeliveryText, so the counts match the text
            // shown for the same visits.
            result[MOWMealType.mealBreakfast] = TelehealthClientInfo.DoubleBreakfast ? 2 * TelehealthVisits : TelehealthVisits;
            result[MOWMealType.mealDinner] = TelehealthClientInfo.DoubleBreakfast ? 0 : TelehealthVisits;
            return result.AsCount(type);
        }

        public Client Client { get; set; }

        public DateTime Date { get; set; }

        public bool IsHold { get; set; }

        public bool IsActive { get; set; }

        /// <summary>
        /// A delivery counts as canceled whenever it carries a non-empty reason.
        /// </summary>
        public bool IsCanceled => !string.IsNullOrEmpty(Delivery?.Reason);

        public int DeliveredMilk => (Delivery?.Milk ?? 0);
        public int MilkBalance
        {
            get
            {
                // A held or canceled day has a balance of 0, and an inactive day has the negated
                // correction amount. Otherwise the result is the delivered milk minus the milk
                // count of DailyDelivered, or of DeliveryPlan when that count is null or not
                // positive. For example, 2 delivered with DeliveryPlan counting 3 gives -1.
                if(IsHold || IsCanceled)
                    return 0;
                if (!IsActive)
                    return -MilkCorrection.Milk;

                var result = DeliveredMilk;
                if (DailyDelivered?.MealsCount(true) > 0)
                    result -= DailyDelivered?.MealsCount(true) ?? 0;
                else
                    result -= DeliveryPlan?.MealsCount(true) ?? 0;
                return result;
            }
        }
        public bool NeedMilk { get; set; }
        public int NeedMilkAmount { get; set; }

    }

}
