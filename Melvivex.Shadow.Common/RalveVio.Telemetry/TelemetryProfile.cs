/*
 * Converts several telemetry message types into one common TelemetryMessage with AutoMapper,
 * setting a stream label and packing each type's own fields into the Data payload. The maps take
 * effect once this profile is added to a mapper configuration. Members a map does not name are
 * matched by AutoMapper's usual name convention.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using AutoMapper;
using RalveVio.Telemetry.Messages;

namespace RalveVio.Telemetry
{
    public class TelemetryProfile : Profile
    {
        public TelemetryProfile()
        {
            // The four ignored members are not filled from the source, so they keep whatever value
            // the destination object already holds.
            CreateMap<BaseTelemetryMessage, TelemetryMessage>()
                .ForMember(d => d.Data, o => o.Ignore())
                .ForMember(d => d.Timings, o => o.Ignore())
                .ForMember(d => d.Stream, o => o.Ignore())
                .ForMember(d => d.Pipeline, o => o.Ignore());

            // Single values go to the "BI" stream, and Value is copied into Data unchanged.
            CreateMap<SingleValueTelemetryMessage, TelemetryMessage>()
                .ForMember(d => d.Stream, o => o.MapFrom(s => "BI"))
                .ForMember(d => d.Pipeline, o => o.Ignore())
                .ForMember(d => d.Timings, o => o.Ignore())
                .ForMember(d => d.Data, o => o.MapFrom(r => r.Value));

            CreateMap<ErrorTelemetryMessage<Exception>, TelemetryMessage>()
                .ForMember(d => d.Stream, o => o.MapFrom(s => "Dev"))
                .ForMember(d => d.Data, o => o.MapFrom((r, dest) =>
                {
                    // An ExpandoObject keeps Data limited to these assigned fields, and each
                    // property name here becomes a key in the payload.
                    dynamic exMessage = new ExpandoObject();
                    exMessage.Direction = r.Direction;
                    exMessage.ExceptionName = r.ErrorName;
                    exMessage.Exception = r.Exception;
                    exMessage.LogSteps = r.LogSteps;
                    exMessage.ErrorMessage = r.ErrorMessage;
                    exMessage.ErrorCode = r.ErrorCode;
                    return exMessage;
                }));

            CreateMap<TimestampTelemetryMessage, TelemetryMessage>()
                .ForMember(d => d.Stream, o => o.MapFrom(s => "Dev"))
                .ForMember(d => d.Data, o => o.MapFrom((r, dest) =>
                {
                    // Timestamp messages go to the "Dev" stream, with their work and timing fields
                    // copied one to one into Data.
                    dynamic timestampMessage = new ExpandoObject();
                    timestampMessage.WorkName = r.WorkName;
                    timestampMessage.Message = r.Message;
                    timestampMessage.SequenceId = r.SequenceId;
                    timestampMessage.WorkTypeDescription = r.WorkTypeDescription;
                    timestampMessage.WorkType = r.WorkType;
                    timestampMessage.Timestamp = r.Timestamp;
                    timestampMessage.DurationMilliseconds = r.DurationMilliseconds;
                    return timestampMessage;
                }));

            // This map matches only this exact closed generic source type, so other exception or
            // item types need their own map.
            CreateMap<ItemsErrorTelemetryMessage<Exception, IEnumerable<ITelemeterizable>>, TelemetryMessage>()
                .ForMember(d => d.Stream, o => o.MapFrom(s => "Dev"))
                .ForMember(d => d.Data, o => o.MapFrom((r, dest) =>
                {
                    dynamic exMessage = new ExpandoObject();
                    exMessage.ExceptionName = r.ErrorName;
                    exMessage.Exception = r.Exception;
                    exMessage.LogSteps = r.LogSteps;
                    exMessage.ErrorMessage = r.ErrorMessage;
                    exMessage.ErrorCode = r.ErrorCode;
                    exMessage.Direction = r.Direction;
                    // If Items is null, this stays null. Otherwise null entries are dropped, so
                    // [a, null, b] becomes [a.TelemetryInformation, b.TelemetryInformation]. The
                    // query is deferred and only runs when Data is enumerated.
                    exMessage.Items = r.Items?.Where(x => x != null).Select(x => x.TelemetryInformation);
                    return exMessage;
                }));
        }
    }
}
