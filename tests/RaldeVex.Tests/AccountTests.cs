/*
 * Drives the app's account screens end to end through a ConsoleDevice, reading its text screen and
 * acting on the bracketed handles it prints. Each test gets a fresh data folder from the field
 * initializer, and the constructor marks onboarding as seen. The app therefore opens on the
 * welcome page unless a test signs a Firebase user in before calling Start. Accounts are made
 * directly through CrossFirebaseAuth and signed out again, so only the steps on screen decide who
 * is signed in. Dispose clears the offline switch that A5 sets.
 */
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Plugin.Firebase.Auth;
using RaldeVex.AppConstants;
using StandIn.Device;
using Xunit;

namespace RaldeVex.Tests;

// Accounts (A4-A11): the welcome page, log in, Google, Apple, sign up, terms, password reset and the menu's log out/log in, on the console device.
public class AccountTests : IDisposable
{
    /// <summary>
    /// Field initializers run before the constructor body, so the new folder and the emptied
    /// databases are in place before PastOnboarding runs; the last test reads the saved-strain file
    /// from this folder.
    /// </summary>
    readonly string folder = AppStart.NewPhone("acct");
    /// <summary>
    /// Set only by Start; Tap, Answer and the tests all use it, so Start must come before them.
    /// </summary>
    ConsoleDevice device;

    public AccountTests() => AppStart.PastOnboarding();

    /// <summary>
    /// Runs even when A5 fails between setting and clearing the switch, so the next test starts
    /// online.
    /// </summary>
    public void Dispose() => Environment.SetEnvironmentVariable("RALDEVEX_OFFLINE", null);

    string Start()
    {
        // Each call launches a new app over the same data folder, so a second Start in a test (A4,
        // A11) shows what the first run persisted.
        device = AppStart.Start();
        return device.Screen();
    }

    // Taps the element shown with the text: the handle before it on its line.
    string Tap(string text)
    {
        // Throws if no line holds both the text and a handle bracket. Example: on "[b1] <Log In>
        // [b2] <Sign Up>", Tap("<Sign Up>") keeps "[b1] <Log In>  [b2] " and takes the last
        // bracket, b2.
        var line = device.Screen().Split('\n').First(l => l.Contains(text) && l.Contains('['));
        // Only the part before the text is searched, and the last match is taken, so the handle
        // nearest the text wins when one line shows several elements.
        device.Tap(Regex.Matches(line[..line.IndexOf(text)], @"\[(\S+?)\]").Last().Groups[1].Value);
        return device.Screen();
    }

    string Answer(string text) { device.Answer(text); return device.Screen(); }

    /// <summary>
    /// Creating a user also signs it in, so it is signed out at once, leaving a ready account and a
    /// signed-out app.
    /// </summary>
    static void Account(string email, string password)
    {
        CrossFirebaseAuth.Current.CreateUserAsync(email, password).Wait();
        CrossFirebaseAuth.Current.SignOutAsync().Wait();
    }

    /// <summary>
    /// The console prints this marker line only while the tab bar is showing.
    /// </summary>
    static bool OnTabs(string screen) => screen.Contains("--- tabs:");

    [Fact]
    public void A4_Welcome_LogIn_SignUpAfterTheAgeQuestion_SkipForNow()
    {
        Assert.Contains("<Sign Up>", Start());
        // Sign Up first asks the age question, and only accepting it opens the account form.
        Assert.Contains("Are you 21 or older?", Tap("<Sign Up>"));
        Assert.Contains("Create an Account", Answer("Accept"));
        device.Back();
        Assert.Contains("Not a member?", Tap("<Log In>"));
        device.Back();
        // Skip for now asks the age question, then a confirmation, then a notice about signing up
        // later.
        Tap("SKIP FOR NOW");
        Answer("Accept");
        Assert.Contains("Are you sure?", device.Screen());
        Assert.Contains("Sign up anytime from the side menu", Answer("Accept"));
        Assert.True(OnTabs(Answer("Ok")));
        // A restart over the same data no longer offers Skip for now, so the skip is persisted.
        Assert.DoesNotContain("SKIP FOR NOW", Start());
    }

