/*
 * Holds the editable details of a local server. Name, Description and Domain are stored through
 * the inherited Get and Set, while Address is a plain auto-property. Text output, hashing,
 * equality and the copy constructor are each written out by hand, and each adds only Address to
 * what the base type already handles. So the three stored strings reach those operations only
 * through the base.
 */
using System;
using System.Collections.Generic;
using System.Text;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Shared.Addresses.Forms;

namespace galneTra.Cms.ViewModels.LocalServers.Forms;

public record UpdateLocalServerForm : Model
{
  protected override Type EqualityContract => typeof(UpdateLocalServerForm);

  public string? Name
  {
    get => Get<string?>(nameof(Name));
    set => Set(value, nameof(Name));
  }

  public string? Description
  {
    get => Get<string?>(nameof(Description));
    set => Set(value, nameof(Description));
  }

  public string? Domain
  {
    get => Get<string?>(nameof(Domain));
    set => Set(value, nameof(Domain));
  }

  public UpdateAddressForm? Address { get; set; }

  public override string ToString()
  {
    var builder = new StringBuilder();
    builder.Append(nameof(UpdateLocalServerForm));
    builder.Append(" { ");
    // PrintMembers here always returns true, so the text always ends in " }". If the base prints
    // nothing and only Name is set, the result is UpdateLocalServerForm { Name = A, Description =
    // , Domain = , Address = }, because a null value appends nothing.
    if (PrintMembers(builder)) builder.Append(' ');
    builder.Append('}');
    return builder.ToString();
  }

  protected override bool PrintMembers(StringBuilder builder)
  {
    // The comma is added only when the base wrote members, so the list never starts with a stray
    // separator.
    if (base.PrintMembers(builder)) builder.Append(", ");
    builder.Append("Name = ");
    builder.Append(Name);
    builder.Append(", Description = ");
    builder.Append(Description);
    builder.Append(", Domain = ");
    builder.Append(Domain);
    builder.Append(", Address = ");
    builder.Append(Address);
    return true;
  }

  public override int GetHashCode()
  {
    var num1 = base.GetHashCode();
    var equalityComparer = EqualityComparer<UpdateAddressForm?>.Default;
    var address = Address;
    var hashCode = equalityComparer.GetHashCode(address);
    // Mixes the base hash with the Address hash, and the default comparer hashes a null Address as
    // zero.
    return num1 * -1521134295 + hashCode;
  }

  /// <summary>
  /// The &amp;&amp; binds tighter than ||, so a different instance must pass base equality and also
  /// have an equal Address.
  /// </summary>
  public virtual bool Equals(UpdateLocalServerForm? other) =>
    ReferenceEquals(this, other) || base.Equals(other) &&
    EqualityComparer<UpdateAddressForm?>.Default.Equals(Address, other.Address);

  /// <summary>
  /// Runs for with-expressions. Only Address is assigned here, and the rest is left to the base
  /// copy constructor.
  /// </summary>
  protected UpdateLocalServerForm(UpdateLocalServerForm original) : base(original) =>
    Address = original.Address;

  public UpdateLocalServerForm()
  {
  }
}
