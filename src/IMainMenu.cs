/*
 * Declares a main menu with show, hide, a campaign-starting event and a camera pivot Transform.
 */
using System;
using UnityEngine;

namespace Mars
{
    public interface IMainMenu
    {
        event Action CampaignStarting;
        void Show();
        void Hide();

        Transform CameraPivot { get; }
    }
}
