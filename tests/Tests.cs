/*
 * Drives the LaTeX action, and the pointer and cursor components, on stub game objects, advancing
 * them with MonoBehaviour.RunFrame while the Browser stub loads pages in a local Chromium.
 * Parallel test runs are turned off because the frame loop's coroutine list is static and shared
 * by every test.
 */
using System;
using System.IO;
using Autofac;
using RalvoRo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZenFulcrum.EmbeddedBrowser;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LaTexActionTests {
    /// <summary>
    /// xUnit builds a new instance of this class for each test, so each test gets its own root.
    /// </summary>
    private readonly GameObject root = new GameObject();
    private readonly IBrowserLaTexAction action;

    public LaTexActionTests() {
        Application.dataPath = Path.Combine(AppContext.BaseDirectory, "../../../../src/Assets");
        var builder = new ContainerBuilder();
        RegisterAttribute.RegisterTypes(builder, typeof(IBrowserLaTexAction).Assembly);
        action = builder.Build().Resolve<IBrowserLaTexAction>();
    }

    private void LoadFormula(string latex) {
        var browser = root.AddComponent<Browser>();
        action.LoadLatex(root.transform, latex);
        // Waits for the page, then runs 50 more frames, which take at least half a second at 10 ms
        // of sleep each.
        RunFrames(() => browser.IsLoaded);
        RunFrames(() => false, 50);
    }

    private static void RunFrames(Func<bool> done, int frames = 6000) {
        for (int frame = 0; frame < frames && !done(); frame++) MonoBehaviour.RunFrame();
    }

    [Fact]
    public void LoadedFormulaComesBackFromGetLatex() {
        LoadFormula(@"\frac{a}{b}");
        string latex = null;
        action.GetLatex(root.transform, text => latex = text);
        // No frames run after GetLatex, so this test expects the callback to run before GetLatex
        // returns.
        Assert.Equal(@"\frac{a}{b}", latex);
    }

    [Fact]
    public void PictureIsBase64Png() {
        LoadFormula("x^2");
        string picture = null;
        action.GetBase64Picture(root.transform, base64 => picture = base64);
        RunFrames(() => picture != null);
        // The bytes 137, 80, 78 and 71 open the PNG signature: 0x89 followed by the letters PNG.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, Convert.FromBase64String(picture)[..4]);
    }

    [Fact]
    public void RootWithoutBrowserNeverCallsBack() {
        action.LoadLatex(root.transform, "x");
        action.GetLatex(root.transform, _ => Assert.Fail());
        action.GetBase64Picture(root.transform, _ => Assert.Fail());
        // root has no Browser in this test, and either callback fails the test if it runs within
        // these 20 frames.
        RunFrames(() => false, 20);
    }
}

public class GuiTests {
    [Fact]
    public void PointerUIGUITextureFollowsRect() {
        var gameObject = new GameObject();
        gameObject.AddComponent<Browser>();
        var image = gameObject.AddComponent<RawImage>();
        image.rectTransform.rect = new Rect { width = 300, height = 200 };
        var ui = gameObject.AddComponent<PointerUIGUI>();
        MonoBehaviour.RunFrame();
        Assert.Equal((300, 200), (image.texture.width, image.texture.height));
        // An empty rect, 0 by 0, must leave the texture null after the next frame.
        image.rectTransform.rect = new Rect();
        MonoBehaviour.RunFrame();
        Assert.Null(image.texture);
        ui.OnPointerEnter(null);
        Assert.True(ui.mouseOver);
        ui.OnPointerExit(null);
        Assert.False(ui.mouseOver);
        ui.OnPointerDown(null);
        Assert.True(ui.mouseOver);
    }

    /// <summary>
    /// Marking the test itself Obsolete keeps the compiler from warning about Obsolete members it
    /// uses.
    /// </summary>
    [Fact, Obsolete]
    public void GUIBrowserUIFindsBrowserInParent() {
        var parent = new GameObject();
        parent.AddComponent<Browser>();
        var child = new GameObject();
        child.transform.parent = parent.transform;
        var image = child.AddComponent<RawImage>();
        image.rectTransform.rect = new Rect { width = 400, height = 100 };
        child.AddComponent<GUIBrowserUI>();
        MonoBehaviour.RunFrame();
        Assert.Equal((400, 100), (image.texture.width, image.texture.height));
    }

    private class CountingCursor : CursorRendererBase {
        public int renders;
        protected override void render() => renders++;
    }

    [Fact]
    public void CursorRendersOnEnableThenEachFrameUntilDisabled() {
        var cursor = new GameObject().AddComponent<CountingCursor>();
        // The test expects 1 before any frame, because AddComponent sends Awake and OnEnable at
        // once; each RunFrame then adds one render, and none are added after disabling.
        Assert.Equal(1, cursor.renders);
        MonoBehaviour.RunFrame();
        Assert.Equal(2, cursor.renders);
        cursor.enabled = false;
        MonoBehaviour.RunFrame();
        Assert.Equal(2, cursor.renders);
    }
}
