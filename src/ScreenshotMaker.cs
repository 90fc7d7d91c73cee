using UnityEngine;

public class ScreenshotMaker : MonoBehaviour
{
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.I))
        {
            ToastPlus.ShowMessage("Gallo", "Testtext", 2f);
        }
        if (Input.GetKeyDown(KeyCode.K))
        {
            ToastPlus.ShowToast("Testtttttttttext", 2f);
        }
    }
}
