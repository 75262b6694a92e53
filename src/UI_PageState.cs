/*
 * Holds static page-navigation state shared across the program: the current page, the page before
 * it and the one before a message box, the game list mode (Offline at start), and flags for
 * matching, running and page switching.
 */
using UnityEngine;

public static class UI_PageState
{
    public enum GameListMode
    {
        Online,
        Offline,
        CraetRoom,
        JoinRoomByMatch,
        Help,
        FunctionMenu,
        SeachKeyBoard,
        FristChar
    }

    public enum PageState
    {
        None,
        Login,
        SetWifi,
        GameList,
        Server,
        Room,
        Pwd,
        MsgBox
    }

    public static UI_PageState.PageState curPage;
    public static UI_PageState.PageState prePage;
    public static UI_PageState.PageState prePageMsgBox;
    public static UI_PageState.GameListMode gameListMode = UI_PageState.GameListMode.Offline;
    public static bool isMatching = false;
    public static bool isRunning = false;
    public static bool isSwitchingPages = false;
}
