/*
 * Runs each case once per name in Providers as xUnit theories, so every case checks the same
 * IDataProvider behaviour on SQLite, MySql and Oracle. Open must come first in a case, because it
 * builds the provider, picks the prefix and creates the table, and Insert and Count read the db,
 * prefix and table fields it sets. The cases cover row counts, null values, readers,
 * all-or-nothing batches and explicit transactions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Brilliant.ORM;
using Xunit;

namespace Brilliant.Tests
{
    /// <summary>
    /// The same cases on every provider: SQLite and Oracle (on the stand-in) on a temporary database
    /// file, MySql on the MariaDB server that tests/mariadb.sh starts.
    /// </summary>
    public class ProviderTests
    {
        public static TheoryData<string> Providers = new TheoryData<string> { "sqlite", "mysql", "oracle" };

        /// <summary>
        /// xUnit creates a new instance per case, so each case gets its own table name and file,
        /// and no case sees another's rows.
        /// </summary>
        private readonly string table = "item_" + Guid.NewGuid().ToString("N");
        private IDataProvider db;
        private string prefix;

        private void Open(string provider)
        {
            // The mysql case ignores this; sqlite and oracle get a file in the temp folder.
            string file = "Data Source=" + Path.Combine(Path.GetTempPath(), table + ".db");
            switch (provider)
            {
                case "mysql":
                    // Without this environment variable the mysql case fails at once with a
                    // message saying how to supply it.
                    string connectionString = Environment.GetEnvironmentVariable("BRILLIANT_MYSQL_CONNECTION")
                        ?? throw new InvalidOperationException("BRILLIANT_MYSQL_CONNECTION is not set: run the tests under tests/mariadb.sh");
                    db = new Brilliant.ORM.MySql(connectionString);
                    prefix = "@";
                    break;
                case "oracle":
                    db = new Brilliant.ORM.Oracle(file);
                    prefix = ":";
                    break;
                default:
                    db = new SQLite(file);
                    prefix = "@";
                    break;
            }
            db.ExecNonQuerry(new SQL { CmdText = "CREATE TABLE " + table + " (id INT, name VARCHAR(50))" });
        }

        private SQL Insert(int id, string name)
        {
            return new SQL
            {
                CmdText = "INSERT INTO " + table + " (id, name) VALUES (" + prefix + "id, " + prefix + "name)",
                Parameters = new[] { db.GetParameter(prefix + "id", id), db.GetParameter(prefix + "name", name) }
            };
        }

        /// <summary>
        /// The where text is appended right after the table name, so it needs its own leading
        /// space, as in " WHERE name IS NULL"; Convert.ToInt32 accepts whichever numeric type a
        /// provider returns.
        /// </summary>
        private int Count(string where = "")
        {
            return Convert.ToInt32(db.ExecScalar(new SQL { CmdText = "SELECT COUNT(*) FROM " + table + where }));
        }

        [Theory, MemberData(nameof(Providers))]
        public void StatementsAndQueriesSeeTheRows(string provider)
        {
            Open(provider);
            Assert.Equal(1, db.ExecNonQuerry(Insert(1, "apple")));
            Assert.Equal(1, db.ExecNonQuerry(Insert(2, null)));

            Assert.Equal(2, Count());
            Assert.Equal(1, Count(" WHERE name IS NULL"));
            DataTable rows = db.ExecDataSet(new SQL { CmdText = "SELECT id, name FROM " + table + " ORDER BY id" }).Tables[0];
            Assert.Equal("apple", rows.Rows[0]["name"]);
            Assert.Equal(DBNull.Value, rows.Rows[1]["name"]);
            SQL byId = new SQL
            {
                CmdText = "SELECT name FROM " + table + " WHERE id = " + prefix + "id",
                Parameters = new[] { db.GetParameter(prefix + "id", 1) }
            };
            using (IDataReader reader = db.ExecDataReader(byId))
            {
                Assert.True(reader.Read());
                Assert.Equal("apple", reader.GetString(0));
                Assert.False(reader.Read());
            }
        }

        [Theory, MemberData(nameof(Providers))]
        public void ExecTransCommitsTheBatchOrNothing(string provider)
        {
            Open(provider);
            Assert.Equal(2, db.ExecTrans(new List<SQL> { Insert(1, "a"), Insert(2, "b") }));
            Assert.Equal(2, Count());

            SQL failing = new SQL { CmdText = "INSERT INTO missing_" + table + " (id) VALUES (1)" };
            // The second statement targets a table that does not exist, so the batch returns 0 and
            // the first insert is undone, leaving the count at 2.
            Assert.Equal(0, db.ExecTrans(new List<SQL> { Insert(3, "c"), failing }));
            Assert.Equal(2, Count());

            // A statement without parameters must not run on the previous statement's ones.
            SQL unbound = new SQL { CmdText = "UPDATE " + table + " SET name = " + prefix + "name" };
            // The test expects 0 and an unchanged count, so the unbound update fails and the
            // insert before it is undone.
            Assert.Equal(0, db.ExecTrans(new List<SQL> { Insert(3, "c"), unbound }));
            Assert.Equal(2, Count());

            // A database that can't be reached gives 0 and leaves no transaction behind.
            string connectionString = db.ConnectionString;
            // MySql gets a wrong password; the file providers get a path inside a folder named
            // after the table, which does not exist, so opening fails.
            db.ConnectionString = provider == "mysql" ? connectionString + ";Pwd=wrong" : "Data Source=" + Path.Combine(Path.GetTempPath(), table, "x.db");
            Assert.Equal(0, db.ExecTrans(new List<SQL> { Insert(3, "c") }));
            // ExecTrans must clear the transaction state even when the connection never opened.
            Assert.False(db.Transaction);
            db.ConnectionString = connectionString;
            Assert.Equal(1, db.ExecNonQuerry(Insert(3, "c")));
        }

        [Theory, MemberData(nameof(Providers))]
        public void RollbackLeavesNothingAndCommitKeeps(string provider)
        {
            Open(provider);
            db.BeginTransaction();
            db.ExecNonQuerry(Insert(1, "a"));
            // The rolled-back insert is gone, so Count, running outside the transaction, sees 0
            // rows.
            db.Rollback();
            Assert.Equal(0, Count());

            db.BeginTransaction();
            db.ExecNonQuerry(Insert(2, "b"));
            db.Commit();
            Assert.Equal(1, Count());
        }
    }
}
