/*
 * Edits a copy of a layer's feature scheme through a list of CategoryItem wrappers, and copies the
 * result onto the original scheme only when Apply or Confirm runs. Every item is inserted at index
 * 0 while the scheme appends, so the list shows the scheme's categories in reverse and the
 * scheme's first category, the catch-all, stays last. Once the constructor has filled the list,
 * each add, remove, move, replace or reset of CategoryItems is mirrored into the working scheme by
 * its CollectionChanged handler. Choosing a field or classification type regenerates the
 * categories, and UpdateFirstCategoryCount then gives the catch-all the rows the other items do
 * not count.
 */
using DotSpatial.Data;
using DotSpatial.Projections;
using DotSpatial.Serialization;
using DotSpatial.Symbology;
using FirstFloor.ModernUI.Windows.Controls;
using ZalvaTia.Resources;
using Lorvatra;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;

namespace ZalvaTia.DataProcess.Controls
{
    /// <summary>
    /// Commands that open dialogs pass Owner as their parent, and Confirm sets Owner.DialogResult,
    /// so Owner must be set before any command runs, as the window does right after construction.
    /// </summary>
    public class FeatureSymbologyViewModel : BaseViewModel
    {
        /// <summary>
        /// Source of the column list, the row total, the per-filter counts and the values offered
        /// when unique-value categories are added.
        /// </summary>
        private IFeatureSet _featureSet;
        /// <summary>
        /// Read only to make the working copy and written only by Apply.
        /// </summary>
        private IFeatureScheme _originSymbology;
        private CategoryItem _selectedCategoryItem;

        /// <summary>
        /// 属性值应用时
        /// </summary>
        public EventHandler PropertiesApplied;

        /// <summary>
        /// 底层符号系统
        /// </summary>
        public IFeatureScheme Symbology { get; }

        /// <summary>
        /// 符号渲染方式
        /// </summary>
        public ClassificationType ClassificationType
        {
            get { return Symbology.EditorSettings.ClassificationType; }
            // The type is stored first, but when a numeric or string field is selected,
            // RefreshCategories overwrites it with Quantities or UniqueValues.
            set
            {
                Symbology.EditorSettings.ClassificationType = value;
                //渲染方式修改时，对应的分类字段信息需要重新刷新
                RefreshFields();
                RefreshCategories();

                OnPropertyChanged("ClassificationType");
            }
        }

        /// <summary>
        /// 要素图层的字段属性
        /// </summary>
        public ObservableCollection<FieldItem> Fields { get; }

        /// <summary>
        /// 选中的字段属性
        /// </summary>
        public FieldItem Field
        {
            get
            {
                // Looks up the item whose Text equals the stored field name; while the name is
                // empty no column item matches, so the getter returns null rather than NoneField.
                return Fields.FirstOrDefault(x => x.Text == Symbology.EditorSettings.FieldName);
            }
            set
            {
                // Null and NoneField both clear the stored field name; any other item stores its
                // column name, and the categories are then rebuilt from it.
                if (value == null)
                {
                    Symbology.EditorSettings.FieldName = string.Empty;
                }
                else if (value == NoneField)
                {
                    Symbology.EditorSettings.FieldName = string.Empty;
                }
                else
                {
                    Symbology.EditorSettings.FieldName = value.Text;
                }

                RefreshCategories();
                OnPropertyChanged("Field");
            }
        }

        /// <summary>
        /// 分类列表
        /// </summary>
        public ObservableCollection<CategoryItem> CategoryItems { get; }

        /// <summary>
        /// 选中列表
        /// </summary>
        public CategoryItem SelectedCategoryItem
        {
            get { return _selectedCategoryItem; }
            set { _selectedCategoryItem = value; OnPropertyChanged("SelectedCategoryItem"); }
        }

        /// <summary>
        /// 增加分类
        /// </summary>
        public DelegateCommand AddCategoryCmd { get; }

        /// <summary>
        /// 删除选中的分类
        /// </summary>
        public DelegateCommand RemoveSelectedCategoriesCmd { get; }

