/// <summary>
/// Short message for the player, shown by ToastPlus for 2 seconds.
/// </summary>
public static class Toast
{
    public static void makeToast(string message)
    {
        ToastPlus.ShowToast(message, 2f);
    }
}
