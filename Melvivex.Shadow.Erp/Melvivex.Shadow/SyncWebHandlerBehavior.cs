using System.Net;
using Melvivex.Shadow.Bus;
using Melvivex.Shadow.BusEvents;
using Melvivex.Shadow.Core.Properties;

namespace Melvivex.Shadow
{
	/// <summary>
	/// This class handles a web request/response from Melvivex.
	/// </summary>
	public class SyncWebHandlerBehavior : SyncCommandDecoratorBase
	{
		private readonly IEventBus _eventBus;

		/// <summary>
		/// Initializes a new instance of the <see cref="SyncWebHandlerBehavior"/> class.
		/// </summary>
		/// <param name="innerCommand">The inner command.</param>
		/// <param name="eventBus">The event bus.</param>
		public SyncWebHandlerBehavior(SyncCommandBase innerCommand, IEventBus eventBus)
			: base(innerCommand)
		{
			_eventBus = eventBus;
		}

		/// <summary>
		/// Executes the sync command.
		/// </summary>
		public override void Execute()
		{
			try
			{
				InnerCommand.Execute();
			}
			catch (WebException ex)
			{
				var handled = false;

				// Only HTTP status failures carry a response to inspect; timeouts and connection
				// errors are rethrown unchanged.
				if (ex.Status == WebExceptionStatus.ProtocolError)
				{
					var response = (HttpWebResponse)ex.Response;
					if (response.StatusCode == HttpStatusCode.Forbidden)
					{
						// A 403 means the user lacks sync permission, so the agent is asked to
						// close and shows that message.
						_eventBus.Send<SyncAgentNeedToCloseMessage>(new SyncAgentNeedToCloseMessage { ConfirmPrompt = Resources.UserHasNoSyncPermission });
						handled = true;
					}
					else if (response.StatusCode == HttpStatusCode.Conflict)
					{
						// A 409 is read as changed terms and conditions rather than a data
						// conflict.
						_eventBus.Publish<TermsAndConditionsChangedEvent>();
						handled = true;
					}
					else if (response.StatusCode == HttpStatusCode.BadRequest)
					{
						_eventBus.Publish<MelvivexValidationErrorEvent>();
						handled = true;
					}
				}

				// if the exception / status code is not handled, just rethrow
				if (!handled)
				{
					// A bare rethrow keeps the original stack trace for callers further out.
					throw;
				}
			}
		}
	}
}
