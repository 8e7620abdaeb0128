// Stand-in for the Standard.AI.OpenAI package: a chat completion request and the reply parsed from the server.
namespace Standard.AI.OpenAI.Models.Services.Foundations.ChatCompletions;

public class ChatCompletion
{
    public ChatCompletionRequest Request { get; set; }
    public ChatCompletionResponse Response { get; set; }
}

public class ChatCompletionRequest
{
    public string Model { get; set; }
    public ChatCompletionMessage[] Messages { get; set; }
    public double? Temperature { get; set; }
    public int? MaxTokens { get; set; }
}

public class ChatCompletionMessage
{
    public string Role { get; set; }
    public string Content { get; set; }
}

public class ChatCompletionResponse
{
    public ChatCompletionChoice[] Choices { get; set; } = [];
}

public class ChatCompletionChoice
{
    public ChatCompletionMessage Message { get; set; }
}
