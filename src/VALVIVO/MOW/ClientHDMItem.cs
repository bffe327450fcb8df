/*
 * Pairs a client form with its enrolment date, optional discharge date and planned date.
 */
using System;
using TELBELIA.DomainModel.HDM;
using TELBELIA.DomainModel.HDM.Enum;

namespace VALVIVO.MOW
{
    public class ClientHDMItem
    {
        public global::MOW.ClientHDM Form { get; set; }
        public DateTime EnrollDate { get; set; }
        public DateTime? DischargeDate { get; set; }
        public DateTime PlannedDate { get; set; }
    }
}
