namespace elvotor.Model;

/// <summary>
/// Specifies the credential state returned by the Apple service when checking an Apple ID credential. For more informatio,
/// see the AS Authorization Apple ID Provider ASAuthorizationAppleIDProviderCredentialState Apple documentation.
/// </summary>
public enum AppleSignInCredentialState
{
	/// <summary>
	/// Authorized is 0, so a default-initialized value reads as Authorized, not Unknown.
	/// </summary>
	Authorized,
	Revoked,
	NotFound,
	Unknown
}
