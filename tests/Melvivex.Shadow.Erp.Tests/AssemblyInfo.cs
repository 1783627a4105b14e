// The tests share process-wide state (MelvivexContext, settings, AutoMapper), so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
