using System;
using UnityEngine;

public class PopupMessageBase
{
    /// <summary>
    /// What a popup shows, and what its buttons do. Either action may be null.
    /// </summary>
    public class PopupInfo
    {
        public string title;
        public string message;
        public string buttonText;
        public PopupWindowContainer.PopupIDs id;
        public Action onConfirm;
        public Action onCancel;

        public PopupInfo(string title, Texture2D image, string message, string buttonText, PopupWindowContainer.PopupIDs id, Action onConfirm, Action onCancel)
        {
            this.title = title;
            this.message = message;
            this.buttonText = buttonText;
            this.id = id;
            this.onConfirm = onConfirm;
            this.onCancel = onCancel;
        }
    }
}
