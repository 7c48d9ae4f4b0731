using elvotor.Model;

namespace elvotor.Services
{
    // Sign in with Apple on Android: not offered on this platform.
    public class AppleSignInService : IAppleSignInService
    {
        public bool IsAvailable => false;

        public Task<AppleSignInCredentialState> GetCredentialStateAsync(string userId) =>
            Task.FromResult(AppleSignInCredentialState.NotFound);

        public Task<AppleAccount> SignInAsync() => Task.FromResult<AppleAccount>(null);
    }
}
