namespace Brilliant.ORM
{
	/// <summary>
	/// 数据库事务相关
	/// </summary>
	public class DBTrans
	{
		private System.Data.Common.DbConnection conn;
		public System.Data.Common.DbConnection Conn
		{
			get { return conn; }
			set { conn = value; }
		}

		private System.Data.Common.DbCommand cmd;
		public System.Data.Common.DbCommand Cmd
		{
			get { return cmd; }
			set { cmd = value; }
		}

		private System.Data.Common.DbTransaction trans;
		public System.Data.Common.DbTransaction Trans
		{
			get { return trans; }
			set { trans = value; }
		}

		/// <summary>
		/// 关闭资源
		/// </summary>
		public void Close()
		{
			// Guards only against a missing connection; Cmd and Trans are not disposed here.
			if (Conn != null)
			{
				Conn.Close();
				// After this the same DBTrans cannot be reused without assigning a new connection.
				Conn.Dispose();
			}
		}

		/// <summary>
		/// 提交
		/// </summary>
		public void Commit()
		{
			// Throws if Trans was never assigned; call Commit or Rollback before Close, since
			// closing the connection ends the transaction.
			Trans.Commit();
		}

		/// <summary>
		/// 回滚
		/// </summary>
		public void Rollback()
		{
			// Trans is null when BeginTransaction failed before it began; Close still releases the
			// connection.
			if (Trans != null)
				Trans.Rollback();
		}
	}

}
