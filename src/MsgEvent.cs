/*
 * Holds static string IDs for messages: mouse down, drag and up, input mask open and close,
 * showing the level panel, starting a level, completion, closing the tips panel and refreshing
 * gold.
 */
using UnityEngine;

public class MsgEvent {

    public static string MsgMouseDown = "000001";
    public static string MsgMouseDrag = "000002";
    public static string MsgMouseUp = "000003";
    public static string MsgInputMaskOpen = "000010";
    public static string MsgInputMaskClose = "000011";
    public static string MsgUIShowLevelPanel = "100001";
    public static string MsgUIStartLevel = "100002";

    public static string MsgComplete = "100003";

    public static string MsgCloseTipsPanel = "2000001";

    public static string MsgReflashGold = "2000002";
}
