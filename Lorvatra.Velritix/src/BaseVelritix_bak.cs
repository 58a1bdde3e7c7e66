/*
 * Opens a password-protected SQLite package through BaseDatabase and exposes one wrapper per
 * table, all built on the single connection that BaseDatabase provides. Opening and closing are
 * reference counted: each OpenConnection adds a use and each CloseConnection removes one.
 * base.CloseConnection runs only when the count is back at zero, so nested callers can share one
 * open connection. The constructor uses one open/close pair to load MetadataInfo and leaves the
 * count where it started. GetVelritixType works separately: it opens its own connection to a file,
 * reads the package type and closes that connection before returning.
 */
using System;
using System.Data;
using System.Data.SQLite;
using Lorvatra.Safety;

namespace Lorvatra.Velritix
{
    public class BaseVelritix_bak : BaseDatabase, IBaseVelritix
    {
        #region 实现属性
        /// <summary>
        /// Each table property raises a change notification when set. The constructor assigns all
        /// of them before the connection is opened.
        /// </summary>
        private AttributeTable _attributeTable;
        /// <summary>
        /// 属性表
        /// </summary>
        public AttributeTable AttributeTable
        {
            get
            {
                return this._attributeTable;
            }
            set
            {
                this._attributeTable = value;
                this.OnPropertyChanged("AttributeTable");
            }
        }

        private AttributePlusTable _attributePlusTable;
        /// <summary>
        /// 属性附加表
        /// </summary>
        public AttributePlusTable AttributePlusTable
        {
            get
            {
                return this._attributePlusTable;
            }
            set
            {
                this._attributePlusTable = value;
                this.OnPropertyChanged("AttributePlusTable");
            }
        }

        private CardTable _cardTable;
        /// <summary>
        /// 卡片表
        /// </summary>
        public CardTable CardTable
        {
            get
            {
                return this._cardTable;
            }
            set
            {
                this._cardTable = value;
                this.OnPropertyChanged("CardTable");
            }
        }

        private GeometryTable _geometryTable;
        /// <summary>
        /// 几何表
        /// </summary>
        public GeometryTable GeometryTable
        {
            get
            {
                return this._geometryTable;
            }
            set
            {
                this._geometryTable = value;
                this.OnPropertyChanged("GeometryTable");
            }
        }

        private ImagesTable _imagesTable;
        /// <summary>
        /// 图片表
        /// </summary>
        public ImagesTable ImagesTable
        {
            get
            {
                return this._imagesTable;
            }
            set
            {
                this._imagesTable = value;
                this.OnPropertyChanged("ImagesTable");
            }
        }

        private MapTable _mapTable;
        /// <summary>
        /// 地图表
        /// </summary>
        public MapTable MapTable
        {
            get
            {
                return this._mapTable;
            }
            set
            {
                this._mapTable = value;
                this.OnPropertyChanged("MapTable");
            }
        }

        private MetadataTable _metadataTable;
        /// <summary>
        /// 元数据表
        /// </summary>
        public MetadataTable MetadataTable
        {
            get
            {
                return this._metadataTable;
            }
            set
            {
                this._metadataTable = value;
                this.OnPropertyChanged("MetadataTable");
            }
        }

        private TilesViewTable _tilesViewTable;
        /// <summary>
        /// 瓦片链表
        /// </summary>
        public TilesViewTable TilesViewTable
        {
            get
            {
                return this._tilesViewTable;
            }
            set
            {
                this._tilesViewTable = value;
                this.OnPropertyChanged("TilesViewTable");
            }
        }

        private PictureTable _pictureTable;
        public PictureTable PictureTable
        {
            get
            {
                return this._pictureTable;
            }
            set
            {
                this._pictureTable = value;
                this.OnPropertyChanged("PictureTable");
            }
        }

        /// <summary>
        /// Set by the constructor from the metadata table. The setter is public, so a result read
        /// again later can replace it.
        /// </summary>
        private MetadataInfo _metadataInfo;
        /// <summary>
        /// 元信息表
        /// </summary>
        public MetadataInfo MetadataInfo
        {
            get
            {
                return this._metadataInfo;
            }
            set
            {
                this._metadataInfo = value;
                this.OnPropertyChanged("MetadataInfo");
            }
        }
        #endregion

        /// <summary>
        /// True while at least one OpenConnection call has not yet been matched by a
        /// CloseConnection. Setting it to true adds one use. Setting it to false removes one and
        /// clamps at zero, so repeated false assignments cannot push the count below zero. Example:
        /// two opens followed by one close leave the count at 1, and the property stays true.
        /// </summary>
        public bool ConnectionIsBusy
        {
            get { return this._openConnectionCount > 0; }
            set
            {
                if (value)
                {
                    _openConnectionCount++;
                }
                else
                {
                    _openConnectionCount--;
                    if (_openConnectionCount < 0)
                    {
                        _openConnectionCount = 0;
                    }
                }
               
            }
        }
        /// <summary>
        /// The number of outstanding uses, changed only through the ConnectionIsBusy setter.
        /// </summary>
        private int _openConnectionCount = 0;


