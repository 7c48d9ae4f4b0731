/*
 * Contract for Apple sign-in: an availability flag, credential state by user ID, and sign-in.
 */
using elvotor.Model;

namespace elvotor.Services;

public interface IAppleSignInService
{
	bool IsAvailable { get; }
	Task<AppleSignInCredentialState> GetCredentialStateAsync(string userId);
	Task<AppleAccount> SignInAsync();
}
