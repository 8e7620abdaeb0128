/*
 * Extends the update form with the nested forms needed to create an order in one submission: an
 * account form, a reseller form and a list of item forms. They sit on top of the ids, channel and
 * invoice date inherited from UpdateOrderForm. Printing, hashing, equality and the copy
 * constructor all run the base step first and then handle these three fields in the same order.
 */
using System.Collections.ObjectModel;
using System.Text;
using galneTra.Cms.ViewModels.Resellers.Forms;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;

namespace galneTra.Cms.ViewModels.Orders.Forms;

/// <summary>
///     Represents a form for creating an order.
/// </summary>
public record CreateOrderForm : UpdateOrderForm
{
    /// <summary>
    /// Backing fields used by equality, hashing and copying; OrderModel declares its own Account,
    /// Reseller and Items, which do not replace these.
    /// </summary>
    private CreateAccountForm _account;
    private CreateResellerForm _reseller;
    private ObservableCollection<CreateOrderItemForm> _items;

    /// <inheritdoc />
    protected override Type EqualityContract => typeof(CreateOrderForm);

    /// <summary>
    ///     Gets or sets the account for the order.
    /// </summary>
    public CreateAccountForm Account
    {
        get => _account;
        set => _account = value;
    }

    /// <summary>
    ///     Gets or sets the reseller for the order.
    /// </summary>
    public CreateResellerForm Reseller
    {
        get => _reseller;
        set => _reseller = value;
    }

    /// <summary>
    ///     Gets or sets the items for the order.
    /// </summary>
    public ObservableCollection<CreateOrderItemForm> Items
    {
        get => _items;
        set => _items = value;
    }

    /// <inheritdoc />
    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("CreateOrderForm");
        builder.Append(" { ");
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }

        builder.Append('}');
        return builder.ToString();
    }

    /// <inheritdoc />
    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }

        builder.Append("Account = ");
        // StringBuilder.Append with a null object appends nothing, so an unset form prints as
        // "Account = , Reseller = ...".
        builder.Append((object)Account);
        builder.Append(", Reseller = ");
        builder.Append((object)Reseller);
        builder.Append(", Items = ");
        builder.Append((object)Items);
        return true;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        // Example with a base hash of 1 and all three fields null: 1 × -1521134295 = -1521134295,
        // and each later step multiplies that again, letting overflow wrap.
        return (((base.GetHashCode() * -1521134295) + EqualityComparer<CreateAccountForm>.Default.GetHashCode(_account)) * -1521134295 + EqualityComparer<CreateResellerForm>.Default.GetHashCode(_reseller)) * -1521134295 + EqualityComparer<ObservableCollection<CreateOrderItemForm>>.Default.GetHashCode(_items);
    }

    /// <inheritdoc />
    public virtual bool Equals(CreateOrderForm other)
    {
        // Items equality is by reference, so a rebuilt list with the same item forms makes two
        // otherwise identical forms unequal.
        return (object)this == other || base.Equals((UpdateOrderForm)other) && EqualityComparer<CreateAccountForm>.Default.Equals(_account, other._account) && EqualityComparer<CreateResellerForm>.Default.Equals(_reseller, other._reseller) && EqualityComparer<ObservableCollection<CreateOrderItemForm>>.Default.Equals(_items, other._items);
    }

    /// <inheritdoc />
    protected CreateOrderForm(CreateOrderForm original) : base(original)
    {
        _account = original._account;
        _reseller = original._reseller;
        // Shallow copy: the clone points at the same nested forms and the same item collection.
        _items = original._items;
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="CreateOrderForm" /> class.
    /// </summary>
    public CreateOrderForm()
    {
    }
}
