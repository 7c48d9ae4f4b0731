namespace elvotor.Model
{
    // The account an Apple sign-in returns (iOS only; nothing reads its members on Android).
    public class AppleAccount
    {
    }
}
