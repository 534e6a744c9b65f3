/*
 * Builds an Autofac container from the types marked with RegisterAttribute and resolves the LaTeX
 * action. It runs the action on a root whose child holds a Browser, a RawImage and a PointerUIGUI,
 * and loads the LaTeX given as the first argument. It pumps frames until the page loads, plus 100
 * more, then prints the LaTeX read back, saves the picture as formula.png and prints the texture
 * size.
 */
using System;
using System.IO;
using Autofac;
using RalvoRo;
using UnityEngine;
using UnityEngine.UI;
using ZenFulcrum.EmbeddedBrowser;

Application.dataPath = Path.Combine(AppContext.BaseDirectory, "../../../../src/Assets");
var builder = new ContainerBuilder();
RegisterAttribute.RegisterTypes(builder, typeof(IBrowserLaTexAction).Assembly);
var action = builder.Build().Resolve<IBrowserLaTexAction>();

var root = new GameObject();
var child = new GameObject();
child.transform.parent = root.transform;
var browser = child.AddComponent<Browser>();
var image = child.AddComponent<RawImage>();
image.rectTransform.rect = new Rect { width = 800, height = 600 };
child.AddComponent<PointerUIGUI>();

action.LoadLatex(root.transform, args[0]);
RunFrames(() => browser.IsLoaded);
RunFrames(() => false, 100);
string picture = null;
action.GetLatex(root.transform, Console.WriteLine);
action.GetBase64Picture(root.transform, base64 => picture = base64);
RunFrames(() => picture != null);
File.WriteAllBytes("formula.png", Convert.FromBase64String(picture));
Console.WriteLine(Path.GetFullPath("formula.png"));
Console.WriteLine("texture: " + image.texture.width + "x" + image.texture.height);

// The loop stops after the given number of frames even if done never turns true, so with 10 ms of
// sleep per frame the default 6000 waits at least a minute before giving up.
void RunFrames(Func<bool> done, int frames = 6000) {
    for (int frame = 0; frame < frames && !done(); frame++) MonoBehaviour.RunFrame();
}
