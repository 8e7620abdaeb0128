/*
 * Describes one item in a search result list: which entity kind it points to, the action and state
 * attached to it, and display details such as title, subtitle, icon, link, colour, badge,
 * selection and quantity. Every property keeps its value in the base Model's keyed store through
 * Get and Set, reading by its own property name, so the record declares no backing fields.
 * Value-type properties pass a fallback to Get: EntityKind.Default, EntityAction.None,
 * ActionState.None and 0. ToString gives a short display text, while PrintMembers lists every
 * property.
 */
namespace galneTra.Platform.Models.Shared
{
    using System;
    using System.Text;
    using galneTra.Platform.Geo.Standard;
    using galneTra.Platform.Standard.Models;
    using galneTra.Platform.Standard.Models.Definition.Shared;
    using galneTra.Platform.Standard.Models.Indentifier;
    using galneTra.Platform.Standard.Models.Processing;

    /// <summary>
    /// Represents a search entity kind.
    /// </summary>
    public record SearchModel : Model, IActionState, IHaveName, IHaveDescription
    {
        /// <summary>
        /// Name of the search entity.
        /// </summary>
        public string? Name
        {
            get => Get<string?>(name: nameof(Name));
            set => Set(value: value);
        }

        /// <summary>
        /// Gets or sets the kind entity.
        /// </summary>
        public EntityKind Entity
        {
            get => Get(name: nameof(Entity), defaultValue: EntityKind.Default);
            set => Set(value: value);
        }

        /// <summary>
        /// Gets or sets action to perform on the item.
        /// </summary>
        public EntityAction Action
        {
            get => Get(name: nameof(Action), defaultValue: EntityAction.None);
            set => Set(value: value);
        }

        /// <summary>
        /// Sate of the current item.
        /// </summary>
        public ActionState State
        {
            get => Get(name: nameof(State), defaultValue: ActionState.None);
            set => Set(value: value);
        }

        public string? Title
        {
            get => Get<string?>(name: nameof(Title));
            set => Set(value: value);
        }

        public string? SubTitle
        {
            get => Get<string?>(name: nameof(SubTitle));
            set => Set(value: value);
        }

        public Id? IconId
        {
            get => Get<Id?>(name: nameof(IconId));
            set => Set(value: value);
        }

        /// <summary>
        /// Optional description.
        /// </summary>
        public string? Description
        {
            get => Get<string?>(name: nameof(Description));
            set => Set(value: value);
        }

        public Uri? Link
        {
            get => Get<Uri?>(name: nameof(Link));
            set => Set(value: value);
        }

        public string? Color
        {
            get => Get<string?>(name: nameof(Color));
            set => Set(value: value);
        }

        /// <summary>
        /// Badge is non-nullable with 0 as its fallback, so an unset badge and a zero badge print
        /// the same.
        /// </summary>
        public int Badge
        {
            get => Get(name: nameof(Badge), defaultValue: 0);
            set => Set(value: value);
        }

        /// <summary>
        /// Selected and Quantity stay nullable, so "no value" is kept apart from false or zero.
        /// </summary>
        public bool? Selected
        {
            get => Get<bool?>(name: nameof(Selected));
            set => Set(value: value);
        }

        public decimal? Quantity
        {
            get => Get<decimal?>(name: nameof(Quantity));
            set => Set(value: value);
        }

        /// <summary>
        /// Joins Title and SubTitle with one space: Title "Maths" and SubTitle "Year 5" give "Maths
        /// Year 5", and when both are null the result is a single space.
        /// </summary>
        public override string ToString()
            => $"{Title} {SubTitle}";

        /// <summary>
        /// Adds every property to the record's printed form. When the base record has already
        /// written members it returns true, and a comma is added first so the list stays well
        /// formed.
        /// </summary>
        protected override bool PrintMembers(StringBuilder builder)
        {
            if (base.PrintMembers(builder))
            {
                builder.Append(value: ", ");
            }

            builder.Append(value: $"{nameof(Name)} = ");
            // A null string, or a null Link, appends nothing, which leaves just the label, for
            // example "Name = ".
            builder.Append(value: Name);
            builder.Append(value: $", {nameof(Entity)} = ");
            builder.Append(value: Entity.ToString());
            builder.Append(value: $", {nameof(Action)} = ");
            builder.Append(value: Action.ToString());
            builder.Append(value: $", {nameof(State)} = ");
            builder.Append(value: State.ToString());
            builder.Append(value: $", {nameof(Title)} = ");
            builder.Append(value: Title);
            builder.Append(value: $", {nameof(SubTitle)} = ");
            builder.Append(value: SubTitle);
            builder.Append(value: $", {nameof(IconId)} = ");
            builder.Append(value: IconId.ToString());
            builder.Append(value: $", {nameof(Description)} = ");
            builder.Append(value: Description);
            builder.Append(value: $", {nameof(Link)} = ");
            builder.Append(value: Link);
            builder.Append(value: $", {nameof(Color)} = ");
            builder.Append(value: Color);
            builder.Append(value: $", {nameof(Badge)} = ");
            builder.Append(value: Badge.ToString());
            builder.Append(value: $", {nameof(Selected)} = ");
            // Nullable value types print as an empty string when they hold no value.
            builder.Append(value: Selected.ToString());
            builder.Append(value: $", {nameof(Quantity)} = ");
            builder.Append(value: Quantity.ToString());

            // Always returns true because members were written, so a derived record's printer adds
            // its own comma before its members.
            return true;
        }
    }

}
