/*
 * Shared cross and hand cursors, each created once by parsing an Avalonia standard cursor type
 * name.
 */
using Avalonia.Input;

namespace GraphicsUtility.App.Constants;

public static class CursorConstants
{
    public static readonly Cursor CrossCursor = Avalonia.Input.Cursor.Parse("Cross");

    public static readonly Cursor HandCursor = Avalonia.Input.Cursor.Parse("Hand");
}
