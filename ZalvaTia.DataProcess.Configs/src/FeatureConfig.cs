/*
 * Keeps the saved settings of a vector layer and writes them to, or reads them from, a SQLite file
 * whose single config table holds name/value text rows. These settings are the editing and
 * indexing flags, the per-field configuration, labels, symbology and its editor settings. SaveAs
 * reflects over the public instance properties not marked ShallowCopy and writes one row per name,
 * using one of three routes: members marked DotSpatialAttribute become DotSpatial XML, the field
 * collection becomes a JSON dictionary, and everything else is stored as ToString text. Open reads
 * the rows back through the same three routes, but it copies the XML-backed members into objects
 * the caller must already have set rather than replacing them. IsEditable, IsByte and IsFTS are
 * coupled through their setters, which keep the rule that full-text indexing implies editing off
 * and byte mode on.
 */
using DotSpatial.Controls;
using DotSpatial.Serialization;
using DotSpatial.Symbology;
using ZalvaTia.DataProcess.Configs;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web.Script.Serialization;
using System.Xml.Linq;

namespace ZalvaTia.DataProcess.Configs
{
    /// <summary>
    /// 矢量数据集基础配置
    /// </summary>
    [Serializable]
    public abstract class FeatureConfig : LayerConfig, IFeatureConfig
    {
        /// <summary>
        /// 数据集的属性是否可以编辑
        /// </summary>
        private bool _isEditable = false;
        /// <summary>
        /// 是否打开字节码
        /// </summary>
        private bool _isByte = false;
        /// <summary>
        /// 是否开启可读
        /// </summary>
        private bool _isFTS = false;
        /// <summary>
        /// 字段种类项
        /// </summary>
        private FieldConfigCollection _fieldItems = new FieldConfigCollection();

        //! 设置数据集是否可编辑
        /// <summary>
        /// 设置数据集是否可编辑
        /// </summary>
        public bool IsEditable
        {
            get => _isEditable;
            // Turning editing on forces IsFTS off and raises an IsFTS notification. Turning it off
            // leaves IsFTS as it is, because editing off never conflicts with indexing.
            set
            {
                _isEditable = value;
                if (_isEditable)
                {
                    _isFTS = false;
                    OnPropertyChanged(nameof(IsFTS));
                }
                OnPropertyChanged(nameof(IsEditable));
            }
        }
        //! 设置是否开启字节码
        /// <summary>
        /// 设置是否开启字节码
        /// </summary>
        public bool IsByte
        {
            get => _isByte;
            set
            {
                // Turning byte mode off also forces IsFTS off, because indexing needs byte mode,
                // while turning it on changes nothing else. Example: with IsFTS true, setting
                // IsByte false ends with IsByte false, IsFTS false and IsEditable untouched.
                _isByte = value;
                if (!_isByte)
                {
                    _isFTS = false;
                    OnPropertyChanged(nameof(IsFTS));
                }
                OnPropertyChanged(nameof(IsByte));
            }
        }

        //! 设置字段全文索引
        /// <summary>
        /// 设置字段全文索引
        /// </summary>
        public bool IsFTS
        {
            get => _isFTS;
            set
            {
                // Turning indexing on drives the other two flags to the only state that allows it,
                // IsEditable false and IsByte true, each with its own notification; turning it off
                // leaves them alone. Since every setter keeps the rule, Open can restore a saved
                // combination that obeys it in any row order and reach the same result.
                _isFTS = value;
                if (_isFTS)
                {
                    _isEditable = false;
                    _isByte = true;
                    OnPropertyChanged(nameof(IsEditable));
                    OnPropertyChanged(nameof(IsByte));
                }
                OnPropertyChanged(nameof(IsFTS));
            }
        }

        //! 设置字段种类
        /// <summary>
        /// 设置字段种类
        /// </summary>
        public FieldConfigCollection FieldConfigs
        {
            get => _fieldItems;
            set
            {
                // Replaces the whole collection reference. Open does not use this setter: it keeps
                // the current instance and swaps matching items inside it.
                _fieldItems = value;
                OnPropertyChanged(nameof(FieldConfigs));
            }
        }

