using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
namespace Lorvatra.Management
{
   /// <summary>
   /// Keeps PDF documents in a map's document folder, one file per name.
   /// </summary>
   public class DocumentManagement:BaseManagement
   {
       public DocumentManagement(string directory)
           : base(directory)
       {

       }
       /// <summary>
       /// 获取图文资料集合
       /// </summary>
       public List<string> GetDocuments()
       {
           var files = System.IO.Directory.GetFiles(this.Directory);
           // The match ignores case, so ".PDF" files are listed too. Full paths are returned.
           return files.ToList().Where(x => x.ToLower().EndsWith(".pdf")).ToList();
       }
       /// <summary>
       /// 添加图文资料
       /// </summary>
       public  void AddDocument(Stream stream, string name)
       {
           string destName = string.Format("{0}\\{1}.pdf", this.Directory, name); 
           // File.Create overwrites an existing document of the same name.
           using (FileStream fStream = File.Create(destName))
           {
               // The whole stream is copied from its start, however few bytes each read returns,
               // so it must be seekable.
               stream.Seek(0, SeekOrigin.Begin);
               stream.CopyTo(fStream);
           }
   
       }
       /// <summary>
       /// 获取图文资料
       /// </summary>
       public  string GetDocument(string name)
       {
           // The path is returned whether or not the file exists.
           return string.Format("{0}\\{1}.pdf", this.Directory, name);
       }
   }
}
