// Stand-in for Oracle's ADO.NET client (Oracle.ManagedDataAccess.Core), used only when building
// with -p:OracleStandIn=true: no Oracle database server can be installed or reached here. It holds
// only what Brilliant.ORM.Oracle calls and hands every statement on to SQLite through
// Microsoft.Data.Sqlite, which takes Oracle's ':name' parameters as they are. The connection string
// is therefore a SQLite one, such as "Data Source=oracle.db".
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace Oracle.ManagedDataAccess.Client
{
    public class OracleConnection : SqliteConnection
    {
        public OracleConnection(string connectionString) : base(connectionString) { }
    }

    public class OracleCommand : SqliteCommand
    {
        public OracleCommand() { }

        public OracleCommand(string cmdText, OracleConnection conn) : base(cmdText, conn) { }
    }

    public class OracleParameter : SqliteParameter
    {
    }

    /// <summary>
    /// Fills a DataSet from the given command, which is its SelectCommand.
    /// </summary>
    public class OracleDataAdapter : DbDataAdapter
    {
        public OracleDataAdapter(OracleCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }
    }
}
