using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one popup at a time on this object, hidden while none shows, and queues the rest.
/// </summary>
public class PopupWindowUI : MonoBehaviour
{
    public static PopupWindowUI instance;
    public Text title;
    public Text message;
    public Text buttonText;
    public GameObject cancelButton;

    private PopupMessageBase.PopupInfo current;
    private Queue<PopupMessageBase.PopupInfo> queue = new Queue<PopupMessageBase.PopupInfo>();

    void Awake()
    {
        instance = this;
        gameObject.SetActive(false);
    }

    public void PopupOrQueue(PopupMessageBase.PopupInfo info)
    {
        if (current == null)
        {
            Show(info);
        }
        else
        {
            queue.Enqueue(info);
        }
    }

    void Show(PopupMessageBase.PopupInfo info)
    {
        current = info;
        title.text = info.title;
        message.text = info.message;
        buttonText.text = info.buttonText;
        cancelButton.SetActive(info.id != PopupWindowContainer.PopupIDs.SingleOption);
        gameObject.SetActive(true);
    }

    // Wired to the OK button.
    public void OkClicked()
    {
        Close(current.onConfirm);
    }

    // Wired to the cancel button.
    public void CancelClicked()
    {
        Close(current.onCancel);
    }

    void Close(Action action)
    {
        PopupMessageBase.PopupInfo info = current;
        if (action != null)
        {
            action();
        }
        // An action that closed this popup itself, as StartBuff does, leaves the next one showing.
        if (current == info)
        {
            PopupCancelled();
        }
    }

    /// <summary>
    /// Closes the popup that shows and shows the next one queued.
    /// </summary>
    public void PopupCancelled()
    {
        current = null;
        if (queue.Count > 0)
        {
            Show(queue.Dequeue());
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
