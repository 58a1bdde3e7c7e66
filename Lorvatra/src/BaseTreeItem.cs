/*
 * Builds a tree of items whose Parent and Level follow their membership in a Children collection.
 * Adding an item to Children sets its Parent to this node. That recomputes the item's Level by
 * walking up its parents, and pushes new levels down to its own descendants. Every constructor
 * creates an empty Children collection, so this tracking is active from the start.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Lorvatra
{
    public class BaseTreeItem : BaseItem, IBaseTreeItem
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public BaseTreeItem() 
        {
            Configure();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name">名称</param>
        public BaseTreeItem(string name)
          : base(name)
        {
            Configure();
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="text">显示文本</param>
        public BaseTreeItem(string name, string text)
          : base(name, text)
        {
            Configure();
        }

        /// <summary>
        /// New nodes start expanded.
        /// </summary>
        bool _isExpanded = true;
        /// <summary>是否伸展为树</summary>
        /// <value><c>true</c> if this instance is expanded; otherwise, <c>false</c>.</value>
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                _isExpanded = value; OnPropertyChanged("IsExpanded");
            }
        }

        IBaseTreeItem _parent;
        /// <summary>父亲(实现接口)</summary>
        /// <value>The parent.</value>
        public virtual IBaseTreeItem Parent
        {
            get { return _parent; }
            // Level is recomputed after Parent changes, since it counts the ancestors.
            set { _parent = value; OnPropertyChanged("Parent"); Level = GetLevel(); }
        }

        ObservableCollection<IBaseTreeItem> _children;
        /// <summary>
        /// 孩子节点列表
        /// </summary>
        public virtual ObservableCollection<IBaseTreeItem> Children
        {
            get { return _children; }
            set
            {
                // The handler moves from the old collection to the new one, so only the current
                // collection updates parents; items left in a replaced collection keep their
                // Parent.
                if (_children != null) _children.CollectionChanged -= Children_CollectionChanged;
                _children = value;
                if (_children != null) _children.CollectionChanged += Children_CollectionChanged;
                OnPropertyChanged("Children");
            }
        }

        int _level = 0;
        /// <summary>树节点的层次，根节点层为0</summary>
        /// <value>The level.</value>
        public int Level
        {
            get { return _level; }
            private set
            {
                _level = value; OnPropertyChanged("Level");
                // 子孙节点的层次随之更新
                if (Children != null)
                    foreach (var itm in Children.OfType<BaseTreeItem>())
                    {
                        // Only children that are BaseTreeItem are updated; each one recurses
                        // through its own Level setter, so a whole subtree follows a move.
                        itm.Level = itm.GetLevel();
                    }
            }
        }

        /// <summary>
        /// 构造函数初始化
        /// </summary>
        private void Configure()
        {
            Children = new ObservableCollection<IBaseTreeItem>();
        }

        /// <summary>集合发生更的事件处理</summary>
        /// <param name="sender">This object.</param>
        /// <param name="e">Parameters.</param>
        void Children_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            //更改父亲字段，方便绑定
            switch (e.Action)
            {
                // Items are cast to IBaseTreeItem; Move and any other action fall through to
                // default and leave Parent as it is.
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    foreach (var itm in e.NewItems)
                    {
                        (itm as IBaseTreeItem).Parent = this;
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    if (e.OldItems != null)
                        foreach (var itm in e.OldItems)
                        {
                            (itm as IBaseTreeItem).Parent = null;
                        }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                    foreach (var itm in e.OldItems)
                    {
                        (itm as IBaseTreeItem).Parent = null;
                    }
                    foreach (var itm in e.NewItems)
                    {
                        (itm as IBaseTreeItem).Parent = this;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>获取树节点的层次，根节点层为0</summary>
        /// <returns>The child level.</returns>
        private int GetLevel()
        {
            // Counts steps up to the root: a root gives 0, a child of the root gives 1, and that
            // child's child gives 2.
            int level = 0;
            IBaseTreeItem parent = this.Parent;
            while (parent != null)
            {
                level++;
                parent = parent.Parent;
            }
            return level;
        }
    }
}
