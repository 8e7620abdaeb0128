/*
 * Declares a client that subscribes a newsletter model, with cancellation.
 */
using galneTra.Communication.Standard.ViewModels;

namespace galneTra.Communication.Standard;

public interface INewsletterClient
{
    Task Subscribe(NewsletterModel newsletter, CancellationToken cancellation);
}
