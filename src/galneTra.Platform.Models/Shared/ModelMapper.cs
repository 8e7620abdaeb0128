/*
 * Registers AutoMapper mappings between platform entities, their view models and create and update
 * forms through the base class's Map overloads, all inside the constructor, so they exist once an
 * instance is built. Several self-mappings ignore identity and ownership members, and the
 * operation mapping fills display names after the automatic member copy. A small endpoint class
 * pairs a service name and URL with a port.
 */
using System;
using AutoMapper;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Geo;
using galneTra.Platform.Models.Platform.Jobs;
using galneTra.Platform.Models.Shared.Rules;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.ViewModels.Shared.Addresses;
using galneTra.Platform.ViewModels.Shared.Addresses.Forms;
using galneTra.Platform.ViewModels.Shared.EntityAttributes;
using galneTra.Platform.ViewModels.Shared.EntityAttributes.Forms;
using galneTra.Platform.ViewModels.Shared.Operations;
using galneTra.Platform.ViewModels.Shared.Operations.Forms;
using galneTra.Platform.ViewModels.Shared.Rules;
using galneTra.Platform.ViewModels.Security.Auditing;

namespace galneTra.Platform.Models.Shared;

public class ModelMapper : Standard.Models.ModelMap
{
    public ModelMapper()
    {
        Map<EntityAttribute, EntityAttributeModel, EntityAttributeCreateForm, EntityAttributeUpdateForm>();

        Map<Address, AddressModel, AddressCreateForm, AddressUpdateForm>();

        Map<Operation, OperationCreateForm, OperationUpdateForm>();
        // Ignoring Id means that mapping one error onto another leaves the destination's Id
        // unchanged.
        Map<Standard.Models.Error, Standard.Models.Error>(map =>
        {
            map.ForMember(e => e.Id, v => v.Ignore());
        });
        // Identity, ownership, chaining, history and culture members are ignored, so mapping onto
        // an existing job keeps the target's own values for them.
        Map<BackgroundJob, BackgroundJob>(map =>
        {
            map.ForMember(e => e.Id, v => v.Ignore());
            map.ForMember(e => e.CreatedBy, v => v.Ignore());
            map.ForMember(e => e.AccountId, v => v.Ignore());
            map.ForMember(e => e.PreviousBackgroundJobId, v => v.Ignore());
            map.ForMember(e => e.History, v => v.Ignore());
            map.ForMember(e => e.Culture, v => v.Ignore());
        });


        // The terms and privacy texts are left unset by this mapping and must be filled
        // separately.
        Map<BusinessSetting, SettingsModel>(map =>
        {
            map.ForMember(e => e.TermsOfServiceText, v =>
            {
                v.Ignore();
            });
            map.ForMember(e => e.PrivacyPolicyText, v =>
            {
                v.Ignore();
            });
        });

        // AfterMap runs after the member copy, so model.Items is already populated here.
        Map<Operation, OperationModel>(map => map.AfterMap((entry, model) =>
        {
            model.EntityName = entry.Entity.GetName();
            model.ActionName = entry.Action.GetName();
            model.StateName = entry.State.GetName();

            var modelType = entry.Entity.Type();
            foreach (var item in model.Items)
            {
                // A null type or a null PropertyName result keeps the item's existing name.
                item.Name = modelType?.PropertyName(item.Name) ?? item.Name;
            }
        }));

        Map<RuleSetting, RuleSettingModel, RuleSettingCreateForm, RuleSettingUpdateForm>();
    }
}

public class ServiceEndPoint(string serviceName, Uri url)
{
    public string ServiceName { get; set; } = serviceName;
    public Uri Url { get; set; } = url;
    /// <summary>
    /// The constructor does not set Port, so it stays 0 until assigned.
    /// </summary>
    public int Port { get; set; }
}
