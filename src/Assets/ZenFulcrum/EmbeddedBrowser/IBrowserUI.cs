/*
 * Declares the read-only mouseOver flag that browser UI components expose.
 */
namespace ZenFulcrum.EmbeddedBrowser {
    public interface IBrowserUI {
        bool mouseOver { get; }
    }
}
