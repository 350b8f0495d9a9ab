/*
 * Message-bus payload: an archive could not be added, or was added with a fault worth a
 * notification; a caption and a text.
 */
namespace GraphicsUtility.App.Models;

public record ErrorAddingArchiveDeviceArgs(string Caption, string Text);
