/// <summary>
/// Progress of the sign-in that SocialLogin runs.
/// </summary>
public enum SocialLoginStatus
{
    Uninitialized,
    Initialized,
    Authenticating,
    Success,
    Fail
}
