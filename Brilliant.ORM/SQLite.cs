/*
 * Runs SQL against SQLite, opening a fresh connection for each call unless a transaction is
 * active. BeginTransaction stores one shared connection, command and transaction in dbTrans. While
 * dbTrans is set, ExecNonQuerry sends statements through that command. Commit or Rollback ends the
 * transaction and clears dbTrans. ExecTrans runs this cycle over a list of statements, while the
 * other Exec methods always use their own connection.
 */
using System.Data;
using System.Data.SQLite;
using System.Collections.Generic;

namespace Brilliant.ORM
{
	public partial class SQLite : IDataProvider
	{
		/// <summary>
		/// Non-null only between BeginTransaction and Commit or Rollback, so either of those must
		/// follow a BeginTransaction call.
		/// </summary>
		private DBTrans dbTrans;
		
		#region 属性
		
		public bool Transaction
		{
			get { return dbTrans!=null; }
		}
		#endregion
		
		#region 事务
		
		public void BeginTransaction()
		{
			dbTrans = new DBTrans();
			dbTrans.Conn = new SQLiteConnection(ConnectionString);
			dbTrans.Conn.Open();
			dbTrans.Cmd = new SQLiteCommand();
			dbTrans.Cmd.Connection = dbTrans.Conn;
			// Binding the command to this transaction makes every ExecNonQuerry until Commit or
			// Rollback part of it.
			dbTrans.Trans = dbTrans.Conn.BeginTransaction();
			dbTrans.Cmd.Transaction = dbTrans.Trans;
		}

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
		
		#region 执行SQL
		
		private SQLiteCommand PrepareCommand(SQLiteConnection conn, string cmdText, CommandType cmdType, IDataParameter[] parameters)
		{
			// The connection is opened only if it is not already open.
			if (conn.State != ConnectionState.Open)
				conn.Open();
			SQLiteCommand cmd = new SQLiteCommand(cmdText, conn);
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
			using (SQLiteConnection conn = new SQLiteConnection(ConnectionString))
			{
				SQLiteCommand cmd = PrepareCommand(conn, sql.CmdText, sql.CmdType, sql.Parameters);
				SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd);
				DataSet ds = new DataSet();
				adapter.Fill(ds);
				return ds;
			}
		}

		public IDataReader ExecDataReader(SQL sql)
		{
			SQLiteConnection conn = new SQLiteConnection(ConnectionString);
			try
			{
				SQLiteCommand cmd = PrepareCommand(conn, sql.CmdText, sql.CmdType, sql.Parameters);
				// CloseConnection hands the connection's lifetime to the reader, so the caller
				// must dispose the reader to release it.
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
			using (SQLiteConnection conn = new SQLiteConnection(ConnectionString))
			{
				SQLiteCommand cmd = PrepareCommand(conn, sql.CmdText, sql.CmdType, sql.Parameters);
				return cmd.ExecuteScalar();
			}
		}
		
		public int ExecNonQuerry(SQL sql)
		{
			if (Transaction)
			{
				dbTrans.Cmd.CommandText = sql.CmdText;
				dbTrans.Cmd.CommandType = sql.CmdType;
				// The shared command drops the previous statement's parameters even when this one
				// has none.
				dbTrans.Cmd.Parameters.Clear();
				if (sql.Parameters != null)
				{
					dbTrans.Cmd.Parameters.AddRange(sql.Parameters);
				}
				return dbTrans.Cmd.ExecuteNonQuery();
			}
			else
			{
				using (SQLiteConnection conn = new SQLiteConnection(ConnectionString))
				{
					SQLiteCommand cmd = PrepareCommand(conn, sql.CmdText, sql.CmdType, sql.Parameters);
					return cmd.ExecuteNonQuery();
				}
			}
		}
		
		#endregion
		
		public int ExecTrans(List<SQL> sqlList)
		{
			int ret = 0;
			try
			{
				BeginTransaction();
				foreach (SQL sql in sqlList)
				{
					// Affected-row counts are summed, so statements touching 2, 0 and 5 rows
					// return 7.
					ret += ExecNonQuerry(sql);
				}
				Commit();
			}
			catch
			{
				// Any failure rolls back and returns 0 without rethrowing, so 0 can mean either
				// failure or no rows changed.
				Rollback();
				ret = 0;
			}
			return ret;
		}
		
		#region 参数
		
		public IDataParameter GetParameter(string parameterName, object value)
		{
			SQLiteParameter parameter = new SQLiteParameter();
			parameter.ParameterName = parameterName;
			parameter.Value = TypeMap.FilterNull(value);
			return parameter;
		}
		#endregion

	}
}
