using System.Collections.Generic;

namespace TELBELIA.DomainModel.Common
{
    /// <summary>
    /// A client's diagnoses from a date on: the row of `clienticd`, with its ICD-10 codes.
    /// </summary>
    public class ClientICD : Sql.IdObject<ClientICD>
    {
        public List<ClientICD10> Codes = new List<ClientICD10>();

        public DTime Date { get { return getDate("date"); } }

        public override bool InitMembers(System.Data.IDbConnection conn, System.Data.IDbTransaction tran)
        {
            var codes = new ClientICD10.List_t();
            bool res = ClientICD10.LoadList(SqlMacros.QueryCommand("select * from clienticd10 where icd = " + Id + " order by id", conn, tran), codes);
            Codes.AddRange(codes);
            return res;
        }
    }

    /// <summary>
    /// An ICD-10 code of a client's diagnoses.
    /// </summary>
    public class ClientICD10 : Sql.IdObject<ClientICD10>
    {
        public string Code { get { return getString("code"); } }
        public string Description { get { return getString("description"); } }
    }
}
