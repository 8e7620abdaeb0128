/*
 * These tests check that the Id value type moves between numbers and base-36 text in several ways:
 * casts, its constructors, System.Text.Json, Newtonsoft.Json, a TypeDescriptor converter, and the
 * id text held in a CreatedResult. Every path maps an empty Id to null and maps null or unreadable
 * input to an empty Id.
 */
using System.ComponentModel;
using System.Text.Json;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Identifier;
using Microsoft.AspNetCore.Mvc;
using Xunit;

namespace galneTra.Tests.Standard;

public class IdTests
{
    public record Holder(Id Id, Id? Other);

    [Fact]
    public void Id_travels_as_base36_text_and_back()
    {
        // 1295 is 35 × 36 + 35, so both base-36 digits are Z.
        Id id = 1295L;
        Assert.Equal("ZZ", (string)id);
        // Lower-case text parses to the same value, so parsing ignores case.
        Assert.Equal(id, (Id)"zz");
        Assert.Equal(1295L, (long)new Id("ZZ"));
        // Text that is not base 36 gives an empty Id instead of throwing.
        Assert.True(new Id("not base36!").IsEmpty);
        Assert.True(Id.Empty.IsEmpty);
        Assert.Null((long?)Id.Empty);
    }

    [Fact]
    public void System_text_json_writes_empty_as_null_and_reads_null_as_empty()
    {
        // 36 is written as "10", and a null Id? is written as null.
        var json = JsonSerializer.Serialize(new Holder(36, null));
        Assert.Equal("{\"Id\":\"10\",\"Other\":null}", json);
        Assert.Equal(new Holder(36, null), JsonSerializer.Deserialize<Holder>(json));
        // An empty Id is written as JSON null, just as a missing Id? is.
        Assert.Equal("{\"Id\":null,\"Other\":\"1\"}", JsonSerializer.Serialize(new Holder(Id.Empty, 1)));
        Assert.True(JsonSerializer.Deserialize<Holder>("{\"Id\":null}")!.Id.IsEmpty);
    }

    [Fact]
    public void Newtonsoft_round_trips_ids_and_empty_ones()
    {
        // 37 is written as "11".
        var json = Newtonsoft.Json.JsonConvert.SerializeObject(new Holder(37, Id.Empty));
        Assert.Equal("{\"Id\":\"11\",\"Other\":null}", json);
        // The empty Other was written as null and reads back as null, so the record equals one
        // built with null.
        Assert.Equal(new Holder(37, null), Newtonsoft.Json.JsonConvert.DeserializeObject<Holder>(json));
    }

    [Fact]
    public void Type_converter_binds_route_text_and_turns_bad_input_into_null()
    {
        var converter = TypeDescriptor.GetConverter(typeof(Id));
        Assert.Equal(new Id(35), converter.ConvertFrom("Z"));
        Assert.Equal("Z", converter.ConvertTo(new Id(35), typeof(string)));
        // An empty route value converts to null, so binding gets no Id.
        Assert.Null(converter.ConvertFrom(string.Empty));
    }

    [Fact]
    public void A_created_result_gives_its_id_as_an_id_or_a_long()
    {
        // The location text is "16", which is 42 in base 36, and As reads it back.
        IActionResult created = new CreatedResult((string)new Id(42), null);
        Assert.Equal(new Id(42), created.As<Id>());
        Assert.Equal(42L, created.As<long>());
    }
}
