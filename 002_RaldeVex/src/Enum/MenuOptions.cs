/*
 * Holds menu entry captions as constants; a caption can differ from its member name, e.g. Rate
 * shows "Review us".
 */
namespace elvotor.Enum;

public static class MenuOptions
{
	public const string RestorePurchases = "Restore existing subscription";
	public const string Subscribe = "Subscribe";
	public const string InAppPurchase = "Get full access";
	public const string RestoreInAppPurchase = "Restore existing purchases";
	public const string Rate = "Review us";
	public const string LogIn = "Log In";
	public const string LogOut = "Log out";
}
