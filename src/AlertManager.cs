/*
 * Shows the lobby's alert popup. MsgAlert shows a message with a single OK button; CallbackAlert
 * asks a question with two labelled answers, each of which closes the popup and then runs its
 * callback. Any answer or OK closes the panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AlertManager : MonoBehaviour
{
    private static AlertManager instance;
    public static AlertManager Instance => instance;

    public GameObject alertPanel;
    public Text msgText;
    public Button okBtn;
    public Button yesBtn;
    public Text yesText;
    public Button noBtn;
    public Text noText;

    private Action yesCallback;
    private Action noCallback;

    private void Awake()
    {
        instance = this;
        okBtn.onClick.AddListener(ClosePanel);
        yesBtn.onClick.AddListener(() => Answer(yesCallback));
        noBtn.onClick.AddListener(() => Answer(noCallback));
    }

    public void MsgAlert(string msg)
    {
        OpenPanel(msg, false);
    }

    public void CallbackAlert(string msg, string yesStr, Action yesAction, string noStr, Action noAction)
    {
        yesText.text = yesStr;
        noText.text = noStr;
        yesCallback = yesAction;
        noCallback = noAction;
        OpenPanel(msg, true);
    }

    private void OpenPanel(string msg, bool isQuestion)
    {
        msgText.text = msg;
        okBtn.gameObject.SetActive(!isQuestion);
        yesBtn.gameObject.SetActive(isQuestion);
        noBtn.gameObject.SetActive(isQuestion);
        alertPanel.SetActive(true);
    }

    // The callback is taken before closing, since closing forgets both callbacks.
    private void Answer(Action callback)
    {
        ClosePanel();
        callback?.Invoke();
    }

    private void ClosePanel()
    {
        yesCallback = null;
        noCallback = null;
        alertPanel.SetActive(false);
    }
}
