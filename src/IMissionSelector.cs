/*
 * Declares a mission selector with show, hide, a cancel event and a camera pivot Transform.
 */
using System;
using UnityEngine;

namespace Mars
{
	public interface IMissionSelector
	{
        event Action Canceled;

		void Show();
        void Hide();

		Transform CameraPivot { get; }
    }
}
