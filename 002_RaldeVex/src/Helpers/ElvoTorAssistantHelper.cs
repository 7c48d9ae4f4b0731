/*
 * Sends user questions to a Dialogflow agent through its REST detectIntent endpoint, and reads or
 * deletes the user's chat history in Firebase Realtime Database under Messages/{uid}. Each request
 * gets a fresh Google access token from application default credentials. All queries from one
 * instance share one random session id. Firebase requests authenticate with a token from the
 * platform's IFirebaseAuthenticator service.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using elvotor.AppConstants;
using Firebase.Database;
using Firebase.Database.Query;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using elvotor.Model;
using RaldeVex.AppConstants;
using Google.Apis.Auth.OAuth2;
using elvotor.Model.DialogResponseModel;
using elvotor.Interfaces;
using Microsoft.Maui.Controls;

namespace RaldeVex.Helpers
{
    public class ElvoTorAssistantHelper
    {
        public FirebaseClient firebase = new FirebaseClient(Constants.FirebaseURL, new FirebaseOptions()
        {
            AuthTokenAsyncFactory = async () =>
            {
                return await DependencyService.Get<IFirebaseAuthenticator>().GetToken();
            }
        });

        public string UID = DependencyService.Get<IFirebaseAuthenticator>().GetUID();
        /// <summary>
        /// A new GUID is made per helper instance. Reusing one instance keeps the Dialogflow
        /// conversation going, while a new instance starts a fresh session.
        /// </summary>
        private string DialogflowSessionId = Guid.NewGuid().ToString();

        /// <summary>
        /// Any failure, including network errors, yields null instead of an exception, so callers
        /// must check for null.
        /// </summary>
        public async Task<AssistantResponse> SendMessage(string message, string userUID)
        {
            try
            {
                var result = await GetResponse(message);
                return result;
            }
            catch (Exception ex)
            {
                return null;
            }

        }

        /// <summary>
        /// Deletes the whole message node for the UID captured when this instance was created.
        /// Errors are ignored.
        /// </summary>
        public async Task DeleteMessages()
        {
            try
            {
                await firebase.Child("Messages").Child(UID).DeleteAsync();
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Reads every message under the given user in one call and returns only the deserialized
        /// objects, dropping the Firebase keys. The list is empty when nothing is stored.
        /// </summary>
        public async Task<List<MessageModel>> GetMessages(string userUID)
        {
            var messages = await firebase.Child("Messages").Child(userUID).OnceAsync<MessageModel>();
            List<MessageModel> resultMessages = new List<MessageModel>();
            if (messages != null)
            {
                foreach (var message in messages)
                {
                    resultMessages.Add(message.Object);
                }
            }

            return resultMessages;
        }

        /// <summary>
        /// A non-success HTTP status is not thrown. It is turned into a fallback response whose
        /// text carries the raw body, so callers can handle it like an unmatched intent.
        /// </summary>
        public async Task<AssistantResponse> GetResponse(string question)
        {
            var accessToken = await GenerateTokenAsync();
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Add("Authorization", $"Bearer {accessToken}");

                var payload = new
                {
                    queryInput = new
                    {
                        text = new Text()
                        {
                            text = question,
                            languageCode = "en-US",
                        }
                    },
                    
                };
                var jsonPayload = JsonConvert.SerializeObject(payload);

                var url = $"https://dialogflow.googleapis.com/v2/projects/your-project-id/agent/sessions/{DialogflowSessionId}:detectIntent";
                var content = new StringContent(jsonPayload, Encoding.UTF8, "application/json");
                var response = await client.PostAsync(url, content);
                var responseContent = await response.Content.ReadAsStringAsync();

                if (response.IsSuccessStatusCode)
                {
                    return JsonConvert.DeserializeObject<AssistantResponse>(responseContent);
                }
                return new AssistantResponse() { 
                    queryResult = new QueryResult() { 
                        fulfillmentText = "Error communicating with Dialogflow. Response: " + responseContent
                        , intent = new Intent() { isFallback = true} 
                    } 
                };
            }
        }

        private async Task<string> GenerateTokenAsync()
        {
            try
            {
                // The service account comes from the environment (GOOGLE_APPLICATION_CREDENTIALS), never from the app's code.
                var cred = (await GoogleCredential.GetApplicationDefaultAsync())
                       .CreateScoped("https://www.googleapis.com/auth/cloud-platform");
                // On any exception this returns null. GetResponse still sends the request with an
                // empty bearer value, and the resulting error comes back as the fallback response.
                return await cred.UnderlyingCredential.GetAccessTokenForRequestAsync();
            }
            catch (Exception ex)
            {
                return null;
            }
        }
    }
}
