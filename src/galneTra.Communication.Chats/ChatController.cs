using galneTra.Communication.Standard.Models;
using galneTra.Communication.Standard.ViewModels.Chats;
using galneTra.Communication.Standard.ViewModels.Chats.Forms;
using galneTra.Communication.Standard.ViewModels.Messages;
using galneTra.Platform.API;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Models.Security.Authorization;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.ViewModels.Security.Memberships.Forms;
using galneTra.Security.Standard;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System.Runtime.CompilerServices;

namespace galneTra.Communication.Chats;

public class ChatController(Factory factory) : ApiController<Chat, ChatModel, ChatCreateForm, ChatUpdateForm, ChatController>(factory)
{
    public Task<IActionResult> Add([FromBody] ChatCreateForm form, CancellationToken token) => AddAsync(form,
        // [1] check that the user can read the parent entity given in the form
        // [2] create the membership of the chat and the chat itself
        // [3] determine the Organization of the parent entity
        // [4] add the chat membership as sub group of the parent entity permission
        // [5] grant the chat membership rights on the chat and link the chat to the parent entity
        //[1]
        async entry =>
        {
            // Entity and EntityId must both be set before the parent lookup and the read check.
            if (form.Membership.Entity.IsEmpty()) return Error("Entity is required");
            if (form.Membership.EntityId.IsEmpty()) return Error("EntityId is required");

            var parentEntity = await _repository.FirstOrDefaultAsync(form.Membership.Entity, form.Membership.EntityId, token);
            await _authz.EnsureCanRead(parentEntity, token);
            //[2]
            var membership = await _memberships.Create(new MembershipCreateForm
            {
                Entity = form.Membership.Entity,
                EntityId = form.Membership.EntityId,
                Action = EntityAction.Read,
            }, token);
            entry.MembershipId = membership.Id;
            // The navigation is cleared so that only MembershipId links the chat to the membership
            // created above when the chat is saved.
            entry.Membership = null!;
            return await _repository.AddAsync(entry, token);
        },
        //[3]
        async entry =>
        {
            // The parent is loaded again here because the second stage does not receive the entity
            // read in the first.
            var parentEntity = await _repository.FirstOrDefaultAsync(form.Membership.Entity, form.Membership.EntityId, token);
            var def = parentEntity.Define();
            // A parent whose kind has no GetOrganization definition falls back to organization id
            // 1; a defined lookup that yields null makes the second stage return null.
            var groupId = (def?.GetOrganization is null) ? 1 : await def.GetOrganization(parentEntity, _repository.Db(), token);

            if (groupId is null) return null;
            var parentMembershipId = await _memberships.MembershipId<Organization>(groupId, token);
            //[4]
            var permission = await _authz.Create(new()
            {
                GrantorId = parentMembershipId,
                EntityKind = parentEntity.Kind(),
                EntityId = parentEntity.Id,
                Action = EntityAction.Read,
            }, token);
            await _memberships.AddSubGroup(entry.MembershipId, permission.MembershipId, token);
            //[5]
            await _authz.Grant(new MembershipContext()
            {
                GrantorId = parentMembershipId,
                MembershipId = entry.MembershipId,
                EntityId = entry.Id,
                EntityKind = entry.Kind(),
                Action = EntityAction.Read,
            }, token).Throw();
            // The chat membership then receives WRITE on the chat (a second grant on the same record
            // replaces the first; WRITE also reads, and posts its messages); both grants throw
            // on failure, so ChatId is only written once both succeed.
            await _authz.Grant(new MembershipContext()
            {
                GrantorId = parentMembershipId,
                MembershipId = entry.MembershipId,
                EntityId = entry.Id,
                EntityKind = entry.Kind(),
                Action = EntityAction.Write,
            }, token).Throw();

            // ChatId is set through the change tracker by name, so any parent entity with a ChatId
            // property can carry the chat without a shared type.
            _repository.Db().Entry(parentEntity)
                .Property("ChatId").CurrentValue = entry.Id;
            // Marking the property modified makes SaveChangesAsync write ChatId even if the
            // tracker would not detect the change itself.
            _repository.Db().Entry(parentEntity)
                .Property("ChatId").IsModified = true;
            await _repository.Db().SaveChangesAsync(token);

            return CreatedAt(new Id(entry.Id), Map<ChatModel>(entry));
        }
   );

    /// <summary>
    /// The chats the caller may read, newest first, paged after the read check.
    /// </summary>
    public async IAsyncEnumerable<ChatModel> Query([FromQuery] SearchFilter queryFilter, [EnumeratorCancellation] CancellationToken token)
    {
        var (skip, take) = (queryFilter.Skip, queryFilter.Take);
        foreach (var chat in await _repository.OrderByDescending(e => e.CreatedOn).ToListAsync(token))
            if (await CanRead(chat) && skip-- <= 0 && take-- > 0)
                yield return Map<ChatModel>(chat);
    }

    public async Task<IActionResult> ChatById(long chatId, CancellationToken token)
    {
        var chat = await _repository.FirstOrDefaultAsync(e => e.Id == chatId, token);
        if (chat is null) return NotFound;
        await EnsureCanRead(chat);
        return OkAt(Map<ChatModel>(chat));
    }

    /// <summary>
    /// The newest chat the caller may read whose members (the accounts under its membership) include every account given.
    /// </summary>
    public async Task<IActionResult> ChatByPeoples([FromQuery] Id[] accounts, CancellationToken token)
    {
        foreach (var chat in await _repository.OrderByDescending(e => e.CreatedOn).ToListAsync(token))
        {
            var members = await _memberships.Members(chat.MembershipId, true, token).ToListAsync(token);
            if (await CanRead(chat) && accounts.All(e => members.Contains((long)e))) return OkAt(Map<ChatModel>(chat));
        }
        return NotFound;
    }

    /// <summary>
    /// The newest chat the caller may read whose membership holds every group (membership) given.
    /// </summary>
    public async Task<IActionResult> ChatByGroups([FromQuery] Id[] groups, CancellationToken token)
    {
        foreach (var chat in await _repository.OrderByDescending(e => e.CreatedOn).ToListAsync(token))
        {
            var held = await groups.ToAsyncEnumerable().AllAsync(async (e, _) => await _memberships.IsSubGroup(chat.MembershipId, (long)e, token), token);
            if (held && await CanRead(chat)) return OkAt(Map<ChatModel>(chat));
        }
        return NotFound;
    }

    /// <summary>
    /// The chat's messages with their owners, newest first, when the caller may read the chat.
    /// </summary>
    public async IAsyncEnumerable<MessageModel> Messages(long chatId, [FromQuery] SearchFilter queryFilter, [EnumeratorCancellation] CancellationToken token)
    {
        await EnsureCanRead(await _repository.FirstAsync(e => e.Id == chatId, token));
        var messages = await _repository.Of<Message>(true).Include(e => e.Owner).Where(e => e.ChatId == chatId)
            .OrderByDescending(e => e.CreatedOn).Skip(queryFilter.Skip).Take(queryFilter.Take).ToListAsync(token);
        foreach (var message in messages)
            yield return Map<MessageModel>(message);
    }
}
