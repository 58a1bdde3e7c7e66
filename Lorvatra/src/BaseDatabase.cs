/*
 * Ties a SQLite connection to the database file path inherited from BaseFile, and rebuilds that
 * connection whenever the path changes. Callers must open it with OpenConnection before running
 * queries or calling BeginTransaction. BeginTransaction is paired with CommitTransaction, and
 * Dispose closes and releases the connection. The connection object is also what gets locked while
 * it opens and closes.
 */
using System;
using System.ComponentModel;
using System.Data.SQLite;
using System.Windows;

namespace Lorvatra
{
    /// <summary>
    /// 抽象数据库基类
    /// </summary>
    public abstract class BaseDatabase : BaseFile, IBaseDatabase
    {
        /// <summary>
        /// Holds the transaction between BeginTransaction and CommitTransaction; null means none is
        /// pending.
        /// </summary>
        private SQLiteTransaction _transaction;
        private SQLiteConnection _connection;
        /// <summary>
        /// 数据库连接
        /// </summary>
        public SQLiteConnection Connection
        {
            get { return _connection; }
            set { _connection = value; OnPropertyChanged("Connection"); }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="fileName">数据库文件路径</param>
        public BaseDatabase(string fileName)
            : base(fileName)
        {

            // 初始数据库连接
            Connection = new SQLiteConnection(string.Format("Data Source = {0}", FileName));

            // Subscribed only after the connection is built, because the base constructor's
            // FileName assignment has already raised its event by now; later FileName changes
            // reach the handler, which swaps the connection.
            PropertyChanged += BaseDatabase_PropertyChanged;
        }

        /// <summary>
        /// 打开连接
        /// </summary>
        /// <returns>true:打开成功，false:打开失败</returns>
        public virtual bool OpenConnection()
        {
            // Returns false only when there is no connection, e.g. after Dispose; an already open
            // connection counts as success, and a failure inside Open throws instead of returning
            // false.
            bool result = false;
            if (Connection != null)
            {
                if (Connection.State == System.Data.ConnectionState.Open)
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
        /// 断开连接
        /// </summary>
        public virtual void CloseConnection()
        {
            if (Connection != null)
            {
                if (Connection.State != System.Data.ConnectionState.Closed)
                {
                    lock (Connection)
                    {
                        Connection.Close();
                    }

                }
            }
        }

        /// <summary>
        /// 开启事务
        /// </summary>
        public void BeginTransaction()
        {
            // Both checks throw before touching the connection, so a transaction is only started
            // on an existing, open connection.
            if (Connection == null)
            {
                throw new Exception("Connection为空！");
            }
            if (Connection.State != System.Data.ConnectionState.Open)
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

            // Disposing and clearing after the commit lets the next BeginTransaction start a fresh
            // transaction.
            _transaction.Commit();
            _transaction.Dispose();
            _transaction = null;
        }

        private void BaseDatabase_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Runs after BaseFile has stored the new path, so FileName already holds it here; the
            // old connection is closed and disposed, and the new one starts closed, so callers
            // must call OpenConnection again.
            if (e.PropertyName == "FileName")
            {
                if (Connection != null)
                {
                    if (Connection.State != System.Data.ConnectionState.Closed)
                    {
                        Connection.Close();
                    }
                    Connection.Dispose();
                }

                Connection = new SQLiteConnection(string.Format("Data Source = {0}", FileName));
            }
        }

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        ~BaseDatabase()
        {
            Dispose(false);
        }

        private bool _disposed = false;
        /// <summary>
        /// The connection is released only on the Dispose path; from the finalizer only the flag is
        /// set. Errors from Close or Dispose are swallowed so the flag is always set, and a second
        /// call returns at once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }
            if (disposing)
            {
                try
                {
                    if (Connection != null)
                    {
                        if (Connection.State != System.Data.ConnectionState.Closed)
                        {
                            Connection.Close();
                        }
                        Connection.Dispose();
                        // Going through the property raises PropertyChanged, and from now on
                        // OpenConnection returns false.
                        Connection = null;
                    }
                }
                catch
                {
                }
            }
            _disposed = true;
        }
        #endregion
    }
}
