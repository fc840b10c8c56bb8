/*
 * Promise-based victory dialog that can show, hide and reset, and can wait for one click.
 */
using Evtebex.Async;
using UnityEngine;
using UnityEngine.UI;

public interface IVictoryDialogBox
{
    IPromise Show();
    IPromise Hide();
    void Reset();
    IPromise WaitForClick();
}