        public BaseVelritix_bak(string fileName)
            : base(fileName)
        {
            // The wrappers receive the connection object before it is opened and all share it, so
            // opening or closing here affects every table.
            this.AttributeTable = new AttributeTable(this.Connection);
            this.AttributePlusTable = new AttributePlusTable(this.Connection);
            this.CardTable = new CardTable(this.Connection);
            this.GeometryTable = new GeometryTable(this.Connection);
            this.ImagesTable = new ImagesTable(this.Connection);
            this.MapTable = new MapTable(this.Connection);
            this.MetadataTable = new MetadataTable(this.Connection);
            this.TilesViewTable = new TilesViewTable(this.Connection);
            this.PictureTable = new PictureTable(this.Connection);
            try
            {
                // Open and close are paired here so the use count ends where it started. On
                // success, MetadataInfo is read while the connection is open.
                if (this.OpenConnection())
                {
                    this.MetadataInfo = this.MetadataTable.GetMetadataInfo();
                    this.CloseConnection();
                }
                else
                {
                    // A false return happens only when there is no Connection object. It becomes
                    // an exception, which the catch below wraps again with the same file name.
                    throw new Exception(string.Format("打开‘{0}’失败！", fileName));
                }
            }
            catch (Exception e)
            {
                // The use taken by OpenConnection is released, so a failed read leaves the file
                // closed.
                this.CloseConnection();
                // Only the inner exception's message is carried into the new exception.
                throw new Exception(string.Format("打开‘{0}’失败！错误信息：{1}", fileName, e.Message));
            }
        }

        public override bool OpenConnection()
        {
            // The use is counted before any check, so even a false return needs a matching
            // CloseConnection to bring the count back down.
            this.ConnectionIsBusy = true;
            bool isOk = false;
            if (this.Connection != null)
            {
                // Locking on the connection makes the state check and Open a single step for
                // threads sharing this instance, so two callers cannot both try to open it.
                lock (this.Connection)
                {
                    if (this.Connection.State == ConnectionState.Open)
                    {
                        isOk = true;
                       
                    }
                    else
                    {
                        // The password is looked up by file name and has to be set before Open so
                        // the protected file can be read.
                        string passWord = VelritixManagement.GetPassWords(this.FileName);
                        this.Connection.SetPassword(passWord);
                        this.Connection.Open();

                        using (SQLiteCommand cmd = new SQLiteCommand(Connection)) 
                        {
                            cmd.CommandText = "PRAGMA cache_size =8000;PRAGMA journal_mode =OFF;PRAGMA synchronous = OFF";
                            cmd.ExecuteNonQuery();
                        }
                        isOk = true;
                    }
                    
                }
            }
            return isOk;
        }

        public override void CloseConnection()
        {
            // Removes one use. base.CloseConnection runs only when no uses remain, for example on
            // the second close after two opens. A close with the count already at zero still
            // reaches base.CloseConnection.
            this.ConnectionIsBusy = false;
            if (!this.ConnectionIsBusy)
            {
                base.CloseConnection();
            }
        }

        /// <summary>
        /// 获取检测到的SOLY类型
        /// </summary>
        /// <param name="fileName">SOLY文件路径</param>
        /// <returns></returns>
        public static VelritixType GetVelritixType(string fileName)
        {
            //先假定数据类型为影像
            VelritixType velritixType = VelritixType.image;
            //建立连接
            using (SQLiteConnection connection = new SQLiteConnection(string.Format("Data Source = {0}", fileName)))
            {
                // This connection belongs to this method alone and is unrelated to any instance's
                // use count. It needs the same password lookup as the main open path.
                string passWord = VelritixManagement.GetPassWords(fileName);
                connection.SetPassword(passWord);
                connection.Open();

                using (SQLiteCommand cmd = new SQLiteCommand(connection))
                {
                    cmd.CommandText = "PRAGMA cache_size =8000;PRAGMA journal_mode =OFF;PRAGMA synchronous = OFF";
                    cmd.ExecuteNonQuery();
                }

                //获取块元数据信息表
                MetadataTable metadataTable = new MetadataTable(connection);
                //获取元信息表
                MetadataInfo metadataInfo = metadataTable.GetMetadataInfo();
                // This replaces the image default. VelritixType parses the stored type text, so a
                // missing or unknown type throws here instead of falling back to image.
                velritixType = metadataInfo.VelritixType;
                // Closed explicitly once the type has been copied out, before the using block
                // disposes it.
                connection.Close();
            }
            return velritixType;
        }
    }
}
