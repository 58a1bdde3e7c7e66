/*
 * Opens a map's config.db through BaseDatabase and gives one table object each for Map, LookUp and
 * Bookmark, all sharing a single connection. Create makes a new file and builds the three tables
 * with their unique indexes in one batch. It then stores the solution path as the Map row and
 * closes the connection. The private readers run SELECT * FROM Map and take the first row, so they
 * expect the connection to be open already.
 */
using System;
using System.Data.SQLite;
namespace Lorvatra.Management
{
    public class MapConfigDatabase : BaseDatabase
    {
        public const string Extension = ".db";
        #region Fields

        private MapTable _mapTable;

        public MapTable MapTable
        {
            get { return _mapTable; }
            set { _mapTable = value; }
        }

        private LookUpTable _lookUpTable;

        public LookUpTable LookUpTable
        {
            get { return _lookUpTable; }
            set { _lookUpTable = value; }
        }
        private BookMarkTable _bookMarkTable;

        public BookMarkTable BookMarkTable
        {
            get { return _bookMarkTable; }
            set { _bookMarkTable = value; }
        }

        #endregion
        #region Methods

        public MapConfigDatabase(string fileName)
            : base(fileName)
        {
            this.Configure();
        }
        private void Configure()
        {
            // All three tables get the same connection object, so their calls run one after
            // another, each opening and closing it.
            this.MapTable = new MapTable(this.Connection);
            this.LookUpTable = new LookUpTable(this.Connection);
            this.BookMarkTable = new BookMarkTable(this.Connection);
        }
        public static MapConfigDatabase Create(string fileName, string soluPath)
        {
            // SQLiteConnection.CreateFile creates an empty file and replaces any file already at
            // that path, so Create also wipes an existing config.
            SQLiteConnection.CreateFile(fileName);
            MapConfigDatabase configDatabase = new MapConfigDatabase(fileName);
            configDatabase.Connection.Open();
            using (SQLiteCommand command = configDatabase.Connection.CreateCommand())
            {
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                // Schema: Map is unique on soluPath; LookUp is unique on layer, field and key;
                // Bookmark is unique on name and group. The name columns of LookUp and Bookmark
                // reject NULL.
                builder.Append("CREATE TABLE Map(soluPath TEXT,thumbnailBuffer BLOB);");
                builder.Append("CREATE UNIQUE INDEX soluPath_index ON Map( soluPath);");
                builder.Append("CREATE TABLE LookUp(layerName TEXT NOT NULL,fieldName TEXT NOT NULL,key TEXT);");
                builder.Append("CREATE UNIQUE INDEX lookUp_index ON LookUp(layerName,fieldName,key);");
                builder.Append("CREATE TABLE Bookmark(name TEXT NOT NULL,groupName TEXT NOT NULL,minX REAL,minY REAL,maxX REAL,maxY REAL,selectedFeatures TEXT,layersVisibility TEXT);");
                builder.Append("CREATE UNIQUE INDEX bookMark_index ON Bookmark(name,groupName);");

                command.CommandText = builder.ToString();
                // One ExecuteNonQuery call runs all six statements of the batch.
                command.ExecuteNonQuery();

                command.CommandText = "INSERT INTO Map(soluPath) VALUES(@soluPath);";
                // A null path is stored as an empty string, so the Map row always has a soluPath
                // value.
                command.Parameters.AddWithValue("@soluPath", soluPath ?? string.Empty);
                command.ExecuteNonQuery();
            }
            configDatabase.Connection.Close();
            return configDatabase;
        }

        /// <summary>
        /// Returns soluPath from the first Map row, or an empty string when the table has no rows;
        /// the connection must already be open.
        /// </summary>
        private string GetSoluPath()
        {
            string soluPath = string.Empty;
            using (SQLiteCommand command = this.Connection.CreateCommand())
            {
                command.CommandText = "SELECT * FROM Map ";
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        soluPath = reader["soluPath"].ToString();
                    }
                    reader.Close();
                }
            }
            return soluPath;
        }
        private string GetName()
        {
            string name = string.Empty;
            using (SQLiteCommand command = this.Connection.CreateCommand())
            {
                command.CommandText = "SELECT * FROM Map ";
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        name = reader["name"].ToString();
                    }
                    reader.Close();
                }
            }
            return name;
        }
        /// <summary>
        /// 获取缩略图的二进制缓冲；
        /// </summary>
        private byte[] GetThumbnailBuffer()
        {
            byte[] buffer = null;
            using (SQLiteCommand command = this.Connection.CreateCommand())
            {
                command.CommandText = "SELECT * FROM Map ";
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        // A NULL column reads as DBNull, whose text is empty, so buffer stays
                        // null. A stored blob, even one of zero bytes, prints as System.Byte[] and
                        // is cast back to bytes.
                        if (! String.IsNullOrEmpty(reader["thumbnailBuffer"].ToString()))
                        {
                            buffer = (byte[])reader["thumbnailBuffer"];
                        }
                    }
                    reader.Close();
                }
            }
            return buffer;
        }
        #endregion
    }
}
