// Stand-in for the Android host's Activity type, which these machines lack. AppProxy only holds
// it and hands it to MSAL as the parent of the sign-in UI; on Android the app passes its own.
namespace Android.App
{
  public class Activity
  {
  }
}
