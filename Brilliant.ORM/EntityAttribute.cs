/*
 * Attribute for classes and properties carrying four mapping strings, Table, Column, PK and FK,
 * each a plain get and set over its backing field, null until assigned.
 */
using System;

namespace Brilliant.ORM
{
	/// <summary>
	/// Entity Mapping
	/// </summary>
	[AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Property)]
	public class EntityAttribute : Attribute
	{
		private string table;
		public string Table
		{
			get { return table; }
			set { table = value; }
		}

		private string column;
		public string Column
		{
			get { return column; }
			set { column = value; }
		}

		private string pk;
		public string PK
		{
			get { return pk; }
			set { pk = value; }
		}

		private string fk;
		public string FK
		{
			get { return fk; }
			set { fk = value; }
		}
	}
}
