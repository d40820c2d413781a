using System.Drawing.Design;

namespace RalmeNo
{
    /// <summary>
    /// Editor named on Mystyle. Mystyle is not browsable, so no property grid opens it.
    /// </summary>
    public class GarretorUIStyleEditInterface : UITypeEditor
    {
    }
}
