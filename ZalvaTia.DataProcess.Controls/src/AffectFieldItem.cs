using ZalvaTia.DataProcess.Configs;

namespace ZalvaTia.DataProcess.Controls
{
    /// <summary>
    /// Editing row for a field affected by a domain. Its domain list comes from the AffectFild's
    /// own domains, not from the field config's domains.
    /// </summary>
    public class AffectFieldItem : FieldDomainCollectionItem
    {
        private AffectFild _affectFild = null;
        public AffectFild AffectFild
        {
            get
            {
                return _affectFild;
            }
            set
            {
                _affectFild = value;
                OnPropertyChanged("AffectFild");
            }
        }

        public string FieldName
        {
            get
            {
                // Throws if AffectFild is null, unlike Caption below.
                return AffectFild.FieldName;
            }
            set
            {
                AffectFild.FieldName = value;
                OnPropertyChanged("FieldName");
            }
        }
        public string Caption
        {
            get
            {
                // Caption reads and writes the AffectFild's Error text, not a field caption.
                return AffectFild?.Error;
            }
            set
            {
                if (AffectFild != null)
                {
                    AffectFild.Error = value;
                }
                OnPropertyChanged("Caption");
            }
        }
        /// <summary>
        /// A null affectFild throws while evaluating the base call, before the body runs.
        /// </summary>
        public AffectFieldItem(FieldConfig fieldConfig, AffectFild affectFild)
        :base(fieldConfig,affectFild.FieldDomains)
        {
            _affectFild = affectFild;
        }
    }
}
