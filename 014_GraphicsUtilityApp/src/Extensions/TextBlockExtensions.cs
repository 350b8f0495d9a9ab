/*
 * Measures text by shaping it with Avalonia's current text shaper. On top of that it shrinks a
 * font size until the longest word fits a given width.
 */
using Avalonia;
using Avalonia.Media;

namespace GraphicsUtility.App.Extensions;

public static class TextBlockExtensions
{
    public static Size CalculateTextSize(this string text, FontFamily fontFamily, double fontSize)
    {
        // The string is shaped into glyphs and then wrapped in a run with the same typeface and
        // size. The run's Size gives the rendered width and height.
        Avalonia.Media.TextFormatting.TextShaper textShaper = Avalonia.Media.TextFormatting.TextShaper.Current;
        var typeface = new Typeface(fontFamily);
        Avalonia.Media.TextFormatting.ShapedBuffer shapedBuffer = textShaper.ShapeText(text,
            new Avalonia.Media.TextFormatting.TextShaperOptions(typeface.GlyphTypeface, fontSize));

        var shapedTextRun = new Avalonia.Media.TextFormatting
            .ShapedTextRun(shapedBuffer, new Avalonia.Media.TextFormatting
                .GenericTextRunProperties(typeface, fontSize));

        return shapedTextRun.Size;
    }

    public static double CalculateStringWidthForBlockWidth(this string text, double parentWidth, FontFamily font,
        double startFontSize = 13)
    {
        // Only the longest word by character count is measured, since it is the widest piece that
        // cannot wrap. MaxBy takes the first such word on ties.
        string[] words = text.Split(" ");
        string maxlengthWord = words.MaxBy(s => s.Length) ?? string.Empty;
        if (string.IsNullOrWhiteSpace(maxlengthWord))
        {
            // Empty or all-space text keeps the starting size without any measuring.
            return startFontSize;
        }

        double fontSize = startFontSize;
        Size size = maxlengthWord.CalculateTextSize(font, fontSize);
        double wordWidth = size.Width;

        // Each step lowers the size by 0.1 and measures again. For example, a word 110 wide at 13
        // in a 100-wide parent steps through 12.9, 12.8 and so on until its width drops below 100.
        while (wordWidth >= parentWidth && fontSize - 0.1 > 0)
        {
            fontSize -= 0.1;
            size = maxlengthWord.CalculateTextSize(font, fontSize);
            wordWidth = size.Width;
        }

        return fontSize;
    }
}
