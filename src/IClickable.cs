/*
 * Declares a clickable object with its Transform, a bool-returning OnClick and a promise for
 * awaiting a click.
 */
using Evtebex.Async;
using UnityEngine;

namespace Mars
{
    public interface IClickable
    {
        Transform Transform { get; }

        bool OnClick();

        IPromise WaitForClick();
    }
}
