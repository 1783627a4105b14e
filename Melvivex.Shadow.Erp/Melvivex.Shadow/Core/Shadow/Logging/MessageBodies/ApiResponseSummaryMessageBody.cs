/*
 * Builds a fresh telemetry object on each read that describes an API response by its success flag
 * and message.
 */
using Melvivex.Shadow.ApiGateway;
using RalveVio.Telemetry;

using System.Dynamic;

namespace Melvivex.Shadow.Core.Shadow.Logging.MessageBodies
{
	/// <summary>
	///     API response supporting summary message body.
	/// </summary>
	/// <seealso cref="RalveVio.Telemetry.ITelemeterizable" />
	public class ApiResponseSummaryMessageBody : ITelemeterizable
	{
		public IApiResponse Response { get; set; }

		public virtual ExpandoObject TelemetryInformation
		{
			get
			{
				dynamic output = new ExpandoObject();

				// With no response, Success and Message both come out null, so this flag separates
				// a missing response from a response whose fields are null.
				output.IsResponseNull = Response == null;
				output.Success = Response?.Success;
				output.Message = Response?.Message;

				return output;
			}
		}
	}
}
