using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Globalization;
using galneTra.Academics.Models.Deliveries;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.ViewModels.Security;

namespace galneTra.UI.Desktop.Shared.Extensions.Convertors;

/// <summary>
/// Shows when the current workspace has SMS delivery enabled and the caller may send SMS,
/// hides otherwise. The result is computed once and cached.
/// </summary>
public sealed class CanSendSmsVisibilityConverter : MarkupExtension, IValueConverter
{
    /// <summary>Visibility when SMS is enabled and the caller may send; defaults to <see cref="Visibility.Visible"/>.</summary>
    public Visibility True { get; set; } = Visibility.Visible;

    /// <summary>Visibility otherwise; defaults to <see cref="Visibility.Collapsed"/>.</summary>
    public Visibility False { get; set; } = Visibility.Collapsed;

    private static readonly object _lock = new();
    /// <summary>
    /// Static, so the first evaluation fixes the answer for every instance for the life of the
    /// process. Later workspace or permission changes are not seen.
    /// </summary>
    private static bool? _cachedResult;

    /// <summary>
    /// Yields a Visibility directly, so markup uses it as a fixed value rather than as a converter.
    /// </summary>
    public override object ProvideValue(IServiceProvider serviceProvider) => Convert(null, null, null, null);

    public object Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
    {
        var cached = _cachedResult;
        if (cached.HasValue)
            return cached.Value ? True : False;

        lock (_lock)
        {
            // Checked again under the lock in case another thread filled the cache in the
            // meantime.
            cached = _cachedResult;
            if (cached.HasValue)
                return cached.Value ? True : False;

            var spaceModel = (OrganizationSpace)App.Settings.Workspace;
            var isSmsEnabled = spaceModel?.Settings?.IsSmsEnabled ?? false;
            var canSendSms = isSmsEnabled && App.Has<DeliveryBatchModel>(EntityAction.Send);
            cached = canSendSms;
            _cachedResult = cached;
            return cached.Value ? True : False;
        }
    }

    public object ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo? culture) =>
        throw new NotImplementedException();
}
