/*
 * Empty feedback form whose inherited IsValid is what CreateFeedBackForm calls as base.
 */
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.ViewModels.Communication.FeedBacks.Forms
{
    public record UpdateFeedBackForm:Model
    {
    }
}
