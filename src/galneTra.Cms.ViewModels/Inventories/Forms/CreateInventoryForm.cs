/*
 * Form for creating an inventory item. It inherits every member from UpdateInventoryForm and
 * overrides the record plumbing only to get its own type name and equality contract.
 */
using System;
using System.Text;

namespace galneTra.Cms.ViewModels.Inventories.Forms;

public record CreateInventoryForm : UpdateInventoryForm
{
  protected override Type EqualityContract => typeof(CreateInventoryForm);

  public override string ToString()
  {
    var builder = new StringBuilder();
    builder.Append(nameof(CreateInventoryForm));
    builder.Append(" { ");
    if (PrintMembers(builder)) builder.Append(' ');
    builder.Append('}');
    return builder.ToString();
  }

  /// <summary>
  /// Nothing is printed beyond what the base prints, so only the leading type name in ToString
  /// differs.
  /// </summary>
  protected override bool PrintMembers(StringBuilder builder) => base.PrintMembers(builder);

  public override int GetHashCode() => base.GetHashCode();

  public virtual bool Equals(CreateInventoryForm? other) =>
    ReferenceEquals(this, other) || base.Equals(other);

  protected CreateInventoryForm(CreateInventoryForm original) : base(original)
  {
  }

  public CreateInventoryForm()
  {
  }
}
