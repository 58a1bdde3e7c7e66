/*
 * Wraps an analysis definition, a dictionary of named values, in an Analyzer. The constructor is
 * private, so the static GetAnalyzer is the only way to build one, and it keeps the definition as
 * given.
 */
using System.Collections.Generic;

namespace Lorvatra.Analysis
{
    /// <summary>
    /// 分析器：由分析文件（.soal）的 JSON 定义构建。
    /// </summary>
    public class Analyzer
    {
        private readonly Dictionary<string, object> _definition;

        private Analyzer(Dictionary<string, object> definition)
        {
            _definition = definition;
        }

        /// <summary>
        /// 由分析定义构建分析器
        /// </summary>
        /// <param name="definition">分析定义</param>
        public static Analyzer GetAnalyzer(Dictionary<string, object> definition)
        {
            return new Analyzer(definition);
        }
    }
}
