using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
namespace Lorvatra.Management
{
   /// <summary>
   /// Keeps JPEG pictures in a map's picture folder, one ".jpg" file per name.
   /// </summary>
   public class PictureManagement:BaseManagement
   {
       public PictureManagement(string directory)
           : base(directory)
       {

       }
       /// <summary>
       /// 获取图片名称集合
       /// </summary>
       public List<string> GetPictures()
       {
           var files = System.IO.Directory.GetFiles(this.Directory);
            // The extension test ignores case, and full paths are returned. Files ending in
            // ".jpeg" are not listed.
            return files.ToList().Where(x=>x.ToLower().EndsWith(".jpg")).ToList();
       }
       public  void AddPicture(Stream stream, string name)
       {
           string destName = string.Format("{0}\\{1}.jpg", this.Directory,name);
           // A picture with the same name is overwritten.
           using (FileStream fStream = File.Create(destName))
           {
               // The stream is copied from its start to its end, however few bytes each read
               // returns, so it must be seekable.
               stream.Seek(0, SeekOrigin.Begin);
               stream.CopyTo(fStream);
           }
   
       }
       /// <summary>
       /// 获取图片路径
       /// </summary>
       public  string GetPicture(string name)
       {
           // The path is returned even when the file does not exist.
           return string.Format("{0}\\{1}.jpg", this.Directory, name);
       }
   }
}
