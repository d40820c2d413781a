// Stand-in for PLCAP.Module1 of the PLC control library: only the enums RalmeNo uses.
namespace PLCAP
{
    public static class Module1
    {
        public enum Bit_Type
        {
            Bit,
            RO,
            R1,
            BitIcon,
            BitIconEX
        }

        public enum _SetType
        {
            SetReset,
            Reset
        }

        /// <summary>
        /// 操作权限，由按键设计中的权限值转换而来
        /// </summary>
        public enum _User : short
        {
        }
    }
}
