/*
 * Loads the teaching-hour loads for a discipline and campaign, optionally narrowed by group, and
 * decides whether the add action is offered. Changes of DisciplineId or CampaignId reach the
 * command after 500 ms of throttling. The can-execute check needs both ids, while GroupId is only
 * read when the query runs.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.ViewModels.Studies.Classes;
using galneTra.Platform.ViewModels.Studies.Lessons;
using ReactiveUI;

namespace galneTra.UI.Desktop.ViewModels;

/// <summary>
///   Student time load
/// </summary>
public class ClassesViewModel : ReactiveListView<ClassModel>
{
    private Id    _campaignId;
    private Id    _disciplineId;
    private Id    _groupId;
    private bool  _canAdd;

    /// <summary>
    ///   ctor
    /// </summary>
    public ClassesViewModel()
    {
        Title     = Lang.Hours_Rate;
        TitleText = Lang.No_Time_Load_Yet;
        ActionText = Lang.Add_a_Time_Load;

        // All three ids go into the query, but GroupId is not watched, so changing it alone does
        // not reload the list.
        Command = Of(() => App.Get<ClassClient>()
                              .Query(e => e.GroupId      = _groupId,
                                     e => e.DisciplineId = _disciplineId,
                                     e => e.CampaignId   = _campaignId),
                     this.WhenAnyValue(e => e.DisciplineId, e => e.CampaignId)
                         .Select(e =>
                                 {
                                     if(!e.Item1.IsEmpty && !e.Item2.IsEmpty) return true;

                                     UxState = UxState.NoData;

                                     return false;
                                 }),
                     null,
                     () =>
                     {
                         // Adding needs both ids plus permission to add a LessonModel. The prompt
                         // to pick a discipline only appears when the discipline is missing: with
                         // a discipline but no campaign, CanAdd is false and no prompt is set.
                         CanAdd = !_disciplineId.IsEmpty && !_campaignId.IsEmpty && App.Has<LessonModel>(EntityAction.Add);

                         if(!CanAdd && _disciplineId.IsEmpty)
                         {
                             UxState   = UxState.NoData;
                             ErrorText = Lang.Please_select_a_discipline;
                         }
                     });

        // Throttle runs before DistinctUntilChanged, so a pair that returns to its last emitted
        // value within the quiet period causes no reload.
        this.WhenAnyValue(e => e.DisciplineId, e => e.CampaignId)
            .Throttle(TimeSpan.FromMilliseconds(500), RxApp.MainThreadScheduler)
            .DistinctUntilChanged()
            .Select(_ => Unit.Default)
            .InvokeCommand(Command);
    }



    public Id  DisciplineId
    {
        get => _disciplineId;
        set => this.RaiseAndSetIfChanged(ref _disciplineId, value);
    }

    public Id CampaignId
    {
        get => _campaignId;
        set => this.RaiseAndSetIfChanged(ref _campaignId, value);
    }

    public Id GroupId
    {
        get => _groupId;
        set => this.RaiseAndSetIfChanged(ref _groupId, value);
    }

    public bool CanAdd
    {
        get => _canAdd;
        set => this.RaiseAndSetIfChanged(ref _canAdd, value);
    }

}
