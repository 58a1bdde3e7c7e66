/*
 * Lists, opens and deletes the .soal analysis files kept directly in one working directory,
 * building each path as directory\name.soal. Every call reads the disk again, so each returned
 * AnalysisFile is a new object parsed from the file's current contents and nothing is cached
 * between calls.
 */
using System;
using System.IO;
using System.Collections.Generic;


namespace Lorvatra.Management
{
    /// <summary>
    /// 分析管理器，负责管理分析文件。
    /// </summary>
    public class AnalysisManagement : BaseManagement
    {
        public AnalysisManagement(string directory)
            : base(directory)
        {
  
        }
        /// <summary>
        /// 获取分析文件集合
        /// </summary>
        public List<AnalysisFile> GetAnalysisFiles()
        {
            List<AnalysisFile> list = new List<AnalysisFile>();
            string[] fileNames = System.IO.Directory.GetFiles(this.Directory);
            foreach (string fileName in fileNames)
            {
                // The suffix test is case-sensitive, and subfolders are not searched, so A.SOAL or
                // a file one level down is skipped.
                if (fileName.EndsWith(AnalysisFile.Extension))
                {
                    AnalysisFile analysisFile = new AnalysisFile(fileName);
                    list.Add(analysisFile);
                }
            }
            return list;
        }
        /// <summary>
        /// 获取分析文件
        /// </summary>
        public AnalysisFile GetAnalysisFile(string name)
        {
            AnalysisFile analysisFile = null;
            // Example: directory D:\h\analysis with name plan1 gives D:\h\analysis\plan1.soal.
            string fileName = string.Format("{0}\\{1}{2}", this.Directory, name, AnalysisFile.Extension);
            if (System.IO.File.Exists(fileName))
            {
                analysisFile = new AnalysisFile(fileName);
            }
            // Null tells the caller that no file of that name exists.
            return analysisFile;
        }
        /// <summary>
        /// 删除分析文件
        /// </summary>
        public void Remove(string name)
        {
            string fileName = string.Format("{0}\\{1}{2}", this.Directory, name, AnalysisFile.Extension);
            // Removing a name that has no file does nothing.
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
        }

    }
}
