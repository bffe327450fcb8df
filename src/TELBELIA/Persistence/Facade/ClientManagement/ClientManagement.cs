namespace TELBELIA.Persistence.Facade.ClientManagement { }
