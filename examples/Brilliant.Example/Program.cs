/*
 * Picks an IDataProvider from the first argument, matched case-insensitively, along with that
 * provider's parameter prefix. It then runs a fixed script on one table: recreate it, insert two
 * rows singly and two as a batch, list the rows and count them. Main sets the db and prefix fields
 * once, before any call to Insert, because Insert builds both the command text and the parameter
 * names from them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Brilliant.ORM;

namespace Brilliant.Example
{
    /// <summary>
    /// Stores a few rows through one IDataProvider and prints them:
    /// Brilliant.Example (sqlite|mysql|oracle) "connection string"
    /// </summary>
    public class Program
    {
        private static IDataProvider db;
        private static string prefix;

        public static void Main(string[] args)
        {
            // Enum.Parse throws for a name outside ProviderType, and a missing argument throws
            // before any database work.
            switch ((ProviderType)Enum.Parse(typeof(ProviderType), args[0], true))
            {
                case ProviderType.MySql:
                    db = new Brilliant.ORM.MySql(args[1]);
                    prefix = "@";
                    break;
                case ProviderType.Oracle:
                    db = new Brilliant.ORM.Oracle(args[1]);
                    prefix = ":";
                    break;
                case ProviderType.SQLite:
                    db = new SQLite(args[1]);
                    prefix = "@";
                    break;
                default:
                    throw new NotSupportedException(args[0]);
            }

            db.ExecNonQuerry(new SQL { CmdText = "DROP TABLE IF EXISTS example_item" });
            db.ExecNonQuerry(new SQL { CmdText = "CREATE TABLE example_item (id INT, name VARCHAR(50))" });
            db.ExecNonQuerry(Insert(1, "apple"));
            // The name goes in as null; the listing below prints DBNull values as NULL.
            db.ExecNonQuerry(Insert(2, null));
            // Prints the summed rows affected, 2 here, or 0 if the batch failed.
            Console.WriteLine("ExecTrans: " + db.ExecTrans(new List<SQL> { Insert(3, "cherry"), Insert(4, "date") }));

            foreach (DataRow row in db.ExecDataSet(new SQL { CmdText = "SELECT id, name FROM example_item ORDER BY id" }).Tables[0].Rows)
            {
                Console.WriteLine(row["id"] + " " + (row["name"] == DBNull.Value ? "NULL" : row["name"]));
            }
            Console.WriteLine("Count: " + db.ExecScalar(new SQL { CmdText = "SELECT COUNT(*) FROM example_item" }));
        }

        private static SQL Insert(int id, string name)
        {
            return new SQL
            {
                CmdText = "INSERT INTO example_item (id, name) VALUES (" + prefix + "id, " + prefix + "name)",
                Parameters = new[] { db.GetParameter(prefix + "id", id), db.GetParameter(prefix + "name", name) }
            };
        }
    }
}