    [Fact]
    public void A5_LogIn_WrongPasswordAndNoNetworkGiveAlerts_RightPasswordShowsTheTabs()
    {
        Account("ann@example.com", "secret1");
        Start();
        Tap("<Log In>");
        device.Type("EmailEntry", "ann@example.com");
        device.Type("PasswordEntry", "wrong!");
        // A wrong password and, below, no network give the same alert, so the order of steps is
        // what tells the two cases apart.
        Assert.Contains("There was an error to log in", Tap("<Log In>"));
        Answer("Ok");
        // Set while the app is running, so only the next attempt sees no network.
        Environment.SetEnvironmentVariable("RALDEVEX_OFFLINE", "1");
        device.Type("PasswordEntry", "secret1");
        Assert.Contains("There was an error to log in", Tap("<Log In>"));
        Answer("Ok");
        Environment.SetEnvironmentVariable("RALDEVEX_OFFLINE", null);
        // The password typed before going offline is still in the field, so this attempt differs
        // from the last one only by the network.
        Assert.True(OnTabs(Tap("<Log In>")));
        Assert.Equal("ann@example.com", CrossFirebaseAuth.Current.CurrentUser.Email);
    }

    [Fact]
    public void A6_GoogleSignInAndSignUp_ThePickerAsksForTheAccount_ACancelledPickGivesAnAlert()
    {
        Start();
        Tap("<Log In>");
        Tap("LOG IN USING GMAIL");
        Assert.Contains("Could not sign in. Please try again.", Answer("Cancel"));
        Answer("Ok");
        Assert.Contains("Choose an account", Tap("LOG IN USING GMAIL"));
        Assert.True(OnTabs(Answer("gina@gmail.com")));
        Assert.Equal("gina@gmail.com", CrossFirebaseAuth.Current.CurrentUser.Email);

        // Logging out from the side menu lands on the log in page, which links to Sign Up.
        device.Menu();
        Tap("Log out");
        Tap("Sign Up");
        Tap("SIGN UP USING GMAIL");
        Assert.True(OnTabs(Answer("gus@gmail.com")));
        Assert.Equal("gus@gmail.com", CrossFirebaseAuth.Current.CurrentUser.Email);
    }

    [Fact]
    public void A7_OnAndroidTheStartSkipsAppleSignIn_ASignedInUserWithAnAppleIdStaysSignedIn()
    {
        Account("ann@example.com", "secret1");
        CrossFirebaseAuth.Current.SignInWithEmailAndPasswordAsync("ann@example.com", "secret1").Wait();
        // An Apple user id is stored alongside the signed-in user; the start must keep both.
        SecureStorage.SetAsync(App.AppleUserIdKey, "apple-ann").Wait();
        Assert.True(OnTabs(Start()));
        Assert.Equal("apple-ann", SecureStorage.GetAsync(App.AppleUserIdKey).Result);
        Assert.NotNull(CrossFirebaseAuth.Current.CurrentUser);
    }

    [Fact]
    public void A8_SignUp_FieldChecksTermsAndEmailInUse()
    {
        Account("used@example.com", "secret1");
        Start();
        Tap("<Sign Up>");
        Answer("Accept");
        // The checks come in a fixed order: empty fields, password mismatch, terms, email in use.
        // Each alert is dismissed with Ok before the next attempt.
        Assert.Contains("Please fill out all the fields", Tap("<Sign Up>"));
        Answer("Ok");
        device.Type("Email", "used@example.com");
        device.Type("Password", "secret1");
        device.Type("ReenterPassword", "secret2");
        Assert.Contains("Passwords do not match", Tap("<Sign Up>"));
        Answer("Ok");
        device.Type("ReenterPassword", "secret1");
        // Once the fields pass, each Sign Up tap asks a question that is accepted before the terms
        // and account checks run.
        Tap("<Sign Up>");
        Assert.Contains("You must agree to the Terms of Use", Answer("Accept"));
        Answer("Ok");
        device.Tap("TermsCheckbox");
        Tap("<Sign Up>");
        Assert.Contains("Email already in use", Answer("Accept"));
        Answer("Ok");
        // Only the email changes; both password fields keep their matching values.
        device.Type("Email", "new@example.com");
        Tap("<Sign Up>");
        Assert.True(OnTabs(Answer("Accept")));
        Assert.Equal("new@example.com", CrossFirebaseAuth.Current.CurrentUser.Email);
    }

