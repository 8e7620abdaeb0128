/*
 * Extends the create-order form into a full order view that also carries free text, a loaded
 * account, a reseller and its line items, and gives the whole chain value semantics. Each override
 * calls its base version first, so printing, hashing, equality and copying walk from Model up
 * through UpdateOrderForm and CreateOrderForm before reaching the four fields here. The Account,
 * Reseller and Items declared here are separate from the base form's properties of the same names,
 * which keep their own storage, so both sets are compared, hashed and printed.
 */
using System.Collections.ObjectModel;
using System.Text;
using galneTra.Cms.ViewModels.Orders.Forms;
using galneTra.Cms.ViewModels.Resellers;
using galneTra.Platform.ViewModels.Security.Accounts;

namespace galneTra.Cms.ViewModels.Orders;

/// <summary>
///     Represents an order model.
/// </summary>
public record OrderModel : CreateOrderForm
{
    /// <summary>
    /// These backing fields are read directly by equality, hashing and the copy constructor, so the
    /// properties' accessors are bypassed there.
    /// </summary>
    private string _text;
    private AccountModel _account;
    private ResellerModel _reseller;
    private ObservableCollection<OrderItemModel> _items;

    /// <inheritdoc />
    protected override Type EqualityContract => typeof(OrderModel);

    /// <summary>
    ///     Gets or sets the text associated with the order.
    /// </summary>
    public string Text
    {
        get => _text;
        set => _text = value;
    }

    /// <summary>
    ///     Gets or sets the account associated with the order.
    /// </summary>
    public AccountModel Account
    {
        get => _account;
        set => _account = value;
    }

    /// <summary>
    ///     Gets or sets the reseller associated with the order.
    /// </summary>
    public ResellerModel Reseller
    {
        get => _reseller;
        set => _reseller = value;
    }

    /// <summary>
    ///     Gets or sets the collection of items associated with the order.
    /// </summary>
    public ObservableCollection<OrderItemModel> Items
    {
        get => _items;
        set => _items = value;
    }

    /// <inheritdoc />
    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("OrderModel");
        builder.Append(" { ");
        // PrintMembers here always returns true, so a space is always placed before the closing
        // brace, giving "OrderModel { ..., Items = ... }".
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
        // The comma is added only when a base level reports that it wrote members, so the list
        // never begins with a stray separator.
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }

        builder.Append("Text = ");
        builder.Append((object)Text);
        builder.Append(", Account = ");
        builder.Append((object)Account);
        builder.Append(", Reseller = ");
        builder.Append((object)Reseller);
        builder.Append(", Items = ");
        // ObservableCollection does not override ToString, so this prints the collection's type
        // name rather than its items.
        builder.Append((object)Items);
        return true;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        // Each step multiplies the running hash by -1521134295 and adds the next field's hash,
        // with null contributing 0 and overflow wrapping; with all four fields null the result is
        // the base hash times that multiplier four times over.
        return (((((base.GetHashCode() * -1521134295) + EqualityComparer<string>.Default.GetHashCode(_text)) * -1521134295) + EqualityComparer<AccountModel>.Default.GetHashCode(_account)) * -1521134295 + EqualityComparer<ResellerModel>.Default.GetHashCode(_reseller)) * -1521134295 + EqualityComparer<ObservableCollection<OrderItemModel>>.Default.GetHashCode(_items);
    }

    /// <inheritdoc />
    public virtual bool Equals(OrderModel other)
    {
        // Items is compared by reference, because ObservableCollection does not override Equals,
        // so two orders holding equal but distinct item collections are unequal.
        return (object)this == other || base.Equals((CreateOrderForm)other) && EqualityComparer<string>.Default.Equals(_text, other._text) && EqualityComparer<AccountModel>.Default.Equals(_account, other._account) && EqualityComparer<ResellerModel>.Default.Equals(_reseller, other._reseller) && EqualityComparer<ObservableCollection<OrderItemModel>>.Default.Equals(_items, other._items);
    }

    /// <inheritdoc />
    protected OrderModel(OrderModel original) : base(original)
    {
        _text = original._text;
        _account = original._account;
        _reseller = original._reseller;
        // References are copied as they are, so a copy made with "with" shares the same Items
        // collection and adding to one shows in the other.
        _items = original._items;
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="OrderModel" /> class.
    /// </summary>
    public OrderModel()
    {
    }
}
