using System;
using System.IO;
using System.Collections.Generic;

namespace Lorvatra.Management
{
    public class AnalysisResultManagement : BaseManagement
    {
        public AnalysisResultManagement(string directory)
            : base(directory)
        {

        }

        public List<AnalysisResultDatabase> GetAnalysisResults()
        {
            List<AnalysisResultDatabase> list = new List<AnalysisResultDatabase>();
            string[] fileNames = System.IO.Directory.GetFiles(this.Directory);
            foreach (string fileName in fileNames)
            {
                if (fileName.EndsWith(AnalysisResultDatabase.Extension))
                {
                    AnalysisResultDatabase database = new AnalysisResultDatabase(fileName);
                    list.Add(database);
                }
            }
            return list;
        }
        public AnalysisResultDatabase GetAnalysisResult(string name)
        {
            AnalysisResultDatabase database = null;
            DirectoryInfo info = new DirectoryInfo(this.Directory);
            string mapName=info.Parent.Name;

            string fileName = string.Format("{0}\\{1}@{2}{3}", this.Directory, name,mapName, AnalysisResultDatabase.Extension);
            if (System.IO.File.Exists(fileName))
            {
                database = new AnalysisResultDatabase(fileName);
            }
            return database;
        }
        public void Remove(string name)
        {
            string fileName = string.Format("{0}\\{1}@{2}{3}", this.Directory, name, new DirectoryInfo(this.Directory).Parent.Name, AnalysisResultDatabase.Extension);
            // File.Delete raises no error when the file is absent, so removing an unknown name is
            // silent.
            File.Delete(fileName);
        }


    }
}
