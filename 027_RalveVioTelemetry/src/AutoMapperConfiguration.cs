using AutoMapper;

namespace RalveVio.Telemetry
{

	public static class AutoMapperConfiguration
	{
		public static void Configure()
		{
			// Initialize replaces any earlier static mapping configuration, so call once.
			Mapper.Initialize(config =>
			{
				config.AddProfile<TelemetryProfile>();
			});
		}
	}

}
