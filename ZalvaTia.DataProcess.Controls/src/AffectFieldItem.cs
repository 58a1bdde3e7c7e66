using ZalvaTia.DataProcess.Configs;

namespace ZalvaTia.DataProcess.Controls
{
    /// <summary>
    /// Editing row for a field affected by a domain. Its domain list comes from the AffectField's
    /// own domains, not from the field config's domains.
    /// </summary>
    public class AffectFieldItem : FieldDomainCollectionItem
    {
        private AffectField _affectField = null;
        public AffectField AffectField
        {
            get
            {
                return _affectField;
            }
            set
            {
                _affectField = value;
                OnPropertyChanged("AffectField");
            }
        }

        public string FieldName
        {
            get
            {
                // Throws if AffectField is null, unlike Caption below.
                return AffectField.FieldName;
            }
            set
            {
                AffectField.FieldName = value;
                OnPropertyChanged("FieldName");
            }
        }
        public string Caption
        {
            get
            {
                // Caption reads and writes the AffectField's Error text, not a field caption.
                return AffectField?.Error;
            }
            set
            {
                if (AffectField != null)
                {
                    AffectField.Error = value;
                }
                OnPropertyChanged("Caption");
            }
        }
        /// <summary>
        /// A null affectField throws while evaluating the base call, before the body runs.
        /// </summary>
        public AffectFieldItem(FieldConfig fieldConfig, AffectField affectField)
        :base(fieldConfig,affectField.FieldDomains)
        {
            _affectField = affectField;
        }
    }
}
