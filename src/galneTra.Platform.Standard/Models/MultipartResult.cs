/*
 * Writes a list of byte pages as a multipart/mixed HTTP response. Each page is preceded by a
 * header naming the format's media type and the page length, and a closing footer follows the last
 * page.
 */
using Microsoft.AspNetCore.Mvc;

using galneTra.Platform.Standard.Models.Shared.Enums;

using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace galneTra.Platform.Standard.Models
{
	[Localizable(false)]
	public sealed class MultipartResult : IActionResult
	{
		public const string Boundary = "--page--";
		private const string _contentType = "multipart/mixed; boundary=" + Boundary;
		private const string _headerTemplate = "--page--\r\nContent-Type: {0}\r\nContent-Length: {1}\r\n\r\n";

		private readonly List<byte[]> _pages;
		private readonly FileFormat _format;

		/// <summary>
		/// Builds a new byte array on each read.
		/// </summary>
		private byte[] FooterTemplate => Encoding.ASCII.GetBytes("\r\n--page--\r\n");

		public MultipartResult(List<byte[]> pages, FileFormat format)
		{
			this._pages = pages;
			this._format = format;
		}

		public async Task ExecuteResultAsync(ActionContext context)
		{
			HttpResponse response = context.HttpContext.Response;
			response.ContentType = _contentType;

			string mediaType = _format.GetMediaType();
			Stream body = response.Body;

			foreach (byte[] page in _pages)
			{
				// For a 2048-byte page the header carries Content-Length: 2048. Pages go out in
				// list order, and an empty list writes only the footer.
				byte[] header = Encoding.ASCII.GetBytes(string.Format(_headerTemplate, mediaType, page.Length));
				await body.WriteAsync(header);
				
				await body.WriteAsync(page);
			}

			await body.WriteAsync(FooterTemplate);
		}
	}
}