        /// <summary>
        /// 将选中的分类位置上移
        /// </summary>
        public DelegateCommand UpSelectedCategoryCmd { get; }

        /// <summary>
        /// 将选中的分类向下移动
        /// </summary>
        public DelegateCommand DownSelectedCategoryCmd { get; }

        /// <summary>
        /// 设置符号样式
        /// </summary>
        public DelegateCommand SetSelectedCategoryCmd { get; }

        /// <summary>
        /// 确定
        /// </summary>
        public DelegateCommand ConfirmCmd { get; set; }

        /// <summary>
        /// 取消
        /// </summary>
        public DelegateCommand CancelCmd { get; set; }

        /// <summary>
        /// 应用
        /// </summary>
        public DelegateCommand ApplyCmd { get; set; }

        /// <summary>
        /// Order matters here: the commands and NoneField exist before RefreshFields runs, and the
        /// collection handler is attached only after the existing categories are loaded.
        /// </summary>
        public FeatureSymbologyViewModel(IFeatureSet featureSet,IFeatureScheme symbology)
        {
            AddCategoryCmd = new DelegateCommand() { ExecuteCommand = AddCategory };
            RemoveSelectedCategoriesCmd = new DelegateCommand() { ExecuteCommand = RemoveSelectedCategories };
            UpSelectedCategoryCmd = new DelegateCommand() { ExecuteCommand = UpSelectedCategory };
            DownSelectedCategoryCmd = new DelegateCommand() { ExecuteCommand = DownSelectedCategory };
            SetSelectedCategoryCmd = new DelegateCommand() { ExecuteCommand = SetSelectedCategory };
            ConfirmCmd = new DelegateCommand() { ExecuteCommand = Confirm };
            CancelCmd = new DelegateCommand() { ExecuteCommand = Cancel };
            ApplyCmd = new DelegateCommand() { ExecuteCommand = Apply };

            //保留源符号系统的引用，用于传入的参数符号数据发生变化时刷新用户界面
            _featureSet = featureSet;
            _originSymbology = symbology;

            //修改的对象以拷贝进行操作，因为用户操作可以引发回退，在操作完毕以Apply方式应用
            Symbology = _originSymbology.Copy();

            //设置分级方法与分级值的取整方式
            Symbology.EditorSettings.IntervalMethod = IntervalMethod.EqualFrequency;
            Symbology.EditorSettings.IntervalSnapMethod = IntervalSnapMethod.SignificantFigures;
            //使用编辑器的复制
            if (Symbology.NumCategories > 0)
            {
                // The editor template becomes a copy of the symbolizer of the scheme's first
                // category, which is shown last as the catch-all; with no categories, the template
                // copied from the original scheme is kept.
                Symbology.EditorSettings.TemplateSymbolizer = Symbology.GetCategories().ToList()[0].Symbolizer.Copy();
            }



            //不选择选项
            NoneField = new FieldItem() { Text = "无", ItemType = ItemType.None };
            // NoneField and Fields must exist before RefreshFields, which clears Fields and adds
            // NoneField first.
            Fields = new ObservableCollection<FieldItem>();
            RefreshFields();//初始化字段

            // Attached after the first fill, so each later clear and add raises a Field change.
            Fields.CollectionChanged += Fields_CollectionChanged;

            //分类条件
            CategoryItems = new ObservableCollection<CategoryItem>();
            // Walks the scheme in its own order; because each item is inserted at index 0, the
            // item for i = 0 ends up at the bottom.
            var categories = Symbology.GetCategories().ToList();
            for (int i = 0; i < categories.Count; i++)
            {
                IFeatureCategory category = categories[i];
                int nCount = 0;
                // A category without a filter keeps a count of 0.
                if (!string.IsNullOrEmpty(category.FilterExpression))
                {

                    try//表达式有可能出错
                    {
                        //具体的条件的统计个数
                        nCount = _featureSet.DataTable.Select(category.FilterExpression).Length;
                    }
                    catch
                    {
                    }
                }
                // The initializer sets Category before Count, so the preview is drawn while the
                // item is built.
                CategoryItem categoryItem = new CategoryItem(category.FilterExpression,category.LegendText) { Category = category, Count = nCount};
                if (i == 0)
                {
                    // Only the item's display text changes; the category's own legend text is left
                    // as it was.
                    categoryItem.Text = "其他";
                }
                // Subscribed by hand because the CollectionChanged handler, which would subscribe
                // and also add the category to Symbology a second time, is attached only after
                // this loop.
                categoryItem.PropertyChanged += CategoryItem_PropertyChanged;
                //添加到列表
                CategoryItems.Insert(0, categoryItem);
            }
            //向集合中插入元素或修改时。触发该事件--修改底层对象的内容
            CategoryItems.CollectionChanged += CategoryItems_CollectionChanged;
        }

