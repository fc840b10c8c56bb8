/*
 * Shows a panel with a text label and calls back when its close button is clicked. Awake finds the
 * label and hides the panel. The two Show methods fill in the label, store the callback and
 * activate the panel. ClickButtonClose then hides the panel and runs the stored callback.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

namespace Mars.UI
{
    public class UIDialogWindow : MonoBehaviour
    {
        private Text LabelText;
        private Action ButtonCloseAction;
        /// <summary>
        /// Set in OnDestroy, so later Show calls return without touching the destroyed label or
        /// object.
        /// </summary>
        private bool IsDestroyed;
        
        public void ClickButtonClose()
        {
            Hide();
            // Hide runs first, so the callback always sees the panel already inactive.
            ButtonCloseAction();
        }

        public void ShowMissionFailed(String text, Action buttonAction)
        {
            if (IsDestroyed) return;
            
            LabelText.text = text;
            ButtonCloseAction = buttonAction;
            gameObject.SetActive(true);
        }
        
        public void ShowMissionCompleted(String text, Action buttonAction)
        {
            if (IsDestroyed) return;
            
            LabelText.text = text;
            ButtonCloseAction = buttonAction;
            gameObject.SetActive(true);
        }

        private void Hide()
        {
            gameObject.SetActive(false);
        }

        private void Awake()
        {
            LabelText = GetComponentInChildren<Text>();
            gameObject.SetActive(false);
        }

        private void OnDestroy()
        {
            IsDestroyed = true;
        }
    }
}
