/*
 * Shows a MoneyModel amount and marks it when cancelled, with the XAML binding to Value through
 * the view's data context set in the constructor.
 */
using System.Windows;
using System.Windows.Controls;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared;

namespace galneTra.UI.Desktop.Components
{
    public partial class MoneyView
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value),
            typeof(MoneyModel),
            typeof(MoneyView),
            new PropertyMetadata(null));

        public static readonly DependencyProperty CancelledProperty = DependencyProperty.Register(
            nameof(Cancelled),
            typeof(bool),
            typeof(MoneyView),
            new PropertyMetadata(false, (o, args) =>
            {
                var view = (MoneyView)o;
                // Runs only when Cancelled actually changes: true strikes the text through and
                // shows the cancelled-operation tooltip, false removes the decoration and shows
                // Value's formatted amount, or no tooltip when Value is null. A view that stays at
                // the default false gets no tooltip from here.
                if ((bool)args.NewValue)
                {
                    view._text.TextDecorations = TextDecorations.Strikethrough;
                    view.ToolTip = Lang.Operation_canceled;
                }
                else
                {
                    view._text.TextDecorations = null;
                    view.ToolTip = view.Value?.FormattedValue;
                }
            }));

        public MoneyView()
        {
            InitializeComponent();
            _view.DataContext = this;
        }

        public MoneyModel Value
        {
            get => (MoneyModel)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public bool Cancelled
        {
            get => (bool)GetValue(CancelledProperty);
            set => SetValue(CancelledProperty, value);
        }
    }
}
