// Stand-in for the Standard.AI.OpenAI package: the errors the chat completions client reports.
namespace Standard.AI.OpenAI.Models.Clients.ChatCompletions.Exceptions;

/// <summary>The request was invalid or refused by the server (4xx).</summary>
public class ChatCompletionClientValidationException(string message, Exception inner = null) : Exception(message, inner);

/// <summary>The server could not be reached or failed (network error, 5xx).</summary>
public class ChatCompletionClientDependencyException(string message, Exception inner = null) : Exception(message, inner);

/// <summary>Any other failure, such as a reply that cannot be read.</summary>
public class ChatCompletionClientServiceException(string message, Exception inner = null) : Exception(message, inner);
