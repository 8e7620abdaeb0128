/*
 * Root of the inventory form chain. It derives directly from Model and declares no properties, so
 * its text, hash and equality come entirely from Model plus its own type contract.
 * CreateInventoryForm and InventoryModel stack on it the same way.
 */
using System;
using System.Text;
using galneTra.Platform.Standard.Models;

namespace galneTra.Cms.ViewModels.Inventories.Forms;

public record UpdateInventoryForm : Model
{
  protected override Type EqualityContract => typeof(UpdateInventoryForm);

  public override string ToString()
  {
    var builder = new StringBuilder();
    builder.Append(nameof(UpdateInventoryForm));
    builder.Append(" { ");
    if (PrintMembers(builder)) builder.Append(' ');
    builder.Append('}');
    return builder.ToString();
  }

  protected override bool PrintMembers(StringBuilder builder) => base.PrintMembers(builder);

  public override int GetHashCode() => base.GetHashCode();

  /// <summary>
  /// A different instance is equal only when base equality holds, and for records that includes a
  /// matching EqualityContract.
  /// </summary>
  public virtual bool Equals(UpdateInventoryForm? other) =>
    ReferenceEquals(this, other) || base.Equals(other);

  protected UpdateInventoryForm(UpdateInventoryForm original) : base(original)
  {
  }

  public UpdateInventoryForm()
  {
  }
}
