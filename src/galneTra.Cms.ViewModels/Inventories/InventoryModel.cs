/*
 * An inventory item record that adds nothing to CreateInventoryForm except its own type identity.
 * It therefore carries exactly the fields of the inventory forms, and its text shows its own name
 * around the inherited members.
 */
using System;
using System.Text;
using galneTra.Cms.ViewModels.Inventories.Forms;

namespace galneTra.Cms.ViewModels.Inventories;

public record InventoryModel : CreateInventoryForm
{
  /// <summary>
  /// Because this contract differs, an InventoryModel never equals a CreateInventoryForm holding
  /// the same values.
  /// </summary>
  protected override Type EqualityContract => typeof(InventoryModel);

  public override string ToString()
  {
    var builder = new StringBuilder();
    builder.Append(nameof(InventoryModel));
    builder.Append(" { ");
    if (PrintMembers(builder)) builder.Append(' ');
    builder.Append('}');
    return builder.ToString();
  }

  protected override bool PrintMembers(StringBuilder builder) => base.PrintMembers(builder);

  public override int GetHashCode() => base.GetHashCode();

  public virtual bool Equals(InventoryModel? other) =>
    ReferenceEquals(this, other) || base.Equals(other);

  protected InventoryModel(InventoryModel original) : base(original)
  {
  }

  public InventoryModel()
  {
  }
}
