namespace CyteLio.Model
{
    /// <summary>
    /// Where messages about a job are reported.
    /// </summary>
    public interface IFeedback
    {
        void LogMessage(string msg);
        void ShowStatusMessage(string msg);
    }
}
