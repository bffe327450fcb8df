namespace TELBELIA.DomainModel.Cloud.ClientManagement.Aggregates { }