        /// <summary>
        /// Makes bindings re-read Field whenever the field list is cleared or refilled, so the
        /// selection is matched against the new items.
        /// </summary>
        private void Fields_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Field");
        }

        /// <summary>
        /// Copies the working scheme onto the original and keeps editing the copy, so later edits
        /// stay local until the next Apply.
        /// </summary>
        private void Apply(object obj)
        {
            //将属性赋值到来源对象
            _originSymbology.CopyProperties(Symbology);

            PropertiesApplied?.Invoke(null, null);
        }

        /// <summary>
        /// Closes on Yes without applying, so edits made since the last Apply are dropped, while
        /// anything applied earlier stays on the original.
        /// </summary>
        private void Cancel(object obj)
        {
            MessageBoxResult result = ModernDialog.ShowMessage("是否退出设置？", "退出确认", MessageBoxButton.YesNo, Owner);
            if (result == MessageBoxResult.Yes)
            {
                Owner?.Close();
            }
        }

        private void Confirm(object obj)
        {
            Apply(null);

            // Setting DialogResult closes the window, which must have been opened with ShowDialog;
            // Owner must not be null at this point.
            Owner.DialogResult = true;
        }

        /// <summary>
        /// 无选项
        /// </summary>
        private FieldItem NoneField { get; set; }

        /// <summary>
        /// 刷新字段
        /// </summary>
        private void RefreshFields()
        {
            // NoneField always stays at index 0, ahead of the layer's columns.
            Fields.Clear();
            Fields.Add(NoneField);
            IEnumerable<DataColumn> fields = null;
            // The pattern is not anchored and ignores case, so any column whose name contains
            // dtPic followed by digits is left out: both dtPic1 and a_DTPIC22 are hidden.
            Regex regex = new Regex("dtPic\\d+", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.CultureInvariant);
            fields = _featureSet.GetColumns().Where(f => !regex.IsMatch(f.ColumnName)).ToArray();
            if (fields != null)
            {
                foreach (DataColumn column in fields)
                {
                    Fields.Add(new FieldItem() { Text = column.ColumnName,ItemType = ItemType.Field });
                }
            }
        }

        /// <summary>
        /// 修改选中的分类样式
        /// </summary>
        /// <param name="obj"></param>
        private void SetSelectedCategory(object obj)
        {
            if (SelectedCategoryItem != null)
            {
                // The editor gets the category's symbolizer object and the item's display text,
                // and Owner makes it modal over this window.
                Window window = new FeatureSymbolizerWindow(SelectedCategoryItem.Category.Symbolizer,SelectedCategoryItem.Text)
                {
                    Owner = this.Owner
                };
                bool? result = window.ShowDialog();
                // ShowDialog returns a non-null value once the dialog has closed, so Value is read
                // directly; on true only the preview is redrawn from Category.Symbolizer.
                if (result.Value)
                {
                    SelectedCategoryItem.UpdatePreview();
                }
            }
        }

