/*
 * Wraps Unity AsyncOperation and WWW requests as promises, and each has an overload that also
 * takes a float timeout.
 */
using Evtebex.Async;
using UnityEngine;

public interface IAsyncOperationWrapper
{
    IPromise WaitForAsyncOperation(AsyncOperation operation);
    IPromise WaitForAsyncOperation(AsyncOperation operation, float timeOut);
    IPromise WaitForAsyncOperation(WWW operation);
    IPromise WaitForAsyncOperation(WWW operation, float timeOut);
}
