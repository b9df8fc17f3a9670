/// <summary>
/// 场景之间传递的值
/// </summary>
public class G_Communication
{
    public static string strFrom;       // 从哪个场景进入: "index" 或 "main"
    public static string strReplayName; // 要重玩的关卡名, MainScene读取后清空
    public static string strFileName;   // 展览的产品名: "Product_<关卡名>"
}
