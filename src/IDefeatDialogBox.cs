/*
 * Promise-based defeat dialog that can show, hide and reset, with separate waits for menu and
 * restart clicks.
 */
using Evtebex.Async;

using UnityEngine;
using UnityEngine.UI;

public interface IDefeatDialogBox
{
    IPromise Show();
    IPromise Hide();
    void Reset();
    IPromise WaitForMenuClick();
    IPromise WaitForRestartClick();
}
