/*
 * A confirm dialog built on the TipsWindow view. Awake wires the child OK and Cancel buttons, and
 * Init fills the title, the content and the optional button labels. OnComplete sets the one
 * callback, which Close calls with true or false before destroying the window.
 */
using System;
using Hotfix;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A question with OK and Cancel: OK answers true, Cancel false, then the window closes.
/// </summary>
public class TipsWindow : MonoBehaviour
{
    private Action<bool> complete;

    void Awake()
    {
        GameUtil.GetChildComponent<Button>(gameObject, "OK").onClick.AddListener(() => Close(true));
        GameUtil.GetChildComponent<Button>(gameObject, "Cancel").onClick.AddListener(() => Close(false));
    }

    public void Init(string title, string content, string ok, string cancel)
    {
        GameUtil.GetChildComponent<Text>(gameObject, "Title").text = title;
        GameUtil.GetChildComponent<Text>(gameObject, "Content").text = content;
        if (ok != null)
        {
            GameUtil.GetChildComponent<Text>(gameObject, "OK", "Text").text = ok;
        }
        if (cancel != null)
        {
            GameUtil.GetChildComponent<Text>(gameObject, "Cancel", "Text").text = cancel;
        }
    }

    public void OnComplete(Action<bool> complete)
    {
        // This replaces any earlier callback; with none set, closing only destroys the window.
        this.complete = complete;
    }

    private void Close(bool ok)
    {
        complete?.Invoke(ok);
        Destroy(gameObject);
    }
}
