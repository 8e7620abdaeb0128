// Stand-in for the Standard.AI.OpenAI package: where the client sends its requests and the credentials it sends.
namespace Standard.AI.OpenAI.Models.Configurations;

public class OpenAIConfigurations
{
    public string ApiUrl { get; set; } = "https://api.openai.com/";
    public string ApiKey { get; set; }
    public string OrganizationId { get; set; }
}
