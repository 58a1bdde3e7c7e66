using System;
using System.Data.SQLite;
using Lorvatra.Safety;

namespace Lorvatra.Velritix
{
    public class BaseVelritix : BaseDatabase, IBaseVelritix
    {
        #region » Property (10)

        /// <summary>
        /// All table wrappers are created once in the constructor around the same Connection, so
        /// opening or closing it through this object affects every table at once.
        /// </summary>
        private AttributeTable _attributeTable;
        private AttributePlusTable _attributePlusTable;
        private CardTable _cardTable;
        private GeometryTable _geometryTable;
        private ImagesTable _imagesTable;
        private MapTable _mapTable;
        private MetadataTable _metadataTable;
        private TilesViewTable _tilesViewTable;
        private PictureTable _pictureTable;

        ///////////////////////////////////////////////////////////
        /// <summary>
        /// Attribute表，保存图元的属性数据
        /// </summary>
        public AttributeTable AttributeTable
        {
            get { return _attributeTable; }
            set
            {
                _attributeTable = value;
                OnPropertyChanged("AttributeTable");
            }
        }

        ///////////////////////////////////////////////////////////
        /// <summary>
        /// Attribute表，保存图元的属性数据
        /// </summary>
        public AttributePlusTable AttributePlusTable
        {
            get { return _attributePlusTable; }
            set
            {
                _attributePlusTable = value;
                OnPropertyChanged("AttributePlusTable");
            }
        }

        ///////////////////////////////////////////////////////////
        /// <summary>
        /// Card表，保存图元信息及图元与文件对应关系
        /// </summary>
        public CardTable CardTable
        {
            get { return _cardTable; }
            set
            {
                _cardTable = value;
                OnPropertyChanged("CardTable");
            }
        }

        ///////////////////////////////////////////////////////////
        /// <summary>
        /// Geometry表，保存图元的几何形状
        /// </summary>
        public GeometryTable GeometryTable
        {
            get { return _geometryTable; }
            set
            {
                _geometryTable = value;
                OnPropertyChanged("GeometryTable");
            }
        }

        ///////////////////////////////////////////////////////////
        /// <summary>
        /// Images表，保存所有的文件，以二进制形式存储
        /// </summary>
        public ImagesTable ImagesTable
        {
            get { return _imagesTable; }
            set
            {
                _imagesTable = value;
                OnPropertyChanged("ImagesTable");
            }
        }

        ///////////////////////////////////////////////////////////
        /// <summary>
        /// Map表，保存地图的图元的符号渲染的方式
        /// </summary>
        public MapTable MapTable
        {
            get { return _mapTable; }
            set
            {
                _mapTable = value;
                OnPropertyChanged("MapTable");
            }
        }
        public MetadataTable MetadataTable
        {
            get { return _metadataTable; }
            set
            {
                _metadataTable = value;
                OnPropertyChanged("MetadataTable");
            }
        }
        public TilesViewTable TilesViewTable
        {
            get { return _tilesViewTable; }
            set
            {
                _tilesViewTable = value;
                OnPropertyChanged("TilesViewTable");
            }
        }
        public PictureTable PictureTable
        {
            get { return _pictureTable; }
            set
            {
                _pictureTable = value;
                OnPropertyChanged("PictureTable");
            }
        }
        ///////////////////////////////////////////////////////////
        /// <summary>
        /// Metadata表，保存图元情怀与数据集的元数据信息
        /// </summary>
        private MetadataInfo _metadataInfo;
        /// <summary>
        /// Filled by the constructor from the metadata table; afterwards it changes only if a
        /// caller assigns it.
        /// </summary>
        public MetadataInfo MetadataInfo
        {
            get { return _metadataInfo; }
            set
            {
                _metadataInfo = value;
                OnPropertyChanged("MetadataInfo");
            }
        }
        #endregion
        #region » Constructors (1)

