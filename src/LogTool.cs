using UnityEngine;
/*
* 脚本名：LogTool
* 脚本描述：用于输出控制台日志调试信息
* 添加方式：LogTool.Log();  //打印普通日志
            LogTool.LogWarning();  //打印黄色警告日志
            LogTool.LogError();  //打印红色错误日志
*/
public class LogTool
{
    /// <summary>
    /// When false, all three methods log nothing.
    /// </summary>
    private static bool UseLog = true; //是否启用日志，游戏正式发行时修改为false，防止对性能造成影响
    /// <summary>
    /// 输出普通日志
    /// </summary>
    /// <param name="info">需要输出的日志</param>
    public static void Log(string info)
    {
        if (UseLog) Debug.Log("[LogTool]" + info);
    }
    /// <summary>
    /// 输出黄色的警告日志
    /// </summary>
    /// <param name="WarningInfo">需要输出的警告日志</param>
    public static void LogWarning(string WarningInfo)
    {
        if (UseLog) Debug.LogWarning("[LogTool]" + WarningInfo);
    }
    /// <summary>
    /// 输出红色的错误日志
    /// </summary>
    /// <param name="ErrorInfo">需要输出的错误日志</param>
    public static void LogError(string ErrorInfo)
    {
        if (UseLog) Debug.LogError("[LogTool]" + ErrorInfo);
    }
}
