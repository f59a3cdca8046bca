/*
 * Holds the connection string a derived provider passes to the protected constructor; it stays
 * settable afterwards.
 */
namespace Brilliant.ORM
{
	/// <summary>
	/// 数据访问提供者的基类，保存连接字符串
	/// </summary>
	public abstract class DataProviderBase
	{
		public string ConnectionString { get; set; }

		protected DataProviderBase(string connectionString)
		{
			ConnectionString = connectionString;
		}
	}
}
