// Stand-in for the maker's framework (Welririx.Core.Business): the base of business components, on SQLite.
using System;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;

namespace Welririx.Core.Business
{
	public abstract class BusinessComponent
	{
		// The database file; made from the schema that ships with the project when it is missing.
		public static string DatabaseFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data", "Water.db");

		// Runs p_strSql with p_values as @p0, @p1...; hands each row to p_read. No row for p_read is "no data found".
		protected Result Execute(string p_strSql, Action<IDataRecord> p_read, params object[] p_values)
		{
			bool bRows = false;
			try
			{
				bool bCreate = !File.Exists(DatabaseFile);
				Directory.CreateDirectory(Path.GetDirectoryName(DatabaseFile));
				using (SqliteConnection connection = new SqliteConnection("Data Source=" + DatabaseFile))
				using (SqliteCommand command = connection.CreateCommand())
				{
					connection.Open();
					if (bCreate)
					{
						command.CommandText = new StreamReader(GetType().Assembly.GetManifestResourceStream("Schema.sql")).ReadToEnd();
						command.ExecuteNonQuery();
					}
					command.CommandText = p_strSql;
					for (int i = 0; i < p_values.Length; i++)
					{
						command.Parameters.AddWithValue("@p" + i, p_values[i]);
					}
					using (IDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							bRows = true;
							p_read(reader);
						}
					}
				}
			}
			catch (SqliteException ex)
			{
				return new Result(this, 0, ResultSeverity.Error, ex.Message);
			}
			return bRows || p_read == null ? Result.Success : new Result(this, 0, ResultSeverity.NoDataFound, "No data found.");
		}
	}
}
