/*
 * Declares registration of an Action to run on completion.
 */
using System;

namespace Mars
{
    public interface ICompleteCallback
    {
        void OnComplete(Action callback);
    }
}
