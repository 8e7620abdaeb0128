/*
 * Supplies AutoMapper conversions between scalar types: date and time types, Id and long, and
 * decimal to string. Each pair is built with ConstructUsing. Most nullable pairs check HasValue
 * and return null rather than a default value.
 */
using System;
using AutoMapper;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Platform.Standard.Models;

public class PrimitivesMap : Profile
{
	public PrimitivesMap()
	{
		// LocalDateTime shifts the instant into the host's time zone and drops the offset, so
		// 12:00+00:00 becomes 14:00 on a UTC+2 host.
		CreateMap<DateTimeOffset, DateTime>().ConstructUsing(e => e.LocalDateTime);
		CreateMap<DateTimeOffset?, DateTime?>().ConstructUsing(e => e.HasValue ? e.Value.LocalDateTime : null);
		// The time of day is taken after the conversion to local time, not from the original
		// offset.
		CreateMap<DateTimeOffset?, TimeOnly?>().ConstructUsing(e => e.HasValue ? e.Value.LocalDateTime.ToTimeOnly() : null);
		CreateMap<DateTimeOffset?, TimeSpan?>().ConstructUsing(e => e.HasValue ? e.Value.LocalDateTime.TimeOfDay : null);
		// The implicit DateTime conversion uses Kind: Utc gives offset zero, while Local and
		// Unspecified take the host's local offset.
		CreateMap<DateTime, DateTimeOffset>().ConstructUsing(e => e);
		CreateMap<DateTime?, DateTimeOffset?>().ConstructUsing(e => e.HasValue ? e.Value : null);
		CreateMap<DateTime?, TimeOnly?>().ConstructUsing(e => e.HasValue ? e.Value.TimeOfDay.ToTimeOnly() : null);
		CreateMap<DateTime?, TimeSpan?>().ConstructUsing(e => e.HasValue ? e.Value.TimeOfDay : null);
		CreateMap<TimeOnly, TimeSpan>().ConstructUsing(e => e.ToTimeSpan());
		CreateMap<TimeOnly?, TimeSpan?>().ConstructUsing(e => e.ToTimeSpan());
		CreateMap<TimeOnly?, DateTime?>().ConstructUsing(e => e.HasValue ? e.ToDateTime() : null);
		CreateMap<TimeOnly, DateTime>().ConstructUsing(e => e.ToDateTime());
		CreateMap<TimeOnly?, DateTimeOffset?>().ConstructUsing(e => e.HasValue ? e.ToDateTimeOffset() : null);
		CreateMap<TimeOnly, DateTimeOffset>().ConstructUsing(e => e.ToDateTimeOffset());
		CreateMap<TimeSpan, TimeOnly>().ConstructUsing(e => e.ToTimeOnly());
		CreateMap<TimeSpan?, TimeOnly?>().ConstructUsing(e => e.ToTimeOnly());
		CreateMap<TimeSpan?, DateTime?>().ConstructUsing(e => e.HasValue ? e.ToDateTime() : null);
		CreateMap<TimeSpan, DateTime>().ConstructUsing(e => e.ToDateTime());
		CreateMap<TimeSpan?, DateTimeOffset?>().ConstructUsing(e => e.HasValue ? e.ToDateTimeOffset() : null);
		CreateMap<TimeSpan, DateTimeOffset>().ConstructUsing(e => e.ToDateTimeOffset());
		// C2 formats as currency with two decimals in the current culture, so 1234.5 gives
		// "$1,234.50" under en-US.
		CreateMap<decimal, string>().ConstructUsing(e => $"{e:C2}");
		// Both directions rely on the implicit conversions between Id and long.
		CreateMap<Id, long>().ConstructUsing(e => e);
		CreateMap<long, Id>().ConstructUsing(e => e);
		// A null Id and an Id whose IsEmpty is true both become null.
		CreateMap<Id?, long?>().ConstructUsing(e => e.GetValueOrDefault().IsEmpty ? null : e);
		// Zero is treated like null, so 0 gives a null Id while 42 gives an Id from 42.
		CreateMap<long?, Id?>().ConstructUsing(e => e.HasValue == false || e.Value == 0 ? null : e.Value);
	}
}
