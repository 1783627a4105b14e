// The tests share process-wide state (Messenger.Default, AutoMapper, the web service stand-in, the UI thread), so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
