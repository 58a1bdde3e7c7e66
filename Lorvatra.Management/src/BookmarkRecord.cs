/*
 * Holds one bookmark as BookMarkTable stores it: a name and a group that together identify it,
 * four extent values, SelectedFeatures as string-keyed lists of integers, and LayersVisibility as
 * string-keyed flags. Each setter stores the value and then raises a change notification through
 * the base Record, so bound views follow edits.
 */
using System.Collections.Generic;
namespace Lorvatra.Management
{
    public class BookmarkRecord : Record
    {
        private string _name;

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                this.OnPropertyChanged("Name");
            }
        }
        private string _groupName;

        public string GroupName
        {
            get { return _groupName; }
            set
            {
                _groupName = value;
                this.OnPropertyChanged("GroupName");
            }
        }

        /// <summary>
        /// The four extent values are kept as given; nothing enforces that a min value is below its
        /// max value.
        /// </summary>
        private double _minX;

        public double MinX
        {
            get { return _minX; }
            set
            {
                _minX = value;
                this.OnPropertyChanged("MinX");
            }
        }
     
        private double _minY;
         
        public double MinY
        {
            get { return _minY; }
            set 
            { 
                _minY = value; 
                this.OnPropertyChanged("MinY"); 
            }
        }
        
        private double _maxX;

        public double MaxX
        {
            get { return _maxX; }
            set 
            { 
                _maxX = value;
                this.OnPropertyChanged("MaxX"); 
            }
        }
        
        private double _maxY;

        public double MaxY
        {
            get { return _maxY; }
            set
            {
                _maxY = value;
                this.OnPropertyChanged("MaxY");
            }
        }
         
        /// <summary>
        /// Replacing the whole dictionary raises a notification, but adding entries to the existing
        /// dictionary does not.
        /// </summary>
        private Dictionary<string, List<int>> _selectedFeatures;

        public Dictionary<string, List<int>> SelectedFeatures
        {
            get { return _selectedFeatures; }
            set
            {
                _selectedFeatures = value;
                this.OnPropertyChanged("SelectedFeatures");
            }
        }
        private Dictionary<string, bool> _layersVisibility;

        public Dictionary<string, bool> LayersVisibility
        {
            get { return _layersVisibility; }
            set 
            { 
                _layersVisibility = value;
                this.OnPropertyChanged("LayersVisibility"); 
            }
        }
        /// <summary>
        /// Both dictionaries start empty, so a new record serializes them as {} rather than null.
        /// </summary>
        public BookmarkRecord()
        {
            this.SelectedFeatures = new Dictionary<string, List<int>>();
            this.LayersVisibility = new Dictionary<string, bool>();
        }

    }
}
