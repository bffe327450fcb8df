using System.Collections.Generic;
using TELBELIA.DomainModel.Common;

namespace TELBELIA.Persistence.Facade.Cloud.Common
{
    public static class ClientICDFacade
    {
        /// <summary>The ICD-10 codes of the client's diagnoses.</summary>
        public static List<ClientICD10> Codes10(ClientICD icd, bool current)
        {
            return icd.Codes;
        }
    }
}
