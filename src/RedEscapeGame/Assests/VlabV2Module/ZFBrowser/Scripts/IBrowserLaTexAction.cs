/*
 * Declares loading LaTeX under a root transform, and returning its text or a base64 picture
 * through callbacks.
 */
using System;
using UnityEngine;

namespace RalvoRo
{
    public interface IBrowserLaTexAction
    {
        void LoadLatex(Transform root, string latex);

        void GetLatex(Transform root, Action<string> callback);

        void GetBase64Picture(Transform root, Action<string> callback);
    }
}
