namespace Db { }
