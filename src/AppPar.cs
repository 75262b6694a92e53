/// <summary>
/// Shared layout settings of the list pages.
/// </summary>
public static class AppPar
{
    /// <summary>
    /// Rows on one list page; UI_InputConfig always walks ten rows.
    /// </summary>
    public static int MaxPerPage = 10;
}
