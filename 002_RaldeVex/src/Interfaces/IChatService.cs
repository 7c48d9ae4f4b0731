/*
 * Sends a message within a thread and returns a StrainChatResponse.
 */
using elvotor.Model;

namespace elvotor.Interfaces;

public interface IChatService
{
	Task<StrainChatResponse> SendMessage(string message, string threadId);
}
