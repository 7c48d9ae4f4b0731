/*
 * Contract for Firebase account authentication: email and password, Google and Apple sign-in,
 * sign-out, password reset, and reading the signed-in user's ID, email and tokens.
 */
using elvotor.Model;

namespace elvotor.Interfaces
{
	public interface IFirebaseAuthenticator
	{
		Task<bool> LoginWithEmailAndPassword(string email, string password);
		bool SignOut();
		bool Logout();
		bool IsSignIn();
		Task<string> SignUp(string email, string password);
		Task<string> SignUpWithGoogle(string accessToken, string idToken);
		Task<bool> SignInWithApple(AppleAccount account);
		string GetUID();
		string GetEmail();
		Task<string> GetToken();
		Task<string> GetFCMToken();
		Task<bool> ResetPassword(string email);
	}
}