    [Fact]
    public void A9_TermsAndPrivacyOpenInTheBrowser()
    {
        Start();
        Tap("<Sign Up>");
        Answer("Accept");
        Tap("Terms of Use");
        // Reports collects what the app hands to the platform, such as links opened in the
        // browser.
        Assert.Contains("[browser] " + Constants.TermsURL, device.Reports);
        Tap("Privacy Policy");
        Assert.Contains("[browser] " + Constants.PrivacyPolicyURL, device.Reports);
    }

    [Fact]
    public void A10_ForgotPassword_SendsTheResetLink_UnknownEmailFails()
    {
        Account("ann@example.com", "secret1");
        Start();
        Tap("<Log In>");
        // The link text is matched without its question mark, while the page it opens shows the
        // title with it.
        Assert.Contains("Forgot Password?", Tap("Forgot Password"));
        device.Type("TextEntry", "nobody@example.com");
        // An address with no account fails and leaves the page open for another try.
        Assert.Contains("Email Link Not Sent", Tap("<Send>"));
        Answer("Ok");
        device.Type("TextEntry", "ann@example.com");
        Assert.Contains("Email has been sent!", Tap("<Send>"));
        Assert.Contains("Not a member?", Answer("Ok"));
        Assert.Contains("[email] password reset link sent to ann@example.com", device.Reports);
    }

    [Fact]
    public void A11_Menu_LogOutWhenSignedIn_LogInWhenNot()
    {
        Account("ann@example.com", "secret1");
        CrossFirebaseAuth.Current.SignInWithEmailAndPasswordAsync("ann@example.com", "secret1").Wait();
        Assert.True(OnTabs(Start()));
        device.Menu();
        Assert.Contains("Not a member?", Tap("Log out"));
        Assert.Null(CrossFirebaseAuth.Current.CurrentUser);

        Start();
        Tap("SKIP FOR NOW");
        // Age question, confirmation and notice, as in A4.
        Answer("Accept"); Answer("Accept"); Answer("Ok");
        device.Menu();
        Assert.Contains("Not a member?", Tap("Log In"));
    }

    [Fact]
    public void A11_AnotherAccountInTheSameRun_SeesAndSavesItsOwnStrains()
    {
        Account("ann@example.com", "secret1");
        Account("bob@example.com", "secret2");
        CrossFirebaseAuth.Current.SignInWithEmailAndPasswordAsync("ann@example.com", "secret1").Wait();
        Start();
        SaveFromHome("Blue Dream");
        device.Menu();
        Tap("Log out");
        device.Type("EmailEntry", "bob@example.com");
        device.Type("PasswordEntry", "secret2");
        Assert.True(OnTabs(Tap("<Log In>")));
        device.Tab("3");
        // Tab 3 lists the signed-in user's saved strains; the other account's save must not
        // appear.
        Assert.DoesNotContain("Blue Dream", device.Screen());

        device.Tab("1");
        SaveFromHome("Sour Diesel");
        // Saved strains are stored under the user's uid, one object per save.
        var saved = JObject.Parse(File.ReadAllText(Path.Combine(folder, "firebase-database.json")))["SavedStrains"];
        // Assert.Single proves the second account's node holds exactly one save, the one it made.
        Assert.Equal("Sour Diesel", Assert.Single(saved[CrossFirebaseAuth.Current.CurrentUser.Uid].Values()).Value<string>("Shortname"));
    }

    // Saves a strain from its details, opened on the dashboard.
    void SaveFromHome(string name)
    {
        // Dashboard lines print the name after "| ", and the prefix keeps the tap off other lines
        // containing the name.
        Tap("| " + name);
        device.Tap("save");
        device.Back();
    }
}
