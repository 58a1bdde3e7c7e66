/*
 * Holds the Map row of a config database: the solution path, a name derived from that path, and a
 * thumbnail as raw bytes. Setting ProjectPath also resets Name, which has a protected setter, so
 * the two stay in step.
 */
using System.IO;

namespace Lorvatra.Management
{
    public class ProjectRecord : Record
    {
        #region project path
        private string _soluPath;

       /// <summary>
       /// 项目路径
       /// </summary>
        public string ProjectPath
        {
            get { return _soluPath; }
            set 
            { 
                _soluPath = value;
                // Example: D:\proj\city.proj gives Name city, and a null path gives a null Name.
                this.Name = Path.GetFileNameWithoutExtension(this.ProjectPath);
                this.OnPropertyChanged("ProjectPath");
            }
        }
         #endregion

        #region name
        private string _name;

        public string Name
        {
            get { return _name; }
            protected set
            {
                _name = value;
                this.OnPropertyChanged("Name");
            }
        }
        #endregion
        #region thumbnail buffer
        private byte[] _thumbnailBuffer;
        /// <summary>
        /// 缩略图二进制流
        /// </summary>
        public byte[] ThumbnailBuffer
        {
            get { return _thumbnailBuffer; }
            // Unlike the other properties, setting the thumbnail raises no change notification.
            set
            {
                _thumbnailBuffer = value;
            }
        }
	    #endregion
    }
}
