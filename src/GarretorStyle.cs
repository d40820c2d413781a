namespace RalmeNo
{
    /// <summary>
    /// 界面样式. The controls' Mystyle property holds it; nothing reads it yet.
    /// </summary>
    public class GarretorStyle
    {
    }
}
