// Stand-in for the language enum of the PLC control library PLCAP.
namespace PLCAP.Language
{
    public enum LanguageEnum
    {
        Chinese = 0,
        English = 1
    }
}
