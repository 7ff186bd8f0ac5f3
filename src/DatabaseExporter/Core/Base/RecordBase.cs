using Util;

namespace DatabaseExporter.Core.Base
{
    /// <summary>
    /// 每行数据
    /// </summary>
    public abstract class RecordBase
    {
        /// <summary>
        /// 读取数据
        /// </summary>
        /// <param name="source"></param>
        public abstract void Read(DataSerializer source);
    }
}
