namespace RDS.EnumType
{
    /// <summary>
    /// 安装位置信息来源
    /// </summary>
    
    public enum mountPosSource
    {
        None    = 0,    // 无
        config  = 1,    // 用户配置
        system  = 2,    // 系统标定
    }
}
