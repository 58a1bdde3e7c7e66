/*
 * Wraps one SQLite connection for a database file whose name comes from the base class. The
 * constructor builds the connection from FileName and listens to the object's own PropertyChanged
 * event, so a later FileName change closes, disposes and replaces the connection. Callers open it
 * with OpenConnection, then may wrap work in BeginTransaction and CommitTransaction, which share
 * the single _transaction field. Dispose closes and releases the connection once, while the
 * finalizer path only marks the object disposed.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.ComponentModel;

namespace Lorvatra
{
    /// <summary>
    /// 数据库操作的抽象基类
    /// </summary>
    public abstract class BaseDatabase_bak : BaseFile, IBaseDatabase
    {
        /// <summary>
        /// 事务对象
        /// </summary>
        private SQLiteTransaction _transaction;

        /// <summary>
        /// 对应当前类的连接对象
        /// </summary>
        public SQLiteConnection Connection
        {
            get { return _connection; }
            set
            {
                _connection = value;
                // Raising the change lets listeners of the base class event see the swap; the
                // handler below ignores it because it reacts only to FileName.
                OnPropertyChanged("Connection");
            }
        }
        /// <summary>
        /// Connection私有变量
        /// </summary>
        private SQLiteConnection _connection;

        public BaseDatabase_bak(string fileName)
            : base(fileName)
        {
            Connection = new SQLiteConnection(string.Format("Data Source = {0}", FileName));
            // Subscribed after the first Connection assignment, so from here on each FileName
            // change rebuilds the connection.
            this.PropertyChanged += new PropertyChangedEventHandler(BaseDatabase_PropertyChanged);
        }

        /// <summary>
        /// 打开对数据库的连接
        /// </summary>
        /// <returns></returns>
        public virtual bool OpenConnection()
        {
            bool result = false;
            // Returns false only when Connection is null; an already open connection counts as
            // success without being reopened.
            if (Connection != null)
            {
                if (Connection.State == ConnectionState.Open)
                {
                    result = true;
                }
                else
                {
                    lock (Connection)
                    {
                        Connection.Open();
                    }
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// 关闭对数据库的连接
        /// </summary>
        public virtual void CloseConnection()
        {
            if (Connection != null && Connection.State != ConnectionState.Closed)
            {
                lock (Connection)
                {
                    Connection.Close();
                }
            }
        }
        /// <summary>
        /// 开始事务
        /// </summary>
        public void BeginTransaction()
        {
            if (Connection == null)
            {
                throw new Exception("Connection为空！");
            }
            // A transaction needs an open connection, so OpenConnection must run first.
            if (Connection.State != ConnectionState.Open)
            {
                throw new Exception("请先调用OpenConnection方法！");
            }
            _transaction = Connection.BeginTransaction();
        }
        /// <summary>
        /// 提交事务
        /// </summary>
        public void CommitTransaction()
        {
            if (_transaction == null)
            {
                throw new Exception("请先调用BeginTransaction方法！");
            }
            _transaction.Commit();
            // Disposing and clearing the field means a repeated CommitTransaction throws instead
            // of committing again, and the next BeginTransaction starts fresh.
            _transaction.Dispose();
            _transaction = null;
        }
        void BaseDatabase_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Keeps the connection string in step with the new FileName; the old connection is
            // closed before it is disposed.
            if (e.PropertyName == "FileName")
            {
                if (Connection != null)
                {
                    if (Connection.State != ConnectionState.Closed)
                    {
                        Connection.Close();
                    }
                    Connection.Dispose();
                }
                Connection = new SQLiteConnection(String.Format("Data Source = {0}", FileName));
            }
        }
        #region IDispose
        bool _disposed = false;
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        ~BaseDatabase_bak()
        {
            Dispose(false);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;
            // Only the explicit Dispose path touches Connection; from the finalizer the object is
            // just marked disposed.
            if (disposing)
            {
                // Errors while closing or disposing are swallowed so that _disposed is still set
                // and later calls return at once.
                try
                {
                    if (Connection != null)
                    {
                        if (Connection.State != ConnectionState.Closed)
                        {
                            Connection.Close();
                        }
                        Connection.Dispose();
                        Connection = null;
                    }
                }
                catch { }
            }
            _disposed = true;
        }
        #endregion
    }
}
