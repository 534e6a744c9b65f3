/*
 * Declares an empty static class in the promises namespace, with no methods.
 */
namespace ZenFulcrum.EmbeddedBrowser.Promises {
    public static class EnumerableExt {
    }
}
