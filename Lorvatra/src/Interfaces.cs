/*
 * Declares the shared contracts: list items with name, text, check and selection state and a free
 * tag; tree items that also link to a parent; files with a path and name; a disposable SQLite
 * database wrapper with open, close and transaction calls; and empty marker interfaces for tables
 * and view models.
 */
using System;
using System.Data.SQLite;

namespace Lorvatra
{
    /// <summary>
    /// 条目接口
    /// </summary>
    public interface IBaseItem
    {
        string Name { get; set; }
        string Text { get; set; }
        bool IsChecked { get; set; }
        bool IsSelected { get; set; }
        object Tag { get; set; }
    }

    /// <summary>
    /// 树节点接口
    /// </summary>
    public interface IBaseTreeItem : IBaseItem
    {
        IBaseTreeItem Parent { get; set; }
    }

    /// <summary>
    /// 文件接口
    /// </summary>
    public interface IBaseFile
    {
        string FileName { get; set; }
        string Name { get; set; }
    }

    /// <summary>
    /// 数据库接口
    /// </summary>
    public interface IBaseDatabase : IDisposable
    {
        SQLiteConnection Connection { get; set; }
        bool OpenConnection();
        void CloseConnection();
        void BeginTransaction();
        void CommitTransaction();
    }

    /// <summary>
    /// 表接口
    /// </summary>
    public interface IBaseTable
    {
    }

    /// <summary>
    /// 视觉模型接口
    /// </summary>
    public interface IBaseViewModel
    {
    }
}