        #region * 渲染
        /// <summary>
        /// Label layer whose settings Open overwrites in place; it must be set before Open meets a
        /// MapLabelLayer row.
        /// </summary>
        private IMapLabelLayer _label;

        //! 设置标注
        /// <summary>
        /// 设置标注
        /// </summary>
        [DotSpatialAttribute]
        public IMapLabelLayer MapLabelLayer
        {
            get => _label;
            set
            {
                _label = value;
                OnPropertyChanged(nameof(MapLabelLayer));
            }
        }
        /// <summary>
        /// Used only while Symbology is null or has no categories; once the scheme has at least one
        /// category, the Symbolizer property reads and writes that category's symbolizer instead.
        /// </summary>
        private IFeatureSymbolizer _symbolizer;

        //! 符号化
        /// <summary>
        /// 符号化
        /// </summary>
        [ShallowCopy]
        public IFeatureSymbolizer Symbolizer
        {
            get
            {
                // Example: with a scheme of three categories the getter returns the symbolizer of
                // the first category and ignores _symbolizer; with a null scheme or zero
                // categories it returns _symbolizer.
                var symbologyCategories = Symbology?.GetCategories().ToList();
                if ((symbologyCategories?.Count ?? 0) > 0)
                {
                    return symbologyCategories.First().Symbolizer;
                }
                return _symbolizer;
            }
            set
            {
                var symbologyCategories = Symbology?.GetCategories().ToList();
                if ((symbologyCategories?.Count ?? 0) > 0)
                {
                    // Writes go where reads come from, so a value set while categories exist stays
                    // with the first category and _symbolizer keeps its old value.
                    symbologyCategories.First().Symbolizer = value;
                }
                else
                {
                    _symbolizer = value;
                }
                OnPropertyChanged(nameof(Symbolizer));
            }
        }
        /// <summary>
        /// Scheme that Open updates in place, by copying into it a deserialized scheme of the same
        /// runtime type; it also holds EditorSettings.
        /// </summary>
        private IFeatureScheme _symbology;

        //! 设置符号化配置
        /// <summary>
        /// 设置符号化配置
        /// </summary>
        [DotSpatialAttribute]
        public IFeatureScheme Symbology
        {
            get => _symbology;
            set
            {
                _symbology = value;
                OnPropertyChanged(nameof(Symbology));
            }
        }

        /// <summary>
        /// EditorSettings has no storage of its own and lives on Symbology. While Symbology is null
        /// it reads null and ignores assignments without raising a notification.
        /// </summary>
        [DotSpatialAttribute]
        public FeatureEditorSettings EditorSettings
        {
            get => Symbology?.EditorSettings; set
            {
                if (Symbology != null)
                {
                    Symbology.EditorSettings = value;
                    OnPropertyChanged(nameof(EditorSettings));
                }
            }
        }

        /// <summary>
        /// 符号修改时触发的事件
        /// </summary>
        public event EventHandler SymbologyChanged;
        /// <summary>
        /// MapLabelLayer修改时触发的事件
        /// </summary>
        public event EventHandler MapLabelLayerChanged;
        #endregion

