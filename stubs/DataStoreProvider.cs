// Stand-in for the GeneXus .NET runtime's data-store provider, on SQLite through Microsoft.Data.Sqlite. Each cursor is
// its SQL, whose parameters ?1, ?2, ... take the values given to execute in order, and its buffers: one-element arrays, each
// filled from the current row's column of that name, with a null flag where the column may be NULL.
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Data.Sqlite;

namespace GeneXus.Data.NTier
{
	public class DataStoreProvider : IDataStoreProvider
	{
		const short EndOfData = 101;
		readonly SqliteConnection connection;
		readonly IDictionary<int, (string sql, (string column, Array value, bool[] isNull)[] buffers)> cursors;
		readonly Dictionary<int, SqliteDataReader> open = new Dictionary<int, SqliteDataReader>();
		readonly Dictionary<int, short> status = new Dictionary<int, short>();

		public DataStoreProvider( string dataSource, IDictionary<int, (string sql, (string column, Array value, bool[] isNull)[] buffers)> cursors )
		{
			connection = new SqliteConnection("Data Source=" + dataSource);
			connection.Open();
			this.cursors = cursors;
		}

		public void execute( int cursor, Object[] parms )
		{
			close(cursor);
			SqliteCommand command = connection.CreateCommand();
			command.CommandText = cursors[cursor].sql;
			for ( int i = 0; i < parms.Length; i++ )
			{
				// Dates are stored as YYYY-MM-DD text, so a date is bound the same way.
				Object value = parms[i] is DateTime date && date.TimeOfDay == TimeSpan.Zero ? date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : parms[i];
				command.Parameters.AddWithValue("?" + (i + 1), value);
			}
			open[cursor] = command.ExecuteReader();
			readNext(cursor);
		}

		public short getStatus( int cursor )
		{
			return status.TryGetValue(cursor, out short value) ? value : EndOfData;
		}

		public void readNext( int cursor )
		{
			SqliteDataReader reader = open[cursor];
			status[cursor] = reader.Read() ? (short)0 : EndOfData;
			if ( status[cursor] == EndOfData )
			{
				return;
			}
			foreach ( var (column, value, isNull) in cursors[cursor].buffers )
			{
				int ordinal = reader.GetOrdinal(column);
				Type type = value.GetType().GetElementType();
				bool isDbNull = reader.IsDBNull(ordinal);
				value.SetValue(isDbNull ? (type == typeof(string) ? "" : Activator.CreateInstance(type)) : Convert.ChangeType(reader.GetValue(ordinal), type, CultureInfo.InvariantCulture), 0);
				if ( isNull != null )
				{
					isNull[0] = isDbNull;
				}
			}
		}

		public void close( int cursor )
		{
			if ( open.Remove(cursor, out SqliteDataReader reader) )
			{
				reader.Dispose();
			}
			status.Remove(cursor);
		}
	}
}
