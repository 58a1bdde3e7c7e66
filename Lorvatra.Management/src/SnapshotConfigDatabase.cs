/*
 * Wraps a .sscg snapshot config file through BaseDatabase and exposes its SnapshotConfigTable on
 * the inherited connection. Create makes the file with its own short-lived connection and builds a
 * SnapshotConfig table of a layer name and two blobs. It then seeds one row with an empty layer
 * and empty blobs, so a new file already holds a row to read.
 */
using System.Data.SQLite;

namespace Lorvatra.Management
{
    public class SnapshotConfigDatabase : BaseDatabase
    {
        #region Fields

        public const string Extension = ".sscg";

        private SnapshotConfigTable _snapshotConfigTable;
        public SnapshotConfigTable SnapshotConfigTable
        {
            get { return _snapshotConfigTable; }
            set 
            { 
                _snapshotConfigTable = value;
                this.OnPropertyChanged("SnapshotConfigTable");
            }
        }

        #endregion
        #region Methods
        public SnapshotConfigDatabase(string fileName)
            : base(fileName)
        {
            this.SnapshotConfigTable = new SnapshotConfigTable(this.Connection);
        }

        public static void Create(string fileName)
        {
            // Replaces any file at that path with an empty database.
            SQLiteConnection.CreateFile(fileName);

            using (SQLiteConnection conn = new SQLiteConnection(string.Format("Data Source = {0}", fileName)))
            {
                conn.Open();
                using (SQLiteCommand command = conn.CreateCommand())
                {
                    command.CommandText = "CREATE TABLE SnapshotConfig(layer TEXT, word BLOB,config BLOB);";
                    command.ExecuteNonQuery();
                    // The zero-length array makes the seed row hold empty blobs rather than NULL.
                    byte[] buffer = new byte[]{};
                    command.CommandText = "INSERT INTO SnapshotConfig(layer, word,config) VALUES(@layer,@word,@config)";
                    command.Parameters.AddWithValue("layer", string.Empty);
                    command.Parameters.AddWithValue("word",buffer);
                    command.Parameters.AddWithValue("config",buffer);
                    command.ExecuteNonQuery();
                }
            }
        }
        #endregion Methods
    }
}
