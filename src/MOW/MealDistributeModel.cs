/*
 * Plain data record pairing a date and a meal type with a meal count.
 */
using TELBELIA.DomainModel.HDM.Enum;
using System;

namespace MOW
{
    public class MealDistributeModel
    {
        public MealDistributeModel()
        {
        }

        public DateTime Date { get; set; }
        public MOWMealType Type { get; set; }
        public int Meals { get; set; }

    }
}
