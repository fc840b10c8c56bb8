/*
 * Dismissable dialog panel: Initialize places it under a parent, sets its text and stores a hide
 * callback. Show and Hide toggle the object and IsShown, and any pointer press on the panel hides
 * it and then runs the callback.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Mars.UI
{
    public class DialogView : MonoBehaviour, IPointerDownHandler
    {
        public bool IsShown { get; private set; }
        private Text MainText;
        private Action OnHide;

        private void Awake()
        {
            MainText = GetComponentInChildren<Text>();
        }

        public void Initialize(Transform parent, string text, Action onHide)
        {
            transform.SetParent(parent, false);
            MainText.text = text;
            OnHide = onHide;
        }

        public void Show()
        {
            gameObject.SetActive(true);
            IsShown = true;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            IsShown = false;
        }

        /// <summary>
        /// Hide runs first, so IsShown is already false inside the callback; Initialize must have
        /// been called before, or OnHide is null.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            Hide();
            OnHide();
        }
    }
}
