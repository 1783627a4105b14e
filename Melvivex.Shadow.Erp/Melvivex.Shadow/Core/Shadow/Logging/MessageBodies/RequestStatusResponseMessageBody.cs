/*
 * Extends the response summary telemetry with the response's next URL and a bulk session ID taken
 * from it.
 */
using Melvivex.Shadow.Core.Shadow.Logging.Extensions;

using System.Dynamic;

namespace Melvivex.Shadow.Core.Shadow.Logging.MessageBodies
{
	/// <summary>
	///     Request status response message body.
	/// </summary>
	/// <seealso cref="Melvivex.Shadow.Core.Shadow.Logging.MessageBodies.ApiResponseSummaryMessageBody" />
	public class RequestStatusResponseMessageBody : ApiResponseSummaryMessageBody
	{
		public override ExpandoObject TelemetryInformation
		{
			get
			{
				dynamic output = base.TelemetryInformation ?? new ExpandoObject();

				output.NextUri = Response?.NextUrl;
				// The session ID is null whenever the response or its next URL is null, because
				// the extraction call is then skipped.
				output.SyncSessionId = Response?.NextUrl?
					.ExtractBulkSessionIdFromNextUri();

				return output;
			}
		}
	}
}
