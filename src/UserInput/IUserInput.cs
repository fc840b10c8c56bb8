/*
 * Input toggling and camera locking, plus a SceneTouched event that implementations raise.
 */
namespace Mars.UserInput
{
    using System;
    using UnityEngine;
    using UnityEngine.EventSystems;

    public interface IUserInput
    {
        void Enable();
        void Disable();

        void LockCamera();
        void UnlockCamera();

        event Action SceneTouched;
    }
}
