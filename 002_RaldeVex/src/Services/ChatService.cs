/*
 * Sends a user message and conversation id as JSON to the strain recommendation endpoint and
 * deserializes the reply into a StrainChatResponse, throwing on any non-success status.
 */
using System.Text;
using Newtonsoft.Json;
using elvotor;
using elvotor.Model;
using elvotor.Interfaces;

namespace elvotor.Services;

public class ChatService : IChatService
{
    public async Task<StrainChatResponse> SendMessage(string inputMessage, string threadId)
    {
        var content = new StringContent(
            JsonConvert.SerializeObject(new { userInput = inputMessage, conversationId = threadId }),
            Encoding.UTF8,
            "application/json"
        );


        // A fresh client for each call, disposed when the method returns.
        using var client = new HttpClient();
        var response = await client.PostAsync(AppConstants.FirebaseConstants.StrainRecommendationLink, content);

        if (response.IsSuccessStatusCode) {
            return JsonConvert.DeserializeObject<StrainChatResponse>(await response.Content.ReadAsStringAsync());
        }
        else {
            // The message carries only the status code, not the response body.
            throw new Exception("Error: " + response.StatusCode);
        }
    }
}