        /// <summary>
        /// 刷新分类
        /// </summary>
        private void RefreshCategories()
        {
            // Field is null whenever no field name is stored, and that case goes to the else
            // branch.
            if (!string.IsNullOrEmpty(Field?.Text))
            {
                //判断当前的字段是什么类型的字段
                DataColumn c = _featureSet.GetColumns().FirstOrDefault(x => x.ColumnName == Field.Text);
                // A field name with no matching column changes nothing but the catch-all count.
                if (c != null)
                {
                    // Type.Name is lowercased, so Int32 gives "int32", Int64 "int64", Double
                    // "double" and Single "single". Any other type returns early, leaving the list
                    // and the catch-all count as they are.
                    switch (c.DataType.Name.ToLower())
                    {
                        case "int32":
                        case "int":
                        case "double":
                        case "single":
                        case "long":
                        case "int64":
                            Symbology.EditorSettings.ClassificationType = ClassificationType.Quantities;
                            break;
                        case "string":
                            Symbology.EditorSettings.ClassificationType = ClassificationType.UniqueValues;
                            break;
                        default:
                            return;
                    }
                    //执行刷新
                    switch (ClassificationType)
                    {
                        // Always matches here, because the type switch above either set one of
                        // these two types or returned. The categories are generated on a copy of
                        // Symbology, and each one reaches Symbology only through the Add handler
                        // when its item is inserted at index 0, so the generated order is reversed
                        // in the list, as in the constructor.
                        case ClassificationType.UniqueValues://唯一值渲染
                        case ClassificationType.Quantities://分级渲染
                            // Removing from the front keeps the catch-all at the end, and each
                            // RemoveAt raises Remove, so the handler also drops that category from
                            // Symbology.
                            while (CategoryItems.Count > 1)
                            {
                                CategoryItems.RemoveAt(0);
                            }
                            //得到复制品
                            IFeatureScheme cloneScheme = Symbology.Copy();
                            //创建这些分类
                            cloneScheme.CreateCategories(_featureSet.DataTable);
                            //并根据这些分类创建分类UI项
                            foreach (IFeatureCategory category in cloneScheme.GetCategories())
                            {
                                //根据条件进行统计，例如：性别 = 男时，统计个数
                                int[] featureIndices = _featureSet.GetCounts(new string[] { category.FilterExpression }, null, Symbology.EditorSettings.MaxSampleCount);
                                //根据条件添加入分类
                                CategoryItem item = new CategoryItem(category.FilterExpression,category.LegendText) { Category = category, Count = featureIndices[0] };
                                //添加到列表
                                CategoryItems.Insert(0, item);
                            }

                            break;
                    }
                }
            }
            else
            {
                //未选择字段时只保留其他项
                while (CategoryItems.Count > 1)
                {
                    // With no field, only the catch-all remains; each removal also takes its
                    // category out of Symbology through the Remove handler.
                    CategoryItems.RemoveAt(0);
                }
            }
            // The catch-all count is recomputed after each rebuild and after clearing down to the
            // catch-all.
            UpdateFirstCategoryCount();
        }

        /// <summary>
        /// 在分类项个数发生变化时触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CategoryItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Keeps Symbology in step with the list; every branch casts the items to CategoryItem.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add://新增
                    foreach (object item in e.NewItems)
                    {
                        CategoryItem categoryItem = item as CategoryItem;
                        // Items added after construction are subscribed here, while constructor
                        // items were subscribed before this handler was attached.
                        categoryItem.PropertyChanged += CategoryItem_PropertyChanged;

                        Symbology.AddCategory(categoryItem.Category);
                    }

