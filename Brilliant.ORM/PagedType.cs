namespace Brilliant.ORM
{
	/// <summary>
	/// 数据库的分页方式
	/// </summary>
	public enum PagedType
	{
		/// <summary>
		/// LIMIT/OFFSET clauses (MySql, SQLite).
		/// </summary>
		Limit,
		/// <summary>
		/// Row numbering (Oracle).
		/// </summary>
		RowNumber
	}
}
