/*
 * Defines a typed in-memory DataSet for the Categories and Documents tables, and adapters that
 * move their rows to and from PostgreSQL through Npgsql. Each table class builds an integer ID key
 * and its other columns, and overrides row creation so each row it makes is of its typed row
 * class, which the typed properties and enumeration rely on. The adapters share one base that
 * quotes the table name, reads rows with a SELECT and positional parameters, lets a command
 * builder derive the write statements for saving, and deletes a row by ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Npgsql;

namespace DAL
{
    public class FJScanDB : DataSet
    {
        // The database makes ID; new rows in memory have -1, -2, ...
        public abstract class Table<TRow> : DataTable, IEnumerable<TRow> where TRow : Row
        {
            /// <summary>
            /// ID is the primary key, so when Fill loads a row whose ID is already in the table it
            /// refreshes that row instead of adding a second one. Every name passed in becomes a
            /// text column.
            /// </summary>
            protected Table(string name, params string[] columns) : base(name)
            {
                DataColumn id = Columns.Add("ID", typeof(int));
                id.AutoIncrement = true;
                id.AutoIncrementSeed = -1;
                id.AutoIncrementStep = -1;
                PrimaryKey = new[] { id };
                foreach (string column in columns)
                    Columns.Add(column, typeof(string));
            }

            /// <summary>
            /// The cast holds only because each subclass overrides NewRowFromBuilder; a row of
            /// another class would throw InvalidCastException here.
            /// </summary>
            public IEnumerator<TRow> GetEnumerator() => Rows.Cast<TRow>().GetEnumerator();
            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }

        public class CategoriesDataTable : Table<CategoriesRow>
        {
            public CategoriesDataTable() : base("Categories", "Name", "Path") { }

            public CategoriesRow NewCategoriesRow() => (CategoriesRow)NewRow();
            public void AddCategoriesRow(CategoriesRow row) => Rows.Add(row);
            /// <summary>
            /// NewRow and the adapter's Fill both build rows through this, so every row in the
            /// table is a CategoriesRow.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new CategoriesRow(builder);
        }

        public class DocumentsDataTable : Table<DocumentsRow>
        {
            /// <summary>
            /// Columns end up in the order ID, Name, Suffix, CategoryID, DateCreated.
            /// </summary>
            public DocumentsDataTable() : base("Documents", "Name", "Suffix")
            {
                Columns.Add("CategoryID", typeof(int));
                Columns.Add("DateCreated", typeof(DateTime));
            }

            public DocumentsRow NewDocumentsRow() => (DocumentsRow)NewRow();
            public void AddDocumentsRow(DocumentsRow row) => Rows.Add(row);
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new DocumentsRow(builder);
        }

        public class Row : DataRow
        {
            protected Row(DataRowBuilder builder) : base(builder) { }

            public int ID { get => (int)this["ID"]; set => this["ID"] = value; }
            /// <summary>
            /// "as string" turns a DBNull name into null rather than throwing.
            /// </summary>
            public string Name { get => this["Name"] as string; set => this["Name"] = value; }
        }

        public class CategoriesRow : Row
        {
            internal CategoriesRow(DataRowBuilder builder) : base(builder) { }

            public string Path { get => this["Path"] as string; set => this["Path"] = value; }
        }

        public class DocumentsRow : Row
        {
            internal DocumentsRow(DataRowBuilder builder) : base(builder) { }

            public string Suffix { get => this["Suffix"] as string; set => this["Suffix"] = value; }
            /// <summary>
            /// Unlike the string properties, reading CategoryID or DateCreated while it holds
            /// DBNull throws InvalidCastException.
            /// </summary>
            public int CategoryID { get => (int)this["CategoryID"]; set => this["CategoryID"] = value; }
            public DateTime DateCreated { get => (DateTime)this["DateCreated"]; set => this["DateCreated"] = value; }
        }
    }
}

namespace DAL.FJScanDBTableAdapters
{
    // Reads and saves one table of the database that DB_CONNECTION names, else of the local one.
    public abstract class TableAdapter<TTable> where TTable : DataTable
    {
        /// <summary>
        /// Read once per process, when the adapter type is first used.
        /// </summary>
        private static readonly string ConnectionString = Environment.GetEnvironmentVariable("DB_CONNECTION")
            ?? "Host=localhost;Database=documents;Username=postgres;Password=postgres";
        private readonly string _table;

        protected TableAdapter(string table)
        {
            // The double quotes make PostgreSQL keep the name's case, so it looks up "Categories"
            // and not categories.
            _table = "\"" + table + "\"";
        }

        /// <summary>
        /// An empty WHERE clause loads the whole table.
        /// </summary>
        public int Fill(TTable dataTable) => Fill(dataTable, "");

        // The values are the WHERE clause's $1, $2, ...
        protected int Fill(TTable dataTable, string where, params object[] values)
        {
            // The WHERE text is appended as given, while the values travel as unnamed parameters
            // that bind by position to $1, $2, ...; a null value is sent as DBNull.Value, which is
            // SQL NULL. Fill returns the count of rows added or refreshed.
            using (var adapter = new NpgsqlDataAdapter("SELECT * FROM " + _table + " " + where, ConnectionString))
            {
                foreach (object value in values)
                    adapter.SelectCommand.Parameters.Add(new NpgsqlParameter { Value = value ?? DBNull.Value });
                return adapter.Fill(dataTable);
            }
        }

        /// <summary>
        /// All rows are passed, but DataAdapter.Update skips unchanged ones, so only added, edited
        /// and deleted rows are written and counted.
        /// </summary>
        public int Update(TTable dataTable) => Update(dataTable.Rows.Cast<DataRow>().ToArray());

        // Saves added, edited and deleted rows; gives the count of rows affected.
        protected int Update(DataRow[] rows)
        {
            // The SELECT gives the command builder the table's columns, from which it generates
            // the INSERT, UPDATE and DELETE that the adapter runs for each changed row.
            using (var adapter = new NpgsqlDataAdapter("SELECT * FROM " + _table, ConnectionString))
            using (new NpgsqlCommandBuilder(adapter))
                return adapter.Update(rows);
        }

        public int Delete(int id)
        {
            using (var connection = new NpgsqlConnection(ConnectionString))
            using (var command = new NpgsqlCommand("DELETE FROM " + _table + " WHERE \"ID\" = $1", connection))
            {
                command.Parameters.Add(new NpgsqlParameter { Value = id });
                connection.Open();
                // Gives 1 when a row with that ID existed and 0 when none did.
                return command.ExecuteNonQuery();
            }
        }
    }

    public class CategoriesTableAdapter : TableAdapter<FJScanDB.CategoriesDataTable>
    {
        public CategoriesTableAdapter() : base("Categories") { }

        /// <summary>
        /// Saves just this row; an unchanged row writes nothing and gives 0.
        /// </summary>
        public int Update(FJScanDB.CategoriesRow row) => Update(new DataRow[] { row });

        public FJScanDB.CategoriesDataTable GetDataByCategoryID(int categoryID)
        {
            var dataTable = new FJScanDB.CategoriesDataTable();
            // ID is the primary key, so the result holds one row or none.
            Fill(dataTable, "WHERE \"ID\" = $1", categoryID);
            return dataTable;
        }
    }

    public class DocumentsTableAdapter : TableAdapter<FJScanDB.DocumentsDataTable>
    {
        public DocumentsTableAdapter() : base("Documents") { }

        // A null category or name puts no filter on it; both dates are included.
        public int GetDataBySearchComplex(FJScanDB.DocumentsDataTable dataTable, int? categoryID, string name, DateTime dateTimeFrom, DateTime dateTimeTo)
        {
            // The ::int and ::text casts give PostgreSQL a type for a parameter that may be NULL.
            // BETWEEN keeps both ends: from 1 March 00:00 to 2 March 00:00 takes a row stamped 2
            // March 00:00 but not one a second later.
            return Fill(dataTable, "WHERE ($1::int IS NULL OR \"CategoryID\" = $1) AND ($2::text IS NULL OR \"Name\" LIKE $2)"
                + " AND \"DateCreated\" BETWEEN $3 AND $4", categoryID, name, dateTimeFrom, dateTimeTo);
        }
    }
}
