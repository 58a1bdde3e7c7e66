namespace ZalvaTia.Resources
{
    /// <summary>
    /// 可复制对象接口
    /// </summary>
    public interface IBaseCopy
    {
        /// <summary>
        /// 复制当前对象
        /// </summary>
        object Clone();
    }
}
