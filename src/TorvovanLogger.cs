/// <summary>
/// Older name of the log, kept for its callers; it hands on to HhhLogger.
/// </summary>
public static class TorvovanLogger
{
    public static void Log(string msg)
    {
        HhhLogger.Log(msg);
    }
}
