// Stand-in for Google Play services' Status (com.google.android.gms.common.api.Status), which the
// game's Result interface names. Nothing calls it.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }
}
