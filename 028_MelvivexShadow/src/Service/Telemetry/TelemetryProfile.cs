using System;
using System.Dynamic;
using System.Linq;
using AutoMapper;
using Melvivex.Shadow.Client.Integration.Bus;
using Melvivex.Shadow.Client.Integration.Telemetry;

namespace Melvivex.Shadow.Service.Telemetry
{
    /// <summary>
    /// AutoMapper calls Configure when this profile is added to the mapper configuration.
    /// </summary>
    public class TelemetryProfile : Profile
    {
        protected override void Configure()
        {
            Mapper.CreateMap<Client.Integration.Telemetry.QuickBooksVersionInfo, Service.Telemetry.QuickBooksVersionInfo>();

            Mapper.CreateMap<Client.Integration.Telemetry.TelemetrySession, Service.Telemetry.TelemetrySession>()
                .ForMember(d => d.WindowsUserName, o => o.UseValue(Environment.UserName));

            Mapper.CreateMap<Client.Integration.Telemetry.TelemetryMessage, Service.Telemetry.TelemetryMessage>();

            // Plain values go to the "BI" business stream; every error and timing map below goes
            // to "Dev".
            Mapper.CreateMap<SingleValueTelemetryMessage, Service.Telemetry.TelemetryMessage>()
                .ForMember(d => d.Stream, o => o.UseValue("BI"))
                .ForMember(d => d.Data, o => o.ResolveUsing(r =>
                {
                    // ExpandoObject lets each record type send its own set of fields under Data
                    // while sharing one outgoing message type.
                    dynamic dataObject = new ExpandoObject();
                    dataObject.Value = r.Value;

                    return dataObject;
                }));

            Mapper.CreateMap<ErrorTelemetryMessage<Exception>, Service.Telemetry.TelemetryMessage>()
                .ForMember(d => d.Stream, o => o.UseValue("Dev"))
                .ForMember(d => d.Data, o => o.ResolveUsing(r =>
                {
                    dynamic dataObject = new ExpandoObject();
                    dataObject.Direction = r.Direction.ToString();
                    // ExceptionName holds the exception's message, not its type name, and a null
                    // Exception throws here, so error records must always carry one.
                    dataObject.ExceptionName = r.Exception.Message;
                    dataObject.Exception = r.Exception;
                    dataObject.LogSteps = r.LogSteps;
                    dataObject.ErrorMessage = r.ErrorMessage;
                    dataObject.ErrorCode = r.ErrorCode;

                    return dataObject;
                }));

            Mapper.CreateMap<ItemErrorTelemetryMessage<Exception, Domain.Sync.ITelemeterizable>, Service.Telemetry.TelemetryMessage>()
                .ForMember(d => d.Stream, o => o.UseValue("Dev"))
                .ForMember(d => d.Data, o => o.ResolveUsing(r =>
                {
                    dynamic dataObject = new ExpandoObject();
                    dataObject.ExceptionName = r.Exception.Message;
                    dataObject.Exception = r.Exception;
                    dataObject.LogSteps = r.LogSteps;
                    dataObject.ErrorMessage = r.ErrorMessage;
                    dataObject.ErrorCode = r.ErrorCode;
                    dataObject.Direction = r.Direction.ToString();
                    // A record with no item still maps, with ItemInformation set to null rather
                    // than failing.
                    dataObject.ItemInformation = r.Item == null ? null : r.Item.TelemetryInformation;

                    return dataObject;
                }));

            Mapper.CreateMap<ItemsErrorTelemetryMessage<Exception, System.Collections.Generic.IEnumerable<Domain.Sync.ITelemeterizable>>, Service.Telemetry.TelemetryMessage>()
                .ForMember(d => d.Stream, o => o.UseValue("Dev"))
                .ForMember(d => d.Data, o => o.ResolveUsing(r =>
                {
                    dynamic dataObject = new ExpandoObject();
                    dataObject.ExceptionName = r.Exception.Message;
                    dataObject.Exception = r.Exception;
                    dataObject.LogSteps = r.LogSteps;
                    dataObject.ErrorMessage = r.ErrorMessage;
                    dataObject.ErrorCode = r.ErrorCode;
                    dataObject.Direction = r.Direction.ToString();
                    // Select is lazy, so TelemetryInformation is read from each item only when the
                    // payload is enumerated, for example at serialization, not during mapping.
                    dataObject.Items = r.Items == null ? null : r.Items.Select(x => x.TelemetryInformation);

                    return dataObject;
                }));

            // The unqualified TelemetryMessage here resolves to the service type, since this file
            // sits in the Service.Telemetry namespace.
            Mapper.CreateMap<Client.Integration.Bus.TimestampTelemetryMessage, TelemetryMessage>()
                .ForMember(d => d.Stream, o => o.UseValue("Dev"))
                .ForMember(d => d.Data, o => o.ResolveUsing(r =>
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
