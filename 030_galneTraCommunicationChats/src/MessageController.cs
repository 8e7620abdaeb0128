using System;
using System.Threading;
using System.Threading.Tasks;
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
            entry.OwnerId = _account.Id;
            entry.Owner = null;
            
            if (System.String.IsNullOrWhiteSpace(entry.Text))
            {
                return Error(Lang.Message_text_cannot_be_empty_);
            }

            return Ok;
        });
    }
}
