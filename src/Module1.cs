/*
 * Placeholder for the helper behind which the code hides its own strings: it hands back the text
 * that it is given.
 */
namespace Obsalin;

/// <summary>Helpers that the settings' defaults call.</summary>
public static class Module1
{
    /// <summary>Placeholder: hands back <paramref name="text"/>.</summary>
    public static string SERT(string text, int key) => text;
}
