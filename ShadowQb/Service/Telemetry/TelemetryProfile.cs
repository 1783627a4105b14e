/*
 * Registers AutoMapper maps that turn client-side telemetry objects into the service's
 * TelemetryMessage, TelemetrySession and QuickBooksVersionInfo types. Version info and plain
 * telemetry messages map member by member with the same names. Sessions are also given the user
 * name of the process doing the mapping. Each specialised message type gets a fixed Stream label:
 * "BI" for single values and "Dev" for errors and timestamps. Its Data is a dynamic ExpandoObject
 * built from that message's own fields.
 */
using System;
using System.Dynamic;
using System.Linq;
using AutoMapper;
using Melvivex.Shadow.Client.Integration.Bus;
using Melvivex.Shadow.Client.Integration.Telemetry;

namespace Melvivex.Shadow.Service.Telemetry
{
    /// <summary>
    /// The maps are created when the profile is constructed, before it is added to the mapper configuration.
    /// </summary>
    public class TelemetryProfile : Profile
    {
        public TelemetryProfile()
        {
            // The Data payloads below are ExpandoObjects typed dynamic, so they come as object: they
            // go to the message as built, not copied member by member (an object has none).
            CreateMap<object, ExpandoObject>().ConvertUsing(data => (ExpandoObject)data);

            CreateMap<Client.Integration.Telemetry.QuickBooksVersionInfo, Service.Telemetry.QuickBooksVersionInfo>();

            // WindowsUserName ignores any value on the source and is read from
            // Environment.UserName, so it names the account the mapping process runs under at the
            // moment Map is called.
            CreateMap<Client.Integration.Telemetry.TelemetrySession, Service.Telemetry.TelemetrySession>()
                .ForMember(d => d.WindowsUserName, o => o.MapFrom((src, dest) => Environment.UserName));

            CreateMap<Client.Integration.Telemetry.TelemetryMessage, Service.Telemetry.TelemetryMessage>();

            CreateMap<SingleValueTelemetryMessage, Service.Telemetry.TelemetryMessage>()
                .ForMember(d => d.Stream, o => o.MapFrom((src, dest) => "BI"))
                .ForMember(d => d.Data, o => o.MapFrom((r, dest) =>
                {
                    // The value is wrapped under a single Value property rather than becoming Data
                    // itself, which gives readers one fixed key to look for.
                    dynamic dataObject = new ExpandoObject();
                    dataObject.Value = r.Value;

                    return dataObject;
                }));

            CreateMap<ErrorTelemetryMessage<Exception>, Service.Telemetry.TelemetryMessage>()
                .ForMember(d => d.Stream, o => o.MapFrom((src, dest) => "Dev"))
                .ForMember(d => d.Data, o => o.MapFrom((r, dest) =>
                {
                    // Exception must be non-null, because its Message is read directly to fill
                    // ExceptionName. Direction is stored as its ToString text.
                    dynamic dataObject = new ExpandoObject();
                    dataObject.Direction = r.Direction.ToString();
                    dataObject.ExceptionName = r.Exception.Message;
                    dataObject.Exception = r.Exception;
                    dataObject.LogSteps = r.LogSteps;
                    dataObject.ErrorMessage = r.ErrorMessage;
                    dataObject.ErrorCode = r.ErrorCode;

                    return dataObject;
                }));

            CreateMap<ItemErrorTelemetryMessage<Exception, Domain.Sync.ITelemeterizable>, Service.Telemetry.TelemetryMessage>()
                .ForMember(d => d.Stream, o => o.MapFrom((src, dest) => "Dev"))
                .ForMember(d => d.Data, o => o.MapFrom((r, dest) =>
                {
                    // This carries the same error fields as the map above, plus ItemInformation
                    // for the one item involved.
                    dynamic dataObject = new ExpandoObject();
                    dataObject.ExceptionName = r.Exception.Message;
                    dataObject.Exception = r.Exception;
                    dataObject.LogSteps = r.LogSteps;
                    dataObject.ErrorMessage = r.ErrorMessage;
                    dataObject.ErrorCode = r.ErrorCode;
                    dataObject.Direction = r.Direction.ToString();
                    // A missing Item gives a null ItemInformation instead of throwing, so the
                    // error can still be reported without an item.
                    dataObject.ItemInformation = r.Item == null ? null : r.Item.TelemetryInformation;

                    return dataObject;
                }));

            CreateMap<ItemsErrorTelemetryMessage<Exception, System.Collections.Generic.IEnumerable<Domain.Sync.ITelemeterizable>>, Service.Telemetry.TelemetryMessage>()
                .ForMember(d => d.Stream, o => o.MapFrom((src, dest) => "Dev"))
                .ForMember(d => d.Data, o => o.MapFrom((r, dest) =>
                {
                    dynamic dataObject = new ExpandoObject();
                    dataObject.ExceptionName = r.Exception.Message;
                    dataObject.Exception = r.Exception;
                    dataObject.LogSteps = r.LogSteps;
                    dataObject.ErrorMessage = r.ErrorMessage;
                    dataObject.ErrorCode = r.ErrorCode;
                    dataObject.Direction = r.Direction.ToString();
                    // Select is deferred, so TelemetryInformation is read from each item only when
                    // Items is enumerated, for example during serialization, and again on each
                    // later enumeration. Null Items stays null.
                    dataObject.Items = r.Items == null ? null : r.Items.Select(x => x.TelemetryInformation);

                    return dataObject;
                }));

            // The unqualified TelemetryMessage resolves to Service.Telemetry.TelemetryMessage,
            // because types in the enclosing namespace take precedence over those brought in by
            // using directives.
            CreateMap<Client.Integration.Bus.TimestampTelemetryMessage, TelemetryMessage>()
                .ForMember(d => d.Stream, o => o.MapFrom((src, dest) => "Dev"))
                .ForMember(d => d.Data, o => o.MapFrom((r, dest) =>
                {
                    dynamic dataObject = new ExpandoObject();
                    dataObject.WorkName = r.WorkName;
                    dataObject.Message = r.Message;
                    dataObject.SequenceId = r.SequenceId;
                    dataObject.WorkTypeDescription = r.WorkTypeDescription;
                    dataObject.WorkType = r.WorkType;
                    dataObject.Timestamp = r.Timestamp;
                    dataObject.DurationMilliseconds = r.DurationMilliseconds;

                    return dataObject;
                }));
        }
    }
}
