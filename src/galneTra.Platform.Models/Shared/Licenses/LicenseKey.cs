/*
 * Holds the contents of a license: identity, version, validity period, the machine and product it
 * is bound to, and named numeric limits and boolean attributes. The With, Named, For, During and
 * Add methods each set a field on the same instance and return it, so a key can be built in one
 * chained expression. None of them copies the key.
 */
namespace galneTra.Platform.Models.Shared.Licenses
{
    using System;
    using System.Collections.Generic;
    using galneTra.Platform.Standard.Models.Definition.Dates;
    using galneTra.Platform.Standard.Models.Definition.Shared;
    using galneTra.Platform.Standard.Models.Indentifier;

    public class LicenseKey : IDateRange, IHaveName, IHaveDescription
    {
        public static string SignaturePropName => "signature";

        public Id Id { get; set; }

        public int Version { get; set; } = 1;

        /// <summary>
        /// Limits map a name to an allowed count; a null count is stored as a value and does not
        /// remove the entry.
        /// </summary>
        public IDictionary<string, int?> Limits { get; set; } = new Dictionary<string, int?>();

        public IDictionary<string, bool?> Attributes { get; set; } = new Dictionary<string, bool?>();

        /// <summary>
        /// Name starts as null despite its non-nullable type, so Named needs to be called before
        /// the name is read.
        /// </summary>
        public string Name { get; set; } = null!;

        public string? Description { get; set; }

        public string? Machine { get; set; }

        public string? Product { get; set; }

        public DateTimeOffset? StartOn { get; set; }

        public DateTimeOffset? EndsOn { get; set; }

        public LicenseKey WithVersion(int version)
        {
            this.Version = version;
            return this;
        }

        public LicenseKey WithId(long id)
        {
            // Relies on a conversion from long to Id for the assignment.
            this.Id = id;
            return this;
        }

        public LicenseKey Named(string name)
        {
            this.Name = name;
            return this;
        }

        public LicenseKey WithDescription(string? description)
        {
            this.Description = description;
            return this;
        }

        public LicenseKey ForMachine(string? machine)
        {
            this.Machine = machine;
            return this;
        }

        public LicenseKey ForProduct(string? product)
        {
            this.Product = product;
            return this;
        }

        public LicenseKey During(DateTimeOffset? startOn, DateTimeOffset? endsOn)
        {
            StartOn = startOn;
            EndsOn = endsOn;
            return this;
        }

        /// <summary>
        /// Setting an existing name replaces its earlier limit instead of throwing; AddAttribute
        /// behaves the same way.
        /// </summary>
        public LicenseKey AddLimit(string name, int? limit)
        {
            this.Limits[name] = limit;
            return this;
        }

        public LicenseKey AddAttribute(string name, bool? value)
        {
            this.Attributes[name] = value;
            return this;
        }
    }
}
