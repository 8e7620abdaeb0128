/*
 * Message client on the generic base with the message model and its create and update forms. It
 * adds one filtered query.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using galneTra.Academics.ViewModels;
using galneTra.Communication.Standard.ViewModels.Messages;
using galneTra.Communication.Standard.ViewModels.Messages.Forms;
using galneTra.Platform.Standard.Http;

namespace galneTra.App.Sdk.Communication
{
    public class MessageClient : ResilientHttpClient<MessageModel, MessageCreateForm, MessageUpdateForm>
    {
        public MessageClient(ResilientHttpClient resilientHttpClient, JsonSerializerOptions jsonSerializerOptions) : base(resilientHttpClient, jsonSerializerOptions) { }

        /// <summary>
        /// Passes only filter callbacks and streams MessageModel items under the operation name
        /// Query.
        /// </summary>
        public IAsyncEnumerable<MessageModel> Query(params Action<QueryFilter>[] queryFilterFuncs) => Http.With(queryFilterFuncs).EnumerateAsync<MessageModel>(nameof(Query));
    }
}
