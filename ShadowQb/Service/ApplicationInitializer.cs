/*
 * Runs startup work once: it fires the telemetry sender if one was injected, then builds the
 * static AutoMapper configuration from every injected profile.
 */
using System.Collections.Generic;
using AutoMapper;

namespace Melvivex.Shadow.Service
{
    public class ApplicationInitializer
    {
        readonly ITelemetrySender _telemetrySender;
        readonly IEnumerable<Profile> _automapperProfiles;

        public ApplicationInitializer(ITelemetrySender telemetrySender, IEnumerable<Profile> automapperProfiles)
        {
            _telemetrySender = telemetrySender;
            _automapperProfiles = automapperProfiles;
        }

        public void Initialize()
        {
            if (_telemetrySender != null)
            {
                _telemetrySender.Execute();
            }
            
            if(_automapperProfiles != null)
            {
                // All profiles are added inside this one configuration callback; a null profile
                // collection skips it and leaves mapping unconfigured.
                Mapper.Initialize(config =>
                {
                    foreach (var profile in _automapperProfiles)
                        config.AddProfile(profile);
                });
            }

        }
    }
}
