/*
 * Conversation record adding no members; it exposes only what Model provides.
 */
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.ViewModels.Communication.Conversations
{
    public record ConversationModel:Model
    {
    }
}
