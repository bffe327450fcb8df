// Named only in the using lines of the reports.
namespace TELBELIA.Persistence.EVNENIA { }
