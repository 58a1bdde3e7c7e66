namespace ZalvaTia.DataProcess.Configs
{
    /// <summary>
    /// 投影信息
    /// </summary>
    public class ProjectionClass
    {
        /// <summary>
        /// 投影的 WKT 文本
        /// </summary>
        public string Wkt { get; private set; }

        /// <summary>
        /// 由 WKT（.prj 文件内容）得到投影
        /// </summary>
        public static ProjectionClass GetProjectionFromWkt(string wkt)
        {
            return new ProjectionClass { Wkt = wkt };
        }
    }
}