        #region * 重写方法
        /// <summary>
        /// Walks a domain tree depth-first and sets each child's Parent to the node above it. Open
        /// calls it with a null parent for the top-level domains, so their own Parent is left as it
        /// was and only descendants are linked.
        /// </summary>
        private static void SetParent(FieldDomain fieldCategoryItem, FieldDomain parent)
        {
            if (parent != null)
            {
                fieldCategoryItem.Parent = parent;
            }
            foreach (var category in fieldCategoryItem.Children)
            {
                SetParent(category, fieldCategoryItem);
            }
        }
        /// <summary>
        /// Returns the child elements with the given name, leaving out any that carry an arg
        /// attribute because the flag is fixed at false. A null element gives null rather than an
        /// empty sequence, which is why every caller checks for null.
        /// </summary>
        private IEnumerable<XElement> GetChildrenElements(XElement xElement, string name)
        {
            if (xElement == null)
            {
                return null;
            }
            bool includeConstructorElements = false;
            return xElement.Elements(name).Where(m => m.Attribute("arg") == null || includeConstructorElements);
        }
        /// <summary>
        /// Puts the Base64 image data of picture symbols, read from the raw saved XML, back onto a
        /// freshly deserialized point scheme. It follows Categories, InnerList, item i, Symbolizer,
        /// Symbols, InnerList, item j, ImageBase64String, so XML entries are matched to scheme
        /// categories and symbols purely by position. A non-point scheme, unparsable XML or a
        /// missing Categories or InnerList element leaves the scheme unchanged, and gaps further
        /// down skip only the affected symbol.
        /// </summary>
        private void CorrectPictureSymbolFromXmlString(string xml, IFeatureScheme symbology)
        {
            StringReader stringReader = new StringReader(xml);
            XDocument xDocument = null;

            try
            {
                // Parse errors are swallowed here; xDocument stays null and the check below
                // returns.
                xDocument = XDocument.Load(stringReader);
            }
            catch
            {

            }

            stringReader.Dispose();
            if (xDocument == null || !(symbology is PointScheme pointScheme))
            {
                return;
            }
            XElement xElement = xDocument.Root;
            // categories
            XElement categoriesElement;
            var rootMembers = GetChildrenElements(xElement, "member");
            if (rootMembers == null)
            {
                categoriesElement = null;
            }
            else
            {
                // Each level is found by its name attribute among the member children, and the
                // first match wins.
                categoriesElement = rootMembers.FirstOrDefault(x => x.Attribute("name")?.Value == "Categories");
            }
            if (categoriesElement == null)
            {
                return;
            }

            // innerlist
            XElement innerListElement;
            var categoriesMembers = GetChildrenElements(categoriesElement, "member");
            if (categoriesMembers == null)
            {
                innerListElement = null;
            }
            else
            {
                innerListElement = categoriesMembers.FirstOrDefault(x => x.Attribute("name")?.Value == "InnerList");
            }
            if (innerListElement == null)
            {
                return;
            }

            // PointCategory
            List<XElement> items;
            var elements = GetChildrenElements(innerListElement, "item");
            if (elements == null)
            {
                items = null;
            }
            else
            {
                items = elements.ToList();
            }
            // Positional matching works only if the XML lists as many categories as the scheme
            // has; when the counts differ nothing is corrected.
            if (items.Count != pointScheme.Categories.Count)
            {
                return;
            }

            if (items != null)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    var symbols = pointScheme.Categories[i].Symbolizer.Symbols;
                    for (int j = 0; j < symbols.Count; j++)
                    {
                        var symbol = symbols[j];
                        // Only picture symbols are touched; symbols of any other type pass through
                        // the switch unchanged.
                        switch (symbol.SymbolType)
                        {
                            case SymbolType.Picture:

                                var pointCategoryitem = items[i];
                                // 获取PictureSymbol属性下的Symboles
                                var categoryMembers = GetChildrenElements(pointCategoryitem, "member");
                                XElement symbolizer;
                                if (categoryMembers == null)
                                {
                                    symbolizer = null;
                                }
                                else
                                {
                                    symbolizer = categoryMembers.FirstOrDefault(x => x.Attribute("name")?.Value == "Symbolizer");
                                }
                                if (symbolizer != null)
                                {
                                    var symbolizerMembers = GetChildrenElements(symbolizer, "member");
                                    XElement symbolsElement;
                                    if (symbolizerMembers == null)
                                    {
                                        symbolsElement = null;
                                    }
                                    else
                                    {
                                        symbolsElement = symbolizerMembers.FirstOrDefault(x => x.Attribute("name")?.Value == "Symbols");
                                    }
                                    if (symbolsElement != null)
                                    {
                                        var symbolsMembers = GetChildrenElements(symbolsElement, "member");
                                        XElement symbolsInnerList;
                                        if (symbolsMembers == null)
                                        {
                                            symbolsInnerList = null;
                                        }
                                        else
                                        {
                                            symbolsInnerList = symbolsMembers.FirstOrDefault(x => x.Attribute("name")?.Value == "InnerList");
                                        }
                                        if (symbolsInnerList != null)
                                        {
                                            List<XElement> symbolItems;
                                            var symbolItemElements = GetChildrenElements(symbolsInnerList, "item");
                                            if (symbolItemElements == null)
                                            {
                                                symbolItems = null;
                                            }
                                            else
                                            {
                                                symbolItems = symbolItemElements.ToList();
                                            }
                                            if (symbolItems != null)
                                            {
                                                // Symbol j of the scheme category is paired with
                                                // item j of the saved symbol list, the same
                                                // positional rule used for categories.
                                                var symbolItem = symbolItems[j];
                                                var symbolMembers = GetChildrenElements(symbolItem, "member");
                                                XElement imageMember;
                                                if (symbolMembers == null)
                                                {
                                                    imageMember = null;
                                                }
                                                else
                                                {
                                                    imageMember = symbolMembers.FirstOrDefault(x => x.Attribute("name")?.Value == "ImageBase64String");
                                                }
                                                if (imageMember == null)
                                                {
                                                    continue;
                                                }
                                                // If the member has no value attribute, the string
                                                // is null and is assigned as such in the cases
                                                // below.
                                                var imageBase64String = imageMember.Attribute("value")?.Value;
                                                var pictureSymbol = symbol as PictureSymbol;
                                                // There are three cases. A filename that points at
                                                // an existing file is kept and the Base64 data is
                                                // ignored. A filename whose file is gone is cleared
                                                // and replaced by the saved Base64. An empty
                                                // filename simply takes the Base64.
                                                if (!string.IsNullOrEmpty(pictureSymbol.ImageFilename))
                                                {
                                                    if (!File.Exists(pictureSymbol.ImageFilename))
                                                    {
                                                        pictureSymbol.ImageFilename = string.Empty;
                                                        // 确保imgBase64String所代表的图片不会在本地留下缓存文件
                                                        pictureSymbol.ImageBase64String = imageBase64String;
                                                    }
                                                }
                                                else
                                                {
                                                    // 确保imgBase64String所代表的图片不会在本地留下缓存文件
                                                    pictureSymbol.ImageBase64String = imageBase64String;
                                                }
                                            }
                                        }
                                    }
                                }

                                break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 打开
        /// </summary>
        /// <param name="fileName"></param>
        public override void Open(string fileName)
        {
            // A missing file is ignored without error, and the object keeps its current values.
            if (File.Exists(fileName))
            {
                // Properties come from the runtime type, so subclass properties written by SaveAs
                // are found too; each row is matched to the first property with exactly its name.
                var propertyInfos = GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
                XmlDeserializer xmlDeserializer = new XmlDeserializer();
                using (var conn = new SQLiteConnection("Data Source=" + fileName))
                {
                    conn.Open();
                    using (var command = conn.CreateCommand())
                    {
                        command.CommandType = CommandType.Text;
                        command.CommandText = $"SELECT * FROM config;";
                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                string name = reader["name"]?.ToString();
                                if (!string.IsNullOrEmpty(name))
                                {
                                    var value = reader["value"];
                                    var propertyInfo = propertyInfos.FirstOrDefault(x => x.Name == name);
                                    // Rows for DotSpatialAttribute members are merged into
                                    // existing objects; every other row, including names with no
                                    // property, goes to the plain branch below.
                                    if (propertyInfo != null && propertyInfo.GetCustomAttributes(typeof(DotSpatialAttribute), true).Length != 0)
                                    {
                                        //特殊属性
                                        if (value != null)
                                        {
                                            switch (name)
                                            {
                                                case nameof(EditorSettings):
                                                    // Copying needs a target, so a saved EditorSettings
                                                    // row requires Symbology to be set first. Otherwise
                                                    // Open throws partway through, and the rows read
                                                    // before that point stay applied.
                                                    if (EditorSettings == null)
                                                    {
                                                        throw new Exception("请先初始化EditorSettings");
                                                    }
                                                    var editorSettings = xmlDeserializer.Deserialize<FeatureEditorSettings>(value.ToString());
                                                    EditorSettings.CopyProperties(editorSettings);
                                                    break;
                                                case nameof(MapLabelLayer):
                                                    // Same precondition for the label layer: without an
                                                    // existing MapLabelLayer there is nothing to copy
                                                    // into.
                                                    if (MapLabelLayer == null)
                                                    {
                                                        throw new Exception("请先初始化MapLabelLayer");
                                                    }
                                                    // The deserialized layer is given the current
                                                    // FeatureLayer before copying, so the copy keeps the
                                                    // label layer bound to its existing features;
                                                    // listeners are then told and the labels are
                                                    // rebuilt.
                                                    var mapLabelLayer = xmlDeserializer.Deserialize<IMapLabelLayer>(value.ToString());
                                                    mapLabelLayer.FeatureLayer = MapLabelLayer.FeatureLayer;
                                                    ((IDescriptor)MapLabelLayer).CopyProperties(mapLabelLayer);
                                                    MapLabelLayerChanged?.Invoke(this, null);
                                                    MapLabelLayer.CreateLabels();
                                                    break;
                                                case nameof(Symbology):
                                                    if (Symbology == null)
                                                    {
                                                        throw new Exception("请先初始化Symbology");
                                                    }
                                                    // The picture fix-up runs on the deserialized scheme
                                                    // before it is copied, so the corrected image data
                                                    // is what reaches Symbology.
                                                    var featureScheme = xmlDeserializer.Deserialize<IFeatureScheme>(value.ToString());
                                                    // 保存的XML中，PictureSymbol可能无法正确解析Base64String，因此额外修正
                                                    CorrectPictureSymbolFromXmlString(value.ToString(), featureScheme);

                                                    // The saved scheme is copied in only when its
                                                    // runtime type equals the current one, for example a
                                                    // point scheme into a point scheme. On a mismatch
                                                    // nothing is copied and SymbologyChanged is not
                                                    // raised.
                                                    if (featureScheme.GetType().Equals(Symbology.GetType()))
                                                    {
                                                        ((IDescriptor)Symbology).CopyProperties(featureScheme);
                                                        SymbologyChanged?.Invoke(this, null);
                                                    }
                                                    break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        switch (name)
                                        {
                                            // Rows named FieldConfigs or FieldItems are both read
                                            // as the field collection.
                                            case nameof(FieldConfigs):
                                            case "FieldItems":
                                                if (value != null)
                                                {
                                                    var valueText = value.ToString();
                                                    if (!string.IsNullOrEmpty(valueText))
                                                    {
                                                        // Merges by field name instead of replacing: each
                                                        // current field with a saved counterpart is swapped
                                                        // for the saved one, current fields without one
                                                        // stay, and saved fields with no current match are
                                                        // dropped. Example: current Id, Name, Area and saved
                                                        // Name, Code give Id, the saved Name, Area.
                                                        var fieldItems = DeserializeToFieldItems(valueText);
                                                        FieldConfigs.IsAnalysable = fieldItems.IsAnalysable;
                                                        for (int i = FieldConfigs.Count - 1; i >= 0; i--)
                                                        {
                                                            var fieldItem = FieldConfigs[i];
                                                            var savedFieldItem = fieldItems.FirstOrDefault(x => x.Name == fieldItem.Name);
                                                            if (savedFieldItem != null)
                                                            {
                                                                FieldConfigs[i] = savedFieldItem;
                                                                // Domains built from JSON have no parent links, so
                                                                // each top-level domain's subtree is relinked after
                                                                // the swap.
                                                                foreach (var fieldCategoryItem in savedFieldItem.FieldDomains)
                                                                {
                                                                    SetParent(fieldCategoryItem, null);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                break;
                                            // A row whose name matches no public property, such as
                                            // one renamed or removed since, is skipped.
                                            default:
                                                if (propertyInfo == null)
                                                {
                                                    break;
                                                }
                                                // For bool, double and int properties the stored
                                                // text is parsed, and a value that does not parse
                                                // leaves the property unchanged. Example: the row
                                                // IsFTS with True parses to true and goes through
                                                // the IsFTS setter, so IsEditable and IsByte are
                                                // adjusted as well.
                                                if (propertyInfo.PropertyType == typeof(bool))
                                                {
                                                    if (bool.TryParse(value.ToString(), out bool result))
                                                    {
                                                        propertyInfo.SetValue(this, result, null);
                                                    }
                                                }
                                                else if (propertyInfo.PropertyType == typeof(double))
                                                {
                                                    if (double.TryParse(value.ToString(), out double result))
                                                    {
                                                        propertyInfo.SetValue(this, result, null);
                                                    }
                                                }
                                                else if (propertyInfo.PropertyType == typeof(int))
                                                {
                                                    if (int.TryParse(value.ToString(), out int result))
                                                    {
                                                        propertyInfo.SetValue(this, result, null);
                                                    }
                                                }
                                                else
                                                {
                                                    // Any other property type receives the reader value
                                                    // as it is, which for a text column suits string
                                                    // properties.
                                                    propertyInfo.SetValue(this, value, null);
                                                }
                                                break;
                                        }
                                    }
                                }
                            }
                            reader.Close();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Builds the JSON stored for the field collection: one IsAnalysable entry, then one entry
        /// per field keyed by its name. Each field entry holds caption, AnalysisName and domain,
        /// where domain is either null or maps each domain to the key and value that FieldDomain
        /// produces for it. Field names must be unique, because a repeated key makes Dictionary.Add
        /// throw.
        /// </summary>
        private string SerializeFieldItems(FieldConfigCollection fieldItems)
        {
            var dic = new Dictionary<string, object>() { { nameof(fieldItems.IsAnalysable), fieldItems.IsAnalysable } };
            foreach (var fieldItem in fieldItems)
            {
                var values = new Dictionary<string, object>() { { "caption", fieldItem.Caption }, { nameof(fieldItem.AnalysisName), fieldItem.AnalysisName } };
                if (fieldItem.FieldDomains != null)
                {
                    var fieldCategoryItemDicVal = new Dictionary<string, object>();
                    foreach (var fieldCategoryItem in fieldItem.FieldDomains)
                    {
                        var keyvalue = FieldDomain.FieldCategoryToKeyValuePair(fieldCategoryItem);
                        fieldCategoryItemDicVal.Add(keyvalue.Key, keyvalue.Value);
                    }
                    values.Add("domain", fieldCategoryItemDicVal);
                }
                else
                {
                    values.Add("domain", null);
                }
                dic.Add(fieldItem.Name, values);
            }
            return JavaScriptSerializer.Serialize(dic);
        }
        /// <summary>
        /// Reverses SerializeFieldItems. The IsAnalysable entry sets the collection flag, which
        /// becomes false if it does not parse. Every other entry becomes a FieldConfig named by its
        /// key, filled from the settings it recognises; unknown setting keys are skipped.
        /// </summary>
        private FieldConfigCollection DeserializeToFieldItems(string value)
        {
            var dic = JavaScriptSerializer.Deserialize<Dictionary<string, object>>(value);

            var fieldItems = new FieldConfigCollection();
            foreach (var entry in dic)
            {
                var key = entry.Key;
                if (key != nameof(fieldItems.IsAnalysable))
                {
                    var fieldItem = new FieldConfig() { Name = entry.Key };
                    foreach (var setting in entry.Value as Dictionary<string, object>)
                    {
                        switch (setting.Key)
                        {
                            case "IsChecked":
                                bool.TryParse(setting.Value.ToString(), out bool isChecked);
                                break;
                            case nameof(FieldConfig.AnalysisName):
                                fieldItem.AnalysisName = setting.Value?.ToString();
                                break;
                            case "caption":
                                fieldItem.Caption = setting.Value.ToString();
                                break;
                            case "domain":
                                // Domains are cleared first so the saved list fully replaces any
                                // defaults; a null value, or one that is not a JSON object, leaves
                                // the field with no domains.
                                fieldItem.FieldDomains.Clear();
                                if (setting.Value != null)
                                {
                                    if (setting.Value as Dictionary<string, object> != null)
                                    {
                                        var domains = setting.Value as Dictionary<string, object>;
                                        foreach (var domainEntry in domains)
                                        {
                                            var fieldCategoryItem = FieldDomain.KeyValuePairToFieldCategory(domainEntry);
                                            fieldItem.FieldDomains.Add(fieldCategoryItem);
                                        }
                                    }
                                }
                                break;
                            default:
                                continue;
                        }
                    }
                    fieldItems.Add(fieldItem);
                }
                else
                {
                    bool.TryParse(entry.Value.ToString(), out bool result);
                    fieldItems.IsAnalysable = result;
                }
            }
            return fieldItems;
        }

    
        /// <summary>
        /// 保存为...
        /// </summary>
        /// <param name="destFileName"></param>
        public override void SaveAs(string destFileName)
        {
            // Any existing file is deleted, so the new database holds only the config table.
            if (File.Exists(destFileName))
            {
                File.Delete(destFileName);
            }

            SQLiteConnection.CreateFile(destFileName);
            using (var conn = new SQLiteConnection("Data Source=" + destFileName))
            {
                conn.Open();
                using (var command = conn.CreateCommand())
                {
                    command.CommandType = CommandType.Text;
                    // name is the primary key, so each property name can be inserted only once.
                    command.CommandText = "CREATE TABLE config(name TEXT NOT NULL,value TEXT,PRIMARY KEY (name));";
                    command.ExecuteNonQuery();


                    // 属性列表
                    var propertyInfos = GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
                    // All inserts share one transaction and one command whose two parameters are
                    // refilled for each row; nothing is committed unless every row is written.
                    using (var transaction = conn.BeginTransaction())
                    {
                        command.CommandText = "INSERT INTO config VALUES(@name,@value);";
                        var fieldParam = command.Parameters.Add("name", DbType.String);
                        var valueParam = command.Parameters.Add("value", DbType.String);
                        var xmlSerializer = new XmlSerializer();
                        var savedNames = new List<string>();

                        foreach (var propertyInfo in propertyInfos)
                        {
                            // Members marked ShallowCopy, such as Symbolizer, are never written. A
                            // name already written is skipped, so if reflection reports a name
                            // twice only the first occurrence is inserted and the primary key is
                            // not violated.
                            if (propertyInfo.GetCustomAttributes(typeof(ShallowCopy), true).Length == 0
                                && !savedNames.Contains(propertyInfo.Name))
                            {
                                if (propertyInfo.GetCustomAttributes(typeof(DotSpatialAttribute), true).Length != 0)
                                {
                                    //特殊属性
                                    fieldParam.Value = propertyInfo.Name;
                                    var value = propertyInfo.GetValue(this, null);
                                    // This XML text is what Open later deserializes and copies
                                    // into the existing objects.
                                    valueParam.Value = xmlSerializer.Serialize(value);
                                }
                                else
                                {
                                    fieldParam.Value = propertyInfo.Name;
                                    switch (propertyInfo.Name)
                                    {
                                        case nameof(FieldConfigs):
                                        case "FieldItems":
                                            // A null collection is stored as empty text, which
                                            // Open treats as nothing to load.
                                            if (FieldConfigs == null)
                                            {
                                                valueParam.Value = string.Empty;
                                            }
                                            else
                                            {
                                                valueParam.Value = SerializeFieldItems(FieldConfigs);
                                            }
                                            break;
                                        default:
                                            // Everything else is stored as ToString text, for
                                            // example True for a bool or 18 for an int, and Open
                                            // parses it back according to the property type.
                                            valueParam.Value = propertyInfo.GetValue(this, null).ToString();
                                            break;
                                    }
                                }
                                command.ExecuteNonQuery();
                                savedNames.Add(propertyInfo.Name);
                            }
                        }
                        transaction.Commit();
                    }
                }
            }

        }
        /// <summary>
        /// 获取投影信息
        /// </summary>
        /// <param name="layerPath"></param>
        /// <returns></returns>
        public override ProjectionClass GetProjection(string layerPath)
        {
            // Looks for a projection file next to the layer by swapping the extension, for example
            // roads.shp to roads.prj, and parses its WKT. Returns null when either the layer or
            // the .prj file is missing.
            ProjectionClass projection = null;
            if (File.Exists(layerPath))
            {
                var prjPath = Path.ChangeExtension(layerPath, ".prj");
                if (File.Exists(prjPath))
                {
                    projection = ProjectionClass.GetProjectionFromWkt(File.ReadAllText(prjPath));
                }
            }
            return projection;
        }

        #endregion
    }
}
