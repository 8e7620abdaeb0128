/*
 * Typed chat client on the generic ResilientHttpClient base for the chat model and its create and
 * update forms. Each method forwards its arguments through the inherited Http builder. It passes
 * its own method name, via nameof, as the operation string, so renaming a method changes the
 * operation name handed to GetAsync or EnumerateAsync.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using galneTra.Academics.ViewModels;
using galneTra.Communication.Standard.ViewModels.Chats;
using galneTra.Communication.Standard.ViewModels.Chats.Forms;
using galneTra.Communication.Standard.ViewModels.Messages;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.App.Sdk.Communication
{
    public class ChatClient : ResilientHttpClient<ChatModel, ChatCreateForm, ChatUpdateForm>
    {
        public ChatClient(ResilientHttpClient resilientHttpClient, JsonSerializerOptions jsonSerializerOptions) : base(resilientHttpClient, jsonSerializerOptions) { }

        /// <summary>
        /// nameof(accounts) turns the parameter name into the key paired with the array in With, so
        /// renaming the parameter changes that key.
        /// </summary>
        public Task<ChatModel> ChatByPeoples(Id[] accounts) => Http.With(nameof(accounts), accounts).GetAsync<ChatModel>(nameof(ChatByPeoples));

        public Task<ChatModel> ChatByGroups(Id[] groups) => Http.With(nameof(groups), groups).GetAsync<ChatModel>(nameof(ChatByGroups));

        /// <summary>
        /// A single chat id goes through To, while the array lookups above go through With.
        /// </summary>
        public Task<ChatModel> ChatById(Id chatId) => Http.To(chatId).GetAsync<ChatModel>(nameof(ChatById));

        /// <summary>
        /// Joins the chat id via To with any number of filter callbacks. With no callbacks, the
        /// params array is empty rather than null.
        /// </summary>
        public IAsyncEnumerable<MessageModel> Messages(Id chatId, params Action<QueryFilter>[] queryFilterFuncs) => Http.To(chatId).With(queryFilterFuncs).EnumerateAsync<MessageModel>(nameof(Messages));

        public IAsyncEnumerable<ChatModel> Query(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).EnumerateAsync<ChatModel>(nameof(Query));

        /// <summary>
        /// Marks a chat as seen by reusing the ChatById call, not a dedicated named
        /// operation.
        /// </summary>
        public Task OnSeen(Id chatId) => ChatById(chatId);
    }
}
