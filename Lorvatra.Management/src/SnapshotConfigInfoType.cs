namespace Lorvatra.Management
{
    /// <summary>
    /// 快照配置输出信息类型
    /// </summary>
    public enum SnapshotConfigInfoType
    {
        /// <summary>
        /// 字段
        /// </summary>
        Text,
        /// <summary>
        /// 图片
        /// </summary>
        Picture,
        /// <summary>
        /// 比例尺
        /// </summary>
        Scale,
    }
}
