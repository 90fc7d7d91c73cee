/*
 * Shows a message panel and a toast panel for a given number of seconds through static calls on
 * the last-started instance. ShowMessage and ShowToast set the text, reset the timer and raise a
 * flag; Update counts the timer up, clears the flag once it reaches the interval, and sets each
 * panel's active state from its flag every frame.
 */
using UnityEngine;
using TMPro;

public class ToastPlus : MonoBehaviour
{
    private bool ShowMessagePanel, ShowToastPanel;
    private float MessageTimer, MessageInterval, ToastTimer, ToastInterval;
    public GameObject MessagePanel;
    public GameObject ToastPanel;

    private static ToastPlus singleton;

    // Start is called before the first frame update
    void Start()
    {
        // The static methods go through this field, so they need an instance whose Start has
        // already run; with several instances, the last one to start is used.
        singleton = this;

        ShowMessagePanel = false;
        ShowToastPanel = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (ShowMessagePanel)
        {
            MessageTimer += Time.deltaTime;

            if (MessageTimer >= MessageInterval && ShowMessagePanel)
            {
                ShowMessagePanel = false;
                MessageTimer = 0;
            }
        }

        if (ShowToastPanel)
        {
            ToastTimer += Time.deltaTime;

            if (ToastTimer >= ToastInterval && ShowToastPanel)
            {
                ShowToastPanel = false;
                ToastTimer = 0;
            }
            
        }

        MessagePanel.SetActive(ShowMessagePanel);
        ToastPanel.SetActive(ShowToastPanel);
    }

    public static void ShowMessage(string header, string message, float interval)
    {
        singleton.ShowMessagePanel = true;
        singleton.MessageInterval = interval;
        // Resetting the timer lets a new call restart the countdown of a panel that is already
        // showing.
        singleton.MessageTimer = 0;
        Transform panel = singleton.MessagePanel.transform;

        // The panel needs TextMeshProUGUI components on child 0 for the header and child 1 for the
        // body.
        panel.GetChild(0).GetComponent<TextMeshProUGUI>().text = header;
        panel.GetChild(1).GetComponent<TextMeshProUGUI>().text = message;
    }

    public static void ShowToast(string message, float interval)
    {
        singleton.ShowToastPanel = true;
        singleton.ToastInterval = interval;
        singleton.ToastTimer = 0;
        Transform panel = singleton.ToastPanel.transform;

        panel.GetComponent<Animator>().SetBool("In", true);
        panel.GetChild(0).GetComponent<TextMeshProUGUI>().text = message;
    }
}
