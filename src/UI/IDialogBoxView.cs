/*
 * Shows, advances or hides a dialog box. Show and Next take an avatar sprite and text, and each
 * call returns a promise.
 */
using Evtebex.Async;

using UnityEngine;

namespace Mars.UI
{
    public interface IDialogBoxView
    {
        IPromise Show(Sprite avatar, string text);
        IPromise Hide();
        IPromise Next(Sprite avatar, string text);
    }
}
