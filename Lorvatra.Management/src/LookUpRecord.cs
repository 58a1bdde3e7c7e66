/*
 * Holds one LookUp row, a layer name, a field name and a key string, which LookUpTable stores and
 * reads back. Each setter raises a change notification through Record.
 */
namespace Lorvatra.Management
{
    public class LookUpRecord : Record
    {
        #region Properties
        #region property layerName
        private string _layerName;

        /// <summary>
        /// 图层名称属性
        /// </summary>
        public string LayerName
        {
            get { return _layerName; }
            set
            {
                _layerName = value;
                this.OnPropertyChanged("LayerName");
            }
        }
        #endregion
        #region property fieldName
        
        private string _fieldName;
        /// <summary>
        /// 字段名称属性
        /// </summary>
        public string FieldName
        {
            get { return _fieldName; }
            set
            {
                _fieldName = value;
                this.OnPropertyChanged("FieldName");
            }
        }
        #endregion
        /// <summary>
        /// Key starts as an empty string rather than null, so a record added without setting it
        /// stores an empty key instead of NULL.
        /// </summary>
        private string _key=string.Empty;
        /// <summary>
        /// 键的属性值
        /// </summary>
        public string Key
        {
            get { return _key; }
            set
            {
                _key = value;
                this.OnPropertyChanged("Key");
            }
        }
        #endregion
    }
}
