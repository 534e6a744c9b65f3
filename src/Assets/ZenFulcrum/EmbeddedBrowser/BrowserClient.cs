/*
 * Declares an empty BrowserClient class with no members.
 */
namespace ZenFulcrum.EmbeddedBrowser {
    public class BrowserClient {}
}
