using AutoMapper;

namespace RalveVio.Telemetry
{

	public static class AutoMapperConfiguration
	{
		public static void Configure()
		{
			// Initialize replaces any earlier static mapping configuration, so call once.
			// AutoMapper 8 refuses a second Initialize unless the old configuration is reset first.
			Mapper.Reset();
			Mapper.Initialize(config =>
			{
				config.AddProfile<TelemetryProfile>();
			});
		}
	}

}