                    break;
                case NotifyCollectionChangedAction.Move:
                    var categories = Symbology.GetCategories().ToList();
                    // List index k matches scheme index n - 1 - k. With scheme [O, A, B, C] shown
                    // as [C, B, A, O], moving B from list index 1 to 0 gives a destination of 3; B
                    // sits at 2, so it is removed and reinserted at 3, giving [O, A, C, B], the
                    // reverse of the new list [B, C, A, O].
                    int DestOldIndex = categories.Count - 1 - e.NewStartingIndex;
                    for (int i = e.OldItems.Count - 1; i >= 0; i--)
                    {
                        IFeatureCategory item = (e.OldItems[i] as CategoryItem).Category;
                        int nOldIndex = categories.IndexOf(item);
                        // When the item already sits at the destination, neither branch runs.
                        if (nOldIndex > DestOldIndex)
                        {
                            categories.Remove(item);
                            categories.Insert(DestOldIndex, item);
                        }
                        else if (nOldIndex < DestOldIndex)
                        {
                            categories.Remove(item);
                            categories.Insert(DestOldIndex, item);
                        }
                    }
                    // The reordered list is written back, so the scheme follows the list.
                    Symbology.ClearCategories();
                    categories.ForEach(x => Symbology.AddCategory(x));
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (object item in e.OldItems)
                    {
                        Symbology.RemoveCategory((item as CategoryItem).Category);
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    //先尝试移除原先的
                    foreach (object item in e.OldItems)
                    {
                        Symbology.RemoveCategory((item as CategoryItem).Category);
                    }
                    //插入新的
                    for (int i = 0; i < e.NewItems.Count; i++)
                    {
                        int nReplaceIndex = e.NewStartingIndex + i;
                        Symbology.InsertCategory(nReplaceIndex, (e.NewItems[i] as CategoryItem).Category);
                    }
                    break;
                // Clear on the collection raises Reset, which carries no old items, so every
                // category of Symbology is cleared, the catch-all included.
                case NotifyCollectionChangedAction.Reset:
                    //清空事件
                    Symbology.ClearCategories();
                    break;
            }
        }

        private void CategoryItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// 选中的分类往下移动一次
        /// </summary>
        /// <param name="obj"></param>
        private void DownSelectedCategory(object obj)
        {
            if (SelectedCategoryItem != null)
            {
                int index = CategoryItems.IndexOf(SelectedCategoryItem);
                // With 4 items at indices 0 to 3 and the catch-all at 3, index 1 may move to 2 but
                // index 2 may not, so nothing lands below the catch-all.
                if (index < CategoryItems.Count - 2)//最后一项（其他）不能下移，也不能有项移到它下面
                {
                    CategoryItems.Move(index, index + 1);
                }
            }
        }

        /// <summary>
        /// 选中的分类往上移动一次
        /// </summary>
        /// <param name="obj"></param>
        private void UpSelectedCategory(object obj)
        {
            if (SelectedCategoryItem != null)
            {
                int index = CategoryItems.IndexOf(SelectedCategoryItem);
                // Index 0 has nothing above it and the last index is the catch-all, so only
                // indices 1 to Count - 2 move; an item not in the list gives -1 and is skipped.
                if (index > 0 && index < CategoryItems.Count - 1)//第一项与最后一项（其他）不能上移
                {
                    CategoryItems.Move(index, index - 1);
                }
            }
        }

        /// <summary>
        /// 删除选中的
        /// </summary>
        /// <param name="obj"></param>
        private void RemoveSelectedCategories(object obj)
        {
            // A selected item only enables the removal; every item whose IsSelected is set is then
            // removed, walking the copied list from the end.
            if (SelectedCategoryItem != null)
            {
                //转换为List,防止删除后需要重新计算
                List<CategoryItem> items = CategoryItems.Where(x => x.IsSelected).ToList();
                //最后一项为其他选项，为空时显示，需要一直存在
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    // Compared with the current last item on each pass, so the catch-all is never
                    // removed; each Remove also drops the category from Symbology.
                    if (items[i] != CategoryItems[CategoryItems.Count - 1])
                    {
                        CategoryItems.Remove(items[i]);
                    }
                }
                UpdateFirstCategoryCount();
            }
        }

        /// <summary>
        /// Gives the catch-all every row that the other items do not count: with 100 rows and items
        /// counting 30 and 45, the catch-all shows 25. In Custom mode the count is left unchanged.
        /// </summary>
        private void UpdateFirstCategoryCount()
        {
            if (CategoryItems.Count > 0)//至少有一个其他
            {
                switch (ClassificationType)
                {
                    case ClassificationType.UniqueValues:
                    case ClassificationType.Quantities:
                        int nCount = _featureSet.DataTable.Rows.Count;

                        //必须大于两项才有效
                        for (int i = 0; i < CategoryItems.Count - 1; i++)
                        {
                            nCount -= CategoryItems[i].Count;
                        }
                        CategoryItems[CategoryItems.Count - 1].Count = nCount;
                        break;
                }
            }
        }

        /// <summary>
        /// 增加分类
        /// </summary>
        /// <param name="obj"></param>
        private void AddCategory(object obj)
        {
            // Custom adds one category built by CategoryHelper, UniqueValues adds one category per
            // value picked in a dialog, Quantities raises the break count and regenerates all
            // classes, and any other type does nothing.
            switch (ClassificationType)
            {
                case ClassificationType.Custom://自定义
                    //添加一项分类,存在重复值需要记录编号
                    IFeatureCategory uniqueCategory = CategoryHelper.CreateRandomCategory(Symbology);

                    // Only the first entry of the result is read, the count for the single filter
                    // passed.
                    int[] uniqueFeatureIndices = _featureSet.GetCounts(new string[] { uniqueCategory.FilterExpression }, null, Symbology.EditorSettings.MaxSampleCount);

                    //创建新的分类项
                    CategoryItem item = new CategoryItem(uniqueCategory.FilterExpression, uniqueCategory.LegendText) { Category = uniqueCategory, Count = uniqueFeatureIndices[0]};
                    //添加到列表
                    CategoryItems.Insert(0, item);
                    break;
                case ClassificationType.UniqueValues://唯一值渲染
                    // Needs a chosen field; without one, only the catch-all count is refreshed
                    // below.
                    if (!string.IsNullOrEmpty(Field?.Text))
                    {
                        //必须指定字段
                        string fieldName = Symbology.EditorSettings.FieldName;

                        //判断值是否字符串
                        bool bString = _featureSet.DataTable.Columns[fieldName].DataType == typeof(string);
                        AddCategoryWindow window = new AddCategoryWindow(Symbology, _featureSet);
                        
                        // Categories are added only on a true dialog result, and a value equal to
                        // an existing item's Text is skipped, so a value already listed is not
                        // added twice.
                        if (window.ShowDialog().Value)
                        {
                            foreach (string categoryName in window.SelectedValues)
                            {
                                //简单判断项的存在与否
                                if (!CategoryItems.Any(x => x.Text == categoryName))
                                {
                                    // bString, taken from the column's DataType, tells the helper
                                    // whether the field holds strings.
                                    IFeatureCategory featureCategory = CategoryHelper.CreateRandomCategory(Symbology, bString, categoryName);
                                    int[] featureIndices = _featureSet.GetCounts(new string[] { featureCategory.FilterExpression }, null, Symbology.EditorSettings.MaxSampleCount);

                                    //创建新的分类项
                                    CategoryItem categoryItem = new CategoryItem(featureCategory.FilterExpression, featureCategory.LegendText) { Category = featureCategory, Count = featureIndices[0] };
                                    //添加到列表
                                    CategoryItems.Insert(0, categoryItem);
                                }

                            }
                        }
                    }

                    // Runs whether or not the dialog added anything.
                    UpdateFirstCategoryCount();
                    break;
                case ClassificationType.Quantities://分级渲染
                    //指分组的其他中的分级渲染个数，最终渲染个数为其他项加当前项

                    //因为前后会有重复的值，所以需加一
                    Symbology.EditorSettings.NumBreaks = CategoryItems.Count + 1;//在执行了当前代码后，刷新一次
                    // With 4 items, 3 classes plus the catch-all, NumBreaks becomes 5 before
                    // RefreshCategories rebuilds the classes from the selected field.
                    RefreshCategories();
                    break;
                default:
                    break;
            }
        }
    }
}
