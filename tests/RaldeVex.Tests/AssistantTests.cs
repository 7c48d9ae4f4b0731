/*
 * Runs the assistant tab against a local recommendation server listening at the link the app's
 * ChatService calls, and checks both the screen and the page's view model. The constructor gives
 * the test a fresh phone past onboarding and creates an account, which leaves it signed in. The
 * test then sends three messages: one that matches strains, one that matches none, and one sent
 * after the server is disposed. The last must still append the user's message and an apology.
 */
using System.Text.RegularExpressions;
using elvotor.AppConstants;
using elvotor.Views;
using RaldeVex.Stubs;
using RaldeVex.ViewModel.ElvoTorAssistant;
using Syncfusion.Maui.Chat;
using Xunit;

namespace RaldeVex.Tests;

// The ElvoTor assistant (A33): its tab, its view model and ChatService against the recommendation stand-in on loopback.
public class AssistantTests
{
    public AssistantTests()
    {
        AppStart.NewPhone("chat");
        AppStart.PastOnboarding();
        Plugin.Firebase.Auth.CrossFirebaseAuth.Current.CreateUserAsync("ann@example.com", "secret1").Wait();
    }

    static TextMessage Last(ElvoTorAssistantViewModel vm) => (TextMessage)vm.Messages.Last();

    [Fact]
    public void A33_AskTheAssistant_SuggestionsOpenTheStrain_NoMatchHasNone_ServiceDownSaysSoAndStaysUsable()
    {
        var server = RecommendationServer.StartAt(FirebaseConstants.StrainRecommendationLink);
        var device = AppStart.Start();
        device.Tab("6");
        // The view model is read from the page's BindingContext, so the test sees the same
        // instance the page is bound to.
        var vm = (ElvoTorAssistantViewModel)Assert.IsType<ElvoTorAssistantPage>(device.CurrentPage).BindingContext;
        Assert.Contains("personal cannabis assistant", Last(vm).Text);

        var typing = new List<bool>();
        // Records every change of the typing flag, so the assertion below proves it went on and
        // back off exactly once for the reply.
        vm.PropertyChanged += (_, e) => { if (e.PropertyName == nameof(vm.ShowTypingIndicator)) typing.Add(vm.ShowTypingIndicator); };
        device.Type("typingAreaView", "I need help sleeping");
        device.Tap("sendMessageView");
        Assert.Equal(new[] { true, false }, typing);
        var answer = Last(vm);
        Assert.Contains("I need help sleeping | [image useravatar.png]", device.Screen());
        Assert.NotEmpty(answer.Suggestions.Items);
        // Each suggestion must mention sleep in its effects, symptoms or conditions; "insomnia" is
        // rewritten to "sleep" first, so it also counts.
        Assert.All(vm.Suggestions, s => Assert.Contains("sleep", (s.effects + s.symptoms + s.conditions).ToLowerInvariant().Replace("insomnia", "sleep")));

        var pick = vm.Suggestions[0].name;
        // The handle is the word in brackets printed just before the suggestion's name and a
        // space.
        device.Tap(Regex.Match(device.Screen(), @"\[(\w+)\] " + pick + " ").Groups[1].Value);
        Assert.Equal(pick, device.CurrentPage.Title);
        device.Back();

        device.Type("typingAreaView", "hello there");
        device.Tap("sendMessageView");
        Assert.Contains("couldn't find strains", Last(vm).Text);
        Assert.Empty(Last(vm).Suggestions.Items);

        // Once the server is gone the request fails, and the page must stay open and usable.
        server?.Dispose();
        var count = vm.Messages.Count;
        device.Type("typingAreaView", "pain relief");
        device.Tap("sendMessageView");
        Assert.IsType<ElvoTorAssistantPage>(device.CurrentPage);
        // Two new messages: the user's text and the reply saying to try again.
        Assert.Equal(count + 2, vm.Messages.Count);
        Assert.Equal("pain relief", ((TextMessage)vm.Messages[^2]).Text);
        Assert.Contains("Please try again.", Last(vm).Text);
        Assert.False(vm.ShowTypingIndicator);
    }
}
