using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;

namespace Watchover_Core.DataModel
{
    /// <summary>
    /// Fills the entities from the SQLite database at PathHelper.DatabasePath, whose tables are
    /// created from schema.sql when missing. A null bound leaves that side of a range open.
    /// </summary>
    public static class Database
    {
        private static readonly string Schema = new StreamReader(typeof(Database).Assembly.GetManifestResourceStream("Watchover_Core.schema.sql")).ReadToEnd();

        public static List<statuses> Statuses(long? from, long? to)
        {
            return Read("SELECT id, from_date, to_date, status FROM statuses WHERE (@from IS NULL OR from_date >= @from) AND (@to IS NULL OR from_date <= @to) ORDER BY from_date",
                record => new statuses { id = record.GetInt64(0), from_date = Long(record, 1), to_date = Long(record, 2), status = Long(record, 3) },
                "@from", from, "@to", to);
        }

        public static List<applications> Applications()
        {
            return Read("SELECT id, name, onsecs, activesecs FROM applications ORDER BY id",
                record => new applications { id = record.GetInt64(0), name = record.IsDBNull(1) ? null : record.GetString(1), onsecs = Long(record, 2), activesecs = Long(record, 3) });
        }

        public static List<screenshots> Screenshots(long? from, long? to)
        {
            return Read("SELECT id, date, day, width, height, filename FROM screenshots WHERE (@from IS NULL OR date >= @from) AND (@to IS NULL OR date <= @to) ORDER BY date",
                ReadScreenshot, "@from", from, "@to", to);
        }

        /// <summary>
        /// Null when no screenshot has that id.
        /// </summary>
        public static screenshots Screenshot(long id)
        {
            return Read("SELECT id, date, day, width, height, filename FROM screenshots WHERE id = @id", ReadScreenshot, "@id", id).FirstOrDefault();
        }

        /// <summary>
        /// The earliest status start, or null when there is none.
        /// </summary>
        public static long? MinDate()
        {
            return Read("SELECT MIN(from_date) FROM statuses", record => Long(record, 0)).First();
        }

        private static screenshots ReadScreenshot(IDataRecord record)
        {
            return new screenshots { id = record.GetInt64(0), date = Long(record, 1), day = Long(record, 2), width = Long(record, 3), height = Long(record, 4), filename = record.IsDBNull(5) ? null : record.GetString(5) };
        }

        private static long? Long(IDataRecord record, int column)
        {
            return record.IsDBNull(column) ? (long?)null : Convert.ToInt64(record.GetValue(column));
        }

        /// <summary>
        /// Runs one query; parameters come as name, value pairs.
        /// </summary>
        private static List<T> Read<T>(string sql, Func<IDataRecord, T> read, params object[] parameters)
        {
            Directory.CreateDirectory(PathHelper.DataPath);
            using (var connection = new SqliteConnection("Data Source=" + PathHelper.DatabasePath))
            using (var command = connection.CreateCommand())
            {
                connection.Open();
                command.CommandText = Schema;
                command.ExecuteNonQuery();
                command.CommandText = sql;
                for (var i = 0; i < parameters.Length; i += 2)
                {
                    command.Parameters.AddWithValue((string)parameters[i], parameters[i + 1] ?? DBNull.Value);
                }
                var rows = new List<T>();
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        rows.Add(read(reader));
                    }
                }
                return rows;
            }
        }
    }
}
