using System;

namespace Melvivex.Shadow
{
	/// <summary>
	/// This class determines if the operation should be canceled.
	/// </summary>
	public class SyncProgressIndicationBehavior : SyncCommandDecoratorBase
	{
		private readonly ISyncAgentContext _context;

		/// <summary>
		/// Initializes a new instance of the <see cref="SyncProgressIndicationBehavior"/> class.
		/// </summary>
		/// <param name="innerCommand">The inner command.</param>
		/// <param name="context">The current sync context.</param>
		public SyncProgressIndicationBehavior(SyncCommandBase innerCommand, ISyncAgentContext context)
			: base(innerCommand)
		{
			_context = context;
		}

		/// <summary>
		/// Executes the sync command.
		/// </summary>
		public override void Execute()
		{
			// The in-progress flag is set inside the try so the finally block always clears it
			// again.
			try
			{
				_context.SetIsSyncInProgress(true);
				InnerCommand.Execute();
			}
			catch (OperationCanceledException)
			{
				// Cancellation is recorded and swallowed; any other exception still propagates
				// after the flag is cleared.
				_context.SetIsSyncCanceled(true);
			}
			finally
			{
				_context.SetIsSyncInProgress(false);
			}
		}
	}
}
