using AutoMapper;
using galneTra.Academics.Models.Campus;
using galneTra.Academics.ViewModels.Campus.Rooms;
using galneTra.Academics.ViewModels.Campus.Rooms.Forms;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Portal.Models.Shared;
using galneTra.Portal.ViewModels.Orders;
using galneTra.Portal.ViewModels.Orders.Forms;
using Xunit;

namespace galneTra.Tests.Models;

/// <summary>
/// The profiles the server registers: every ModelMap of the library and 075's PrimitivesMap, one area each.
/// </summary>
public class MappingTests
{
    private static readonly MapperConfiguration Configuration =
        new(cfg => cfg.AddMaps(typeof(TeamModel).Assembly, typeof(galneTra.Platform.Standard.Models.PrimitivesMap).Assembly));

    private static readonly IMapper Mapper = Configuration.CreateMapper();

    [Fact]
    public void The_profiles_the_server_registers_compile()
    {
        Configuration.CompileMappings();
    }

    [Fact]
    public void Platform_maps_a_team_form_to_its_entity_and_back_to_its_model()
    {
        var team = Mapper.Map<Team>(new TeamCreateForm { Name = "Teachers", Description = "All teachers" });
        Assert.Equal(("Teachers", "All teachers"), (team.Name, team.Description));
        team.Id = 7;
        var model = Mapper.Map<TeamModel>(team);
        Assert.Equal(("Teachers", new Id(7)), (model.Name, model.Id));
    }

    [Fact]
    public void Security_maps_an_account_and_its_model_to_their_id()
    {
        Assert.Equal(new Id(7), Mapper.Map<Id>(new Account { Id = 7 }));
        Assert.Equal(new Id(7), Mapper.Map<Id>(new AccountModel { Id = 7 }));
    }

    [Fact]
    public void Academics_maps_a_room_form_to_its_entity_and_back_to_its_model()
    {
        var room = Mapper.Map<Room>(new RoomCreateForm { Name = "B12", Capacity = 30 });
        Assert.Equal(("B12", 30), (room.Name, room.Capacity));
        Assert.Equal(("B12", 30), (Mapper.Map<RoomModel>(room).Name, Mapper.Map<RoomModel>(room).Capacity));
    }

    [Fact]
    public void Academics_maps_a_letter_grading_system_that_has_no_scales_yet()
    {
        var system = new galneTra.Academics.Models.Groups.GradingSystem { Name = "Letters", Representation = galneTra.Academics.ViewModels.Studies.GradeRepresentation.Alpha, Max = 20 };
        Assert.Equal("Letters", Mapper.Map<galneTra.Academics.ViewModels.Branches.GradingSystems.GradingSystemModel>(system).Name);
    }

    [Fact]
    public void Portal_maps_an_order_form_to_its_entity_and_back_to_its_model()
    {
        var order = Mapper.Map<Order>(new OrderCreateForm { ResellerId = 42 });
        Assert.Equal(42, order.ResellerId);
        Assert.Equal(new Id(42), Mapper.Map<OrderModel>(order).ResellerId);
    }
}
