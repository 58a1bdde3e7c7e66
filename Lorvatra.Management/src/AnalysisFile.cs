/*
 * Wraps one .soal analysis file. When the file exists at construction, its JSON text is read as a
 * string-keyed dictionary and handed to Analyzer.GetAnalyzer, which rebuilds the analyzer. ReName
 * moves the file within its folder and then points FileName at the new path, so a later rename
 * starts from the moved file.
 */
using System.Collections.Generic;
using System.IO;

namespace Lorvatra.Management
{
    public class AnalysisFile : BaseFile
    {
        /// <summary>
        /// Suffix that AnalysisManagement uses both to pick analysis files out of a folder and to
        /// build their paths.
        /// </summary>
        public const string Extension = ".soal";
        private Lorvatra.Analysis.Analyzer _analyzer;
        public Lorvatra.Analysis.Analyzer Analyzer
        {
            get { return _analyzer; }
            set { _analyzer = value; }
        }
        private System.Web.Script.Serialization.JavaScriptSerializer _js;
        public AnalysisFile(string fileName)
            : base(fileName)
        {

            _js = new System.Web.Script.Serialization.JavaScriptSerializer();
            // A missing file is not an error here; Analyzer is simply left null.
            if (System.IO.File.Exists(fileName))
            {
                string json = System.IO.File.ReadAllText(fileName);
                Dictionary<string, object> dictionary = (Dictionary<string, object>)_js.Deserialize(json, typeof(Dictionary<string, object>));
                Analyzer = Lorvatra.Analysis.Analyzer.GetAnalyzer(dictionary);
            }
        }
        public override bool ReName(string destName)
        {
            string directory = Path.GetDirectoryName(this.FileName);
            // Example: FileName D:\h\analysis\a.soal with destName b gives D:\h\analysis\b.soal.
            // The extension is always appended, so a destName that already ends in .soal gets it
            // twice.
            string destFileName = string.Format("{0}\\{1}{2}", directory, destName, AnalysisFile.Extension);
            File.Move(this.FileName, destFileName);
            // FileName changes only after File.Move succeeds, so if the move throws, the object
            // still names the old file.
            this.FileName = destFileName;
            return true;
        }
    }
}
