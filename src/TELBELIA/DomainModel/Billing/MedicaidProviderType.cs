namespace TELBELIA.DomainModel.Billing
{
    /// <summary>
    /// The Medicaid provider type of a program (column `providertype` of `programs`). CCSP is the 1915(c) waiver:
    /// the cost share form marks CCSP for Source1915C, the swimming pool form for CCSP.
    /// </summary>
    public enum MedicaidProviderType
    {
        Medicaid = 1,
        Source1915C = 2,
        CCSP = Source1915C
    }
}
