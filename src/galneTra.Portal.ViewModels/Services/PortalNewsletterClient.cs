/*
 * Implements INewsletterClient with a subscribe call that finishes at once and ignores both
 * arguments.
 */
using galneTra.Communication.Standard;
using galneTra.Communication.Standard.ViewModels;

namespace galneTra.Portal.ViewModels.Services;

public class PortalNewsletterClient : INewsletterClient
{
	public Task Subscribe(NewsletterModel newsletter, CancellationToken cancellation = default) 
	{ 
		return Task.CompletedTask;
	}
}
