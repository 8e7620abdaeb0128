/*
 * Serves chat messages over the API. Add hands AddAsync a callback that makes the calling account
 * the owner and refuses blank text. Query runs the read check on the filter's chat, then returns
 * one page of that chat's messages, newest first.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.EntityFrameworkCore;
using Microsoft.AspNetCore.Mvc;
using galneTra.Platform.API;
using galneTra.Communication.Standard;
using galneTra.Communication.Standard.Models;
using galneTra.Communication.Standard.ViewModels.Messages;
using galneTra.Communication.Standard.ViewModels.Messages.Forms;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Security.Identity;

namespace galneTra.Communication.Chats;

public class MessageController(Factory factory) :
    ApiController<Message, 
        MessageModel,
        MessageCreateForm,
        MessageUpdateForm, 
        MessageController>(factory)
{
    public Task<IActionResult> Add(MessageCreateForm form, CancellationToken token)
    {
        return AddAsync(form, async entry =>
        {
            // OwnerId is always overwritten with the caller's account, whatever the form held, and
            // clearing Owner leaves the id as the only link set.
            entry.OwnerId = _account.Id;
            entry.Owner = null;
            
            // Null, empty and whitespace-only text such as "  " gets a localized error, and any
            // other text gets Ok.
            if (System.String.IsNullOrWhiteSpace(entry.Text))
            {
                return Error(Lang.Message_text_cannot_be_empty_);
            }

            return Ok;
        });
    }

    /// <summary>
    /// The messages of the filter's chat with their owners, newest first, when the caller may read the chat.
    /// </summary>
    public async IAsyncEnumerable<MessageModel> Query([FromQuery] SearchFilter queryFilter, [EnumeratorCancellation] CancellationToken token)
    {
        // A filter without a chat id uses 0. FirstAsync throws when no chat has the id, so an
        // unknown chat fails before any message is loaded.
        long chatId = queryFilter.ChatId ?? 0;
        await EnsureCanRead(await _repository.Of<Chat>(true).FirstAsync(e => e.Id == chatId, token));
        // Paging follows the sort. Skip 20 and Take 10 give the 21st to 30th newest messages.
        var messages = await _repository.Include(e => e.Owner).Where(e => e.ChatId == chatId)
            .OrderByDescending(e => e.CreatedOn).Skip(queryFilter.Skip).Take(queryFilter.Take).ToListAsync(token);
        foreach (var message in messages)
            yield return Map<MessageModel>(message);
    }
}
