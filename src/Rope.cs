/*
 * Builds a physics rope from pooled joints: a root joint at this transform, a chain of child
 * joints, and an end body that can be swapped for an attached Rigidbody. Each joint's connected
 * body is the next link down, so the chain runs root, first child, further children, last child,
 * end. Links are added or removed one at a time just below the root. Each step is animated by
 * sliding the root half a link over 0.2 seconds before the joint links change.
 */
using System;
using DaikonForge.Tween;
using Mars.Effects;
using Evtebex.Async;
using Evtebex.Utils;
using UnityEngine;

namespace Mars
{
    public class Rope : MonoBehaviour
    {
        private const float ChainSize = 0.5f;
        private const float ChainMoveDuration = 0.2f;
        IResourceManager ResourceManager;

        float RootOffsetY;
        ConfigurableJoint RootChain;
        ConfigurableJoint FirstChild;
        ConfigurableJoint LastChild;
        Rigidbody AttachedRigidbody;

        private void Awake()
        {
            ResourceManager = CompositionRoot.GetResourceManager();

            RootChain = ResourceManager.GetFromPool<RopeChains, ConfigurableJoint>(RopeChains.Root);
            RootChain.transform.SetParent(transform, false);
            RootChain.transform.localPosition = Vector3.zero;

            FirstChild = ResourceManager.GetFromPool<RopeChains, ConfigurableJoint>(RopeChains.Child);
            // Links hang downward half a unit apart: the first child sits 0.5 below this transform
            // and the end body 1.0 below.
            FirstChild.transform.position = transform.position + new Vector3(0f, -ChainSize, 0f);
            // With one child, the first and last child are the same joint. LastChild stays fixed
            // while new links are added above it.
            LastChild = FirstChild;

            var end = ResourceManager.GetFromPool<RopeChains, Rigidbody>(RopeChains.End);
            end.transform.position = transform.position + new Vector3(0f, -ChainSize * 2, 0f);

            RootChain.connectedBody = FirstChild.rigidbody;
            FirstChild.connectedBody = end;
        }

        void Start()
        {
        }

        void Update()
        {
            // Keyboard test hooks: key 0 adds five links and key 1 removes ten.
            if (Input.GetKeyDown(KeyCode.Alpha0))
            {
                AddChainsAnimated(5).Done(() =>
                    {
                        Debug.Log("Adding complete");
                    });
            }

            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                RemoveChainsAnimated(10).Done(() =>
                    {
                        Debug.Log("Removing complete");
                    });
            }
        }

        public void Attach(Rigidbody rigidbody)
        {
            // Hides the current end body and hangs the given body from the last link instead.
            LastChild.connectedBody.gameObject.SetActive(false);
            LastChild.connectedBody = rigidbody;
        }

        public IPromise AddChainsAnimated(int count)
        {
            if (count <= 0)
            {
                throw new ArgumentException();
            }

            var promise = AddChainAnimated();
            // Chains the steps through Then, so each starts after the previous one finishes. Five
            // links take one first step plus four chained ones, about 1 second in all.
            for (int i = 0; i < count - 1; i++)
            {
                promise = promise.Then(AddChainAnimated);
            }
            return promise;
        }

        public IPromise RemoveChainsAnimated(int count)
        {
            if (count <= 0)
            {
                throw new ArgumentException();
            }

            var promise = RemoveChainAnimated();
            for (int i = 0; i < count - 1; i++)
            {
                promise = promise.Then(RemoveChainAnimated);
            }
            return promise;
        }

        public IPromise RemoveChainAnimated()
        {
            var deferred = new Deferred();
            // When only one child remains, the promise resolves at once without animating, so the
            // rope never drops below one link.
            if (FirstChild == LastChild)
            {
                return deferred.Resolve();
            }
            var sequence = new Tween<float>()
                .SetAutoCleanup(true)
                .SetDuration(ChainMoveDuration)
                .SetStartValue(0f)
                .SetEndValue(1f)
                .OnExecute((value) =>
                {
                    float y = Mathf.Lerp(0f, ChainSize, value);
                    RootChain.transform.localPosition = new Vector3(0, y, 0);
                })
                .OnCompleted((t) =>
                {
                    // Snaps the root back to rest in the same callback that unlinks the first
                    // child, then resolves so a chained next step can begin.
                    RootChain.transform.localPosition = Vector3.zero;
                    RemoveChain();
                    deferred.Resolve();
                })
                .Play();

            return deferred;
        }

        public IPromise AddChainAnimated()
        {
            var deferred = new Deferred();
            var sequence = new Tween<float>()
                .SetAutoCleanup(true)
                .SetDuration(ChainMoveDuration)
                .SetStartValue(0f)
                .SetEndValue(1f)
                .OnExecute((value) =>
                {
                    float y = Mathf.Lerp(0f, -ChainSize, value);
                    RootChain.transform.localPosition = new Vector3(0, y, 0);
                })
                .OnCompleted((t) =>
                {
                    RootChain.transform.localPosition = Vector3.zero;
                    AddChain();
                    deferred.Resolve();
                })
                .Play();
            return deferred;
        }

        private void AddChain()
        {
            var newChild = ResourceManager.GetFromPool<RopeChains, ConfigurableJoint>(RopeChains.Child);
            newChild.transform.position = transform.position + new Vector3(0f, -ChainSize, 0f);
            // Inserts the new link between the root and the old first child, at the first link's
            // starting position.
            newChild.connectedBody = FirstChild.rigidbody;
            RootChain.connectedBody = newChild.rigidbody;
            FirstChild = newChild;
        }

        private void RemoveChain()
        {
            var newChild = FirstChild.connectedBody;
            if (newChild == LastChild)
            {
                return;
            }
            RootChain.connectedBody = newChild;
            // Detaches and hides the removed joint, then takes the joint on the next body as the
            // new first child.
            FirstChild.connectedBody = null;
            FirstChild.gameObject.SetActive(false);
            FirstChild = newChild.GetComponent<ConfigurableJoint>();
        }

    }
}
