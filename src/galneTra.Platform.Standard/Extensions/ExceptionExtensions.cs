/*
 * Classifies exceptions as cancellations, timeouts or retryable HTTP and network failures by
 * looking at the exception and at the deepest exception in its inner chain. IsTransitional
 * combines these checks with the platform Error type's Transient flag.
 */
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using galneTra.Platform.Standard.Models;

using Polly;
using Polly.Timeout;

namespace galneTra.Platform.Standard.Extensions
{
	public static class ExceptionExtensions
	{
		/// <summary>
		/// Follows InnerException links to the last one. An exception with no inner exception
		/// returns itself.
		/// </summary>
		public static Exception InnerMost(this Exception e)
		{
			while (e.InnerException is not null)
			{
				e = e.InnerException;
			}
			return e;
		}

		public static bool IsCancellation(this Exception e)
		{
			// Only the outer exception and the deepest inner one are tested. Wrappers in between
			// are not examined.
			if (e is TaskCanceledException or OperationCanceledException)
			{
				return true;
			}

			var root = e.InnerMost();
			if (root is TaskCanceledException or OperationCanceledException)
			{
				return true;
			}

			return false;
		}

		public static bool IsTimeout(this Exception e)
		{
			if (e is TimeoutException or TimeoutRejectedException)
			{
				return true;
			}

			var root = e.InnerMost();
			if (root is TimeoutException or TimeoutRejectedException)
			{
				return true;
			}

			return false;
		}

		public static bool IsHttpTransitional(this Exception exception)
		{
			// The set is rebuilt on every call.
			HashSet<HttpStatusCode> retryableHttpErrors =
			[
					HttpStatusCode.RequestTimeout,
					HttpStatusCode.TooManyRequests,
					HttpStatusCode.InternalServerError,
					HttpStatusCode.BadGateway,
					HttpStatusCode.ServiceUnavailable,
					HttpStatusCode.GatewayTimeout
			];

			Func<Exception, bool> Check = (e) =>
			{
				bool shouldRetry =
					e is Error { Transient: true } ||
					e is Error { Status: var status } && retryableHttpErrors.Contains(status ?? HttpStatusCode.OK) ||
					e is Error { Transient: true } ||
					e is HttpRequestException { StatusCode: var reqStatus } && retryableHttpErrors.Contains(reqStatus ?? HttpStatusCode.OK) ||
					e is WebException;

				shouldRetry = shouldRetry ||
						(e is SocketException socketException &&
						 socketException.SocketErrorCode is
							 SocketError.NetworkDown or
							 SocketError.NetworkUnreachable or
							 SocketError.NetworkReset or
							 SocketError.ConnectionAborted or
							 SocketError.ConnectionReset or
							 SocketError.ConnectionRefused or
							 SocketError.HostDown or
							 SocketError.HostUnreachable
						);


				return shouldRetry;
			};

			// The deepest inner exception is checked as well, so a SocketException wrapped in an
			// HttpRequestException still counts as retryable.
			return Check(exception) || Check(exception.InnerMost());
		}

		public static bool IsTransitional(this Exception e)
		{
			return
				e is Error { Transient: true } ||
				e.IsCancellation() ||
				e.IsTimeout() ||
				e.IsHttpTransitional();
		}
	}
}
