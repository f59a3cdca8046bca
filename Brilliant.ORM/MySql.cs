/*
 * Runs SQL against MySQL through ADO.NET, either on a new connection per call or, after
 * BeginTransaction, on one shared connection, command and transaction held in dbTrans. Only
 * ExecNonQuerry checks for an open transaction. ExecDataSet, ExecDataReader and ExecScalar always
 * use their own connection. ExecTrans wraps a list of statements in BeginTransaction,
 * ExecNonQuerry and Commit, and calls Rollback if any exception is thrown.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using MySql.Data.MySqlClient;

namespace Brilliant.ORM
{
    /// <summary>
    /// Brilliant连接的MySql数据库对象
    /// </summary>
    public partial class MySql : Brilliant.ORM.IDataProvider
    {
        /// <summary>
        /// True from BeginTransaction until Commit or Rollback, because both of those set dbTrans
        /// back to null.
        /// </summary>
        public bool Transaction
        {
            get
            {
                return dbTrans != null;
            }
        }

        private DBTrans dbTrans;

        #region 事务操作

        public void BeginTransaction()
        {
            // The command is bound to both the connection and the transaction, so ExecNonQuerry
            // can reuse it for every statement inside the transaction.
            dbTrans = new DBTrans();
            dbTrans.Conn = new MySqlConnection(ConnectionString);
            dbTrans.Conn.Open();
            dbTrans.Cmd = new MySqlCommand();
            dbTrans.Cmd.Connection = dbTrans.Conn;
            dbTrans.Trans = dbTrans.Conn.BeginTransaction();
            dbTrans.Cmd.Transaction = dbTrans.Trans;
        }

        /// <summary>
        /// An open transaction is required, because with dbTrans null the call throws a
        /// NullReferenceException.
        /// </summary>
        public void Commit()
        {
            dbTrans.Commit();
            dbTrans.Close();
            dbTrans = null;
        }

        public void Rollback()
        {
            dbTrans.Rollback();
            dbTrans.Close();
            dbTrans = null;
        }

        #endregion

        /// <summary>
        /// Opens the connection only when it is not already open, and returns a new command on each
        /// call, adding the caller's parameter objects when there are any.
        /// </summary>
        private MySqlCommand PrepareCommand(MySqlConnection conn, string cmdText, CommandType cmdType, IDataParameter[] parameters)
        {
            if (conn.State != ConnectionState.Open)
            {
                conn.Open();
            }

            MySqlCommand cmd = new MySqlCommand(cmdText, conn);
            cmd.CommandType = cmdType;

            if (parameters != null)
            {
                cmd.Parameters.Clear();
                cmd.Parameters.AddRange(parameters);
            }

            return cmd;
        }

        public DataSet ExecDataSet(SQL sql)
        {
            // The using block disposes the connection once Fill has copied the results into the
            // DataSet.
            using (MySqlConnection conn = new MySqlConnection(ConnectionString))
            {
                MySqlCommand cmd = PrepareCommand(conn, sql.CmdText, sql.CmdType, sql.Parameters);
                MySqlDataAdapter adp = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adp.Fill(ds);
                return ds;
            }
        }

        public IDataReader ExecDataReader(SQL sql)
        {
            MySqlConnection conn = new MySqlConnection(ConnectionString);
            try
            {
                MySqlCommand cmd = PrepareCommand(conn, sql.CmdText, sql.CmdType, sql.Parameters);
                // CloseConnection ties the connection's lifetime to the returned reader, so the
                // caller must close or dispose the reader to release the connection.
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                // With no reader to close it, the connection is disposed here.
                conn.Dispose();
                throw;
            }
        }

        public object ExecScalar(SQL sql)
        {
            using (MySqlConnection conn = new MySqlConnection(ConnectionString))
            {
                MySqlCommand cmd = PrepareCommand(conn, sql.CmdText, sql.CmdType, sql.Parameters);
                return cmd.ExecuteScalar();
            }
        }

        public int ExecNonQuerry(SQL sql)
        {
            if (Transaction)
            {
                dbTrans.Cmd.CommandText = sql.CmdText;
                dbTrans.Cmd.CommandType = sql.CmdType;

                // The previous statement's parameters are cleared from the shared command even
                // when this one has none.
                dbTrans.Cmd.Parameters.Clear();
                if (sql.Parameters != null)
                {
                    dbTrans.Cmd.Parameters.AddRange(sql.Parameters);
                }
                
                return dbTrans.Cmd.ExecuteNonQuery();
            }
            // Outside a transaction, each statement runs on its own connection, which the finally
            // block disposes.
            MySqlConnection conn = new MySqlConnection(ConnectionString);

            try
            {
                MySqlCommand cmd = PrepareCommand(conn, sql.CmdText, sql.CmdType, sql.Parameters);
                return cmd.ExecuteNonQuery();
            }
            finally
            {
                if (conn != null)
                    conn.Dispose();
            }
        }

        public int ExecTrans(List<SQL> sqlList)
        {
            // The affected-row counts are summed. For example, statements affecting 2, 1 and 0
            // rows return 3. If the third statement throws, all of them are rolled back and 0 is
            // returned.
            int result = 0;

            try
            {
                this.BeginTransaction();

                foreach (SQL sql in sqlList)
                {
                    result += this.ExecNonQuerry(sql);
                }

                this.Commit();
            }
            catch
            {
                this.Rollback();
                result = 0;
            }

            return result;
        }

        public IDataParameter GetParameter(string parameterName, object value)
        {
            MySqlParameter p = new MySqlParameter();
            p.ParameterName = parameterName;
            // The value is passed through TypeMap.FilterNull before it is stored on the parameter.
            p.Value = TypeMap.FilterNull(value);
            return p;
        }
    }
}
