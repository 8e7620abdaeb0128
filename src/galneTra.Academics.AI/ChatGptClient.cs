/*
 * Wraps the Standard.AI.OpenAI client for a single chat question. The constructor maps the
 * settings into an OpenAIConfigurations once, with Secret as the API key, Key as the organization
 * id and an optional endpoint. Ask then builds a new OpenAIClient from that configuration on each
 * call and sends one message using the model, temperature and token limit from the same settings.
 * It logs and rethrows any failure, and yields each returned choice's message.
 */
using galneTra.Academics.AI;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Constructs.Types;
using Microsoft.Extensions.Logging;
using Standard.AI.OpenAI.Clients.OpenAIs;
using Standard.AI.OpenAI.Models.Clients.ChatCompletions.Exceptions;
using Standard.AI.OpenAI.Models.Configurations;
using Standard.AI.OpenAI.Models.Services.Foundations.ChatCompletions;
using System;
using System.Collections.Generic;

namespace galneTra.Academics.AI
{
    public class ChatGptClient : BaseAPI
    {
        private readonly OpenAIConfigurations _openAiConfig;
        private readonly Platform.Standard.Models.Settings.ChatGPTSetting _chatGptSetting;
        public ChatGptClient(Platform.Standard.Models.Settings.ChatGPTSetting chatGptSetting, Factory factory) : base(factory)
        {
            _chatGptSetting = chatGptSetting;
            _openAiConfig = new OpenAIConfigurations
            {
                ApiKey = chatGptSetting.Secret,
                OrganizationId = chatGptSetting.Key
            };
            // Requests go to the configured endpoint when one is set.
            if (chatGptSetting.Endpoint is { } endpoint)
                _openAiConfig.ApiUrl = endpoint.ToString();
        }

        public async IAsyncEnumerable<ChatCompletionMessage> Ask(
            string role,
            string question)
        {
            // Declared outside the try because C# does not allow yield return inside a try block
            // that has a catch, so the response is read first and yielded afterwards.
            ChatCompletion chatCompletionResult;

            try
            {
                var openAiClient = new OpenAIClient(_openAiConfig);

                var chatCompletion = new ChatCompletion
                {
                    Request = new ChatCompletionRequest
                    {
                        Model = _chatGptSetting.Model,
                        Temperature = _chatGptSetting.Temperature,
                        MaxTokens = _chatGptSetting.MaxTokens,
                        Messages = new ChatCompletionMessage[]
                        {
                            new ChatCompletionMessage
                            {
                                Role = role,
                                Content = question
                            }
                        }
                    }
                };

                chatCompletionResult = await openAiClient.ChatCompletions.SendChatCompletionAsync(chatCompletion);
            }
            catch (Exception exception) when (exception is ChatCompletionClientValidationException
                or ChatCompletionClientDependencyException
                or ChatCompletionClientServiceException)
            {
                // Both catch branches log through the inherited logger and rethrow with throw;,
                // which keeps the original exception and its stack trace for the caller.
                _logger.LogError(exception, exception.Message);
                throw;
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, exception.Message);
                throw;
            }

            // A response with no choices ends the sequence without yielding anything.
            foreach (var choice in chatCompletionResult.Response.Choices)
            {
                yield return choice.Message;
            }
        }
    }
}