        ///////////////////////////////////////////////////////////
        /// <summary>
        /// 默认构造函数，需要传入一个文件地址
        /// </summary>
        /// <param name="fileName">所构造的对象对应的文件地址</param>
        public BaseVelritix(string fileName)
            : base(fileName)
        {
            // All nine tables receive the same Connection object before it is first opened; what
            // they can read later depends on the OpenConnection and CloseConnection pairs made on
            // this instance.
            AttributeTable = new AttributeTable(Connection);
            AttributePlusTable = new AttributePlusTable(Connection);
            CardTable = new CardTable(Connection);
            GeometryTable = new GeometryTable(Connection);
            ImagesTable = new ImagesTable(Connection);
            MapTable = new MapTable(Connection);
            MetadataTable = new MetadataTable(Connection);
            TilesViewTable = new TilesViewTable(Connection);
            PictureTable = new PictureTable(Connection);

            try
            {
                // The connection stays open only long enough to read the metadata; the
                // CloseConnection call brings the use count from 1 back to 0, so a newly
                // constructed object leaves the file closed.
                if (OpenConnection())
                {
                    MetadataInfo = MetadataTable.GetMetadataInfo();
                    CloseConnection();
                }
                else
                {
                    // OpenConnection returns false only when Connection is null.
                    throw (new Exception(string.Format("打开‘{0}’失败！", fileName)));
                }
            }
            catch (Exception e)
            {
                // Every failure while opening, including the one above, releases the use taken by
                // OpenConnection and is rethrown as a new Exception carrying the file name and the
                // inner message.
                CloseConnection();
                throw (new Exception(string.Format("打开‘{0}’失败！错误信息：{1}", fileName,e.Message)));
            }
            
        }
        /// <summary>
        /// Number of OpenConnection calls not yet matched by CloseConnection.
        /// </summary>
        private int _openConnectionCount = 0;
        /// <summary>
        /// Setting true adds one use and setting false removes one; reading reports whether any use
        /// remains. Example: two opens and then one close leave the count at 1, so the property
        /// reads true and the connection stays open.
        /// </summary>
        public bool ConnectionIsBusy
        {
            get { return _openConnectionCount > 0; }
            set
            {
                if (value)
                {
                    _openConnectionCount++;
                }
                else
                {
                    _openConnectionCount--;
                    // Clamping absorbs an unmatched CloseConnection instead of letting it offset a
                    // later OpenConnection.
                    if (_openConnectionCount < 0) { _openConnectionCount = 0; }
                }
            }
        }

        #endregion
        #region » Methods (2)

        ///////////////////////////////////////////////////////////
        /// <summary>
        /// 与数据库建立连接
        /// </summary>
        /// <returns>bool类型，如果连接已打开返回值为true</returns>
        public override bool OpenConnection()
        {
            // The use is counted before the null check, so even a call that returns false must be
            // matched by CloseConnection, as the constructor's catch block does.
            ConnectionIsBusy = true;

            bool rtn = false;
            if (Connection != null)
            {
                // The check and the open happen under one lock on the connection, so two callers
                // cannot both see it closed and open it twice.
                lock (Connection)
                {
                    if (Connection.State == System.Data.ConnectionState.Open)
                    {
                        rtn = true;
                    }
                    else
                    {
                        // The password must be set before Open, because SQLite uses it when the
                        // file is first opened.
                        var pwd = VelritixManagement.GetPassWords(FileName);
                        Connection.SetPassword(pwd);
                        Connection.Open();
                        using (SQLiteCommand command = new SQLiteCommand(Connection))
                        {
                            // Sets a page cache of 8000 pages, turns off the rollback journal and
                            // stops waiting for disk syncs; these settings belong to the open
                            // connection, so they are applied again on every reopen.
                            command.CommandText = "PRAGMA cache_size =8000;PRAGMA journal_mode =OFF;PRAGMA synchronous = OFF";
                            command.ExecuteNonQuery();
                        }
                        rtn = true;
                    }
                }
            }
            return rtn;
        }
        ///////////////////////////////////////////////////////////
        /// <summary>
        /// 与数据库断开连接
        /// </summary>
        public override void CloseConnection()
        {
            // Releases one use. The base close runs only when no use remains: after two opens, the
            // first close leaves the connection open and the second closes it.
            ConnectionIsBusy = false;
            if (!ConnectionIsBusy)
            {
                base.CloseConnection();
            }
        }
        #endregion
        #region MyRegion

        /// <summary>
        /// Exceptions from opening or from reading the metadata are not caught here and reach the
        /// caller; the using block still disposes the temporary connection.
        /// </summary>
        public static VelritixType GetVelritixType(string fileName)
        {
            VelritixType velritixType = VelritixType.image;
            using (SQLiteConnection connection = new SQLiteConnection(string.Format("Data Source = {0}", fileName)))
            {
                var pwd = VelritixManagement.GetPassWords(fileName);
                connection.SetPassword(pwd);

                connection.Open();
                using (SQLiteCommand command = new SQLiteCommand(connection))
                {
                    command.CommandText = "PRAGMA cache_size =8000;PRAGMA journal_mode =OFF;PRAGMA synchronous = OFF";
                    command.ExecuteNonQuery();
                }
                var metadataTable = new MetadataTable(connection);
                var metadataInfo = metadataTable.GetMetadataInfo();
                velritixType= metadataInfo.VelritixType;
                connection.Close();
            }
            return velritixType;
        }

        #endregion
    }

}
