namespace RalmeNo
{
    /// <summary>
    /// Controls whose captions follow a language: num is the language (0-中文，1-英语).
    /// </summary>
    public interface garretorUIInterface
    {
        void SetMyStyle(int num);
    }
}
